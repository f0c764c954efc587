using UnityEngine;

public class EnemyLaser : MonoBehaviour
{
    private PlayerHealth playerHealth;
    public int attackDamage = 10;

    public GameObject explosion;
    public float speed;

    void Start()
    {
        playerHealth = Player.Instance.GetComponent<PlayerHealth>();
    }
    public void OnEnable()
    {
        GetComponent<Rigidbody>().velocity = transform.forward * speed;
    }
    void OnTriggerEnter(Collider other)
    {
        //If the Trigger belongs to a player, damage the player
        if (other.gameObject.CompareTag("Player"))
        {
            if (playerHealth != null)
            {
                playerHealth.TakeDamage(attackDamage);
            }

            PathologicalGames.PoolManager.Pools["MainPool"].Despawn(transform);
        }     
    }
}
