using UnityEngine;

public class PlayerFire : MonoBehaviour
{
    #region Variables
    public int damagePerShot = 50;
    public float range = 1000f;
    #endregion

    #region Methods
    void Update()
    {
        //With the trigger setting on, the Cardboard trigger fires
        if (GameController.Instance.triggerToShoot && Cardboard.SDK.Triggered)
        {
            WhatToFire();
        }
    }

    public void WhatToFire()
    {
        //Shoot along the player's gaze and damage the enemy that is hit
        Transform gaze = Camera.main.transform;
        RaycastHit hit;
        if (Physics.Raycast(gaze.position, gaze.forward, out hit, range))
        {
            EnemyHealth enemyHealth = hit.collider.GetComponent<EnemyHealth>();
            if (enemyHealth != null)
            {
                enemyHealth.TakeDamage(damagePerShot);
            }
        }
    }
    #endregion
}
