using UnityEngine;

public class MenuEnemy : EnemyCruiser
{
    #region Methods
    public override void Initialize()
    {
        //Assign the sensitivity and speed based on the original values plus some randomness
        actualSensitivity = Random.Range(actualSensitivity - 0.2f, actualSensitivity + 0.2f);
        originalSensitivity = actualSensitivity;
        speed = Random.Range(speed - 5f, speed + 5f);

        //Grab the player for movement
        player = Player.Instance;
        playerTransform = player.transform;

        //The menu has no EnemyManager, so grab the targets from the FightScene
        targets = FightScene.Instance.GetTargets(5);

        GetNextTarget();
    }
    #endregion
}
