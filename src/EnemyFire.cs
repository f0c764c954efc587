using UnityEngine;

public class EnemyFire : MonoBehaviour
{
    #region Variables
    //The laser prefab, spawned from the MainPool
    public Transform laser;
    public float fireRate = 5f;
    #endregion

    #region Methods
    void OnEnable()
    {
        InvokeRepeating("Fire", fireRate, fireRate);
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    void Fire()
    {
        //Spawn the laser at the enemy, aimed at the player
        Vector3 toPlayer = Player.Instance.transform.position - transform.position;
        PathologicalGames.PoolManager.Pools["MainPool"].Spawn(laser, transform.position, Quaternion.LookRotation(toPlayer));
    }
    #endregion
}
