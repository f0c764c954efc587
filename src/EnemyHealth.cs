using UnityEngine;

public class EnemyHealth : MonoBehaviour
{

    #region Variables
    //Public  
    [Header("Health")]
    public float enemyHealth = 100f;
    public float currentHealth;
    public bool isDead;
    public GameObject fireDamage;
    private ParticleSystem fireSize;

    [Header("PickUps")]
    public bool dropsPickups;
    public float dropRate;
    public Transform[] pickUps;

    [Header("Add to Spawn Count")]
    public bool addsToSpawn;
    private EnemyManager currentEnemies;

    [Header("Explosion")]
    private float fireStartSize;
    private float fireSizeMedium;
    private float fireSizeLarge;
    //A reference to the explosion, used to create a clone to be used when destroyed
    public Transform explosion;
    public bool spawnExplosionAtTarget;
    public Transform expTarget;


    private float healthPercent = 100f;

    [Header("Score")]
    public int scoreValue = 10;
    public float particleSize = 10f;
    #endregion

    #region Methods


    void Awake()
    {
        currentHealth = enemyHealth;
        if (fireDamage != null)
        {
            fireSize = fireDamage.GetComponent<ParticleSystem>();
            fireStartSize = fireSize.startSize;
            fireDamage.SetActive(false);
            fireSizeMedium = fireSize.startSize * 1.5f;
            fireSizeLarge = fireSize.startSize * 1.75f;
        }
    }

    void OnSpawned()
    {
        this.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        currentHealth = enemyHealth;
        isDead = false;
        if (fireDamage != null)
        {
            fireSize.startSize = fireStartSize;
            fireDamage.SetActive(false);
        }
    }


    public void TakeDamage(int amount)
    {
        if (isDead) { return; }
        //Reduce the current health by the given amount
        currentHealth -= amount;

        healthPercent = (currentHealth / enemyHealth) * 100;

        if (fireDamage != null)
        {
            if (healthPercent <= 90f && healthPercent >= 50f)
            {
                fireDamage.SetActive(true);
                fireSize.startSize = fireStartSize;
            }
            else if (healthPercent <= 50f && healthPercent >= 25f)
            {
                fireDamage.SetActive(true);
                fireSize.startSize = fireSizeMedium;
            }
            else if (healthPercent <= 25f)
            {
                fireDamage.SetActive(true);
                fireSize.startSize = fireSizeLarge;
            }
        }

        //Check how much health we have left after damage has been applied
        if (currentHealth <= 0f)
        {
            //No health left
            //Start the Death function
            Death();
        }
    }

    void Death()
    {
        isDead = true;

        GameController.Instance.AddScore(scoreValue);

        if (dropsPickups && Random.Range(0, 100) <= dropRate)
        {
            PathologicalGames.PoolManager.Pools["Pickups"].Spawn(pickUps[Random.Range(0, pickUps.Length)], transform.position, Quaternion.identity);
        }

        //Check if we want to spawn the explosion on the target
        if (spawnExplosionAtTarget)
        {
            //Spawn the explosion
            Transform newExplosion = PathologicalGames.PoolManager.Pools["Explosions"].Spawn(explosion.transform, expTarget.position,
                Quaternion.Euler(0, 90, 0));

            //Grab the particle size from the explosion
            ParticleSystem sizeChange = newExplosion.GetComponent<ParticleSystem>();

            //Grab the text with the score value
            UnityEngine.UI.Text expText = newExplosion.GetComponentInChildren<UnityEngine.UI.Text>();

            //Multiply this by the particles size so we get a nice overkill style explosion
            sizeChange.startSize = sizeChange.startSize * particleSize;

            if(expText != null)
                expText.text = "+ " + scoreValue.ToString();
        }
        else
        {
            //Spawn the explosion
            Transform newExplosion = PathologicalGames.PoolManager.Pools["Explosions"].Spawn(explosion.transform, transform.position,
                Quaternion.Euler(0, 90, 0));

            //Grab the particle size from the explosion
            ParticleSystem sizeChange = newExplosion.GetComponent<ParticleSystem>();

            //Grab the text with the score value
            UnityEngine.UI.Text expText = newExplosion.GetComponentInChildren<UnityEngine.UI.Text>();

            //Multiply this by the particles size so we get a nice overkill style explosion
            sizeChange.startSize = sizeChange.startSize * particleSize;

            if(expText != null)
                expText.text = "+ " + scoreValue.ToString();
        }

        //Check if we need to add to the spawn count
        if (addsToSpawn)
        {
            GameController.Instance.killCount++;
            //A new enemy has died, we need to change the text thats in the current enemy and spawn a new enemy if we can
            SpawnManager.Instance.currentlyAlive -= 1;
            PathologicalGames.PoolManager.Pools["MainPool"].Despawn(this.transform);
        }
        //This enemy has died so destroy him
        else
        {
            this.gameObject.SetActive(false);
        }
    }
    #endregion
}
