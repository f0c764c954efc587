using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    #region Variables
    public float sphereRadius;
    public LayerMask mask;
    public bool canSpawn = true; 
    #endregion

    #region Methods
    public void SpawnCheck()
    {
        if (!(Physics.CheckSphere(transform.position, sphereRadius, mask)))
        {
            canSpawn = true;
        }
        else
        {
            canSpawn = false;
        }
    }
    #endregion
}
