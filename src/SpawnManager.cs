using UnityEngine;
using PathologicalGames;

public class SpawnManager : MonoBehaviour
{
    #region Variables

    #region Singleton Reference
    //Singleton Reference
    private static SpawnManager instance;
    #endregion

    #region Player
    //A public reference to the player's health script so when an enemy is created it can get a reference to the player's health
    //to apply damage
    public PlayerHealth playerHealth;
    #endregion

    #region Sound
    [Header("Sound")]
    private AudioSource audiosource;
    public AudioClip clipIncomingJump;
    public AudioClip clipWaveCleared;
    #endregion

    #region Spawning
    //A list of every position an enemy can spawn - created and assigned in the inspector
    public SpawnPosition[] spawnPositions;
    //A list of every enemies that can spawn, also created and assigned in the inspector
    public EnemyType[] enemyTypes;
    //An array of the current enemies we need to spawn
    private Enemy[] currentEnemies;
    //An array of waves, if we use predefined waves
    public Wave[] waves;
    //How many enemies we should spawn this wave
    private int amountToSpawn;
    //The amount of enemies we have spawned in the current wave
    private int spawnedAmount;
    public int currentlyAlive;
    //The amount of enemies left in the current wave
    private int leftAmount;
    //Variables to handle the text messages before each wave
    private float amount_message_nextWave;
    private bool message_nextWave;

    [Header("Spawning Details")]
    //The amount of time we want between each spawning
    public float spawnDelay = 0.4f;
    //The starting amount of enemies we want
    public int startingAmount = 8;
    //The amount we want to add each round, so the game gets harder
    public int addEachWave = 5;
    //The max enemies the game is allowed spawn at one time (for dynamic ones only)
    public int maxEnemyAmount = 8;
    //Which wave we are on currently
    private int currentWave = 1;
    //How long we want to wait before sending in the next wave
    public float waitBeforeSpawn = 10f;
    #endregion

    #endregion

    #region Properties

    public static SpawnManager Instance
    {
        get
        {
            return instance;
        }
    }

    #endregion

    #region Methods
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        audiosource = Player.Instance.GetComponent<AudioSource>();
        //Because this is the beginning, set the bool to say this is the first wave
        WaveFinished(true);
    }

    void WaveFinished(bool firstLaunch)
    {
        if (!firstLaunch)
        {
            //The wave just finished, so we've moved onto the next one
            currentWave++;
        }
        if (maxEnemyAmount < 20)
        {
            maxEnemyAmount++;
        }
        //Reset the amount spawned, Return to zero
        spawnedAmount = 0;
        //The last enemy has died, so set it back to zero
        currentlyAlive = 0;
        //Get the amount of the next wave, So for example if we are at Wave1, it will be g startingAmount + (addEachWave * 0),
        //if we are at Wave 2, it will be startingAmount + (addEachWave * 1) and so on
        amountToSpawn = startingAmount + (addEachWave * (currentWave - 1));
        //Get the amount left
        leftAmount = EnemyAmountLeft();
        //Setup the enemies we have to spawn
        SetSpawnEnemiesIndexes();
        //Display a message to the user that they've killed the wave and a new one is going to spawn
        Message_NextWave();
    }

    void LaunchNextWave()
    {
        //Check that the player is still alive, if not, we don't want to spawn anymore enemies
        if (playerHealth.currentHealth <= 0) { return; }
        //Start spawning enemies
        InvokeRepeating("Spawner", 0, spawnDelay);
        //Play some combat music
        MusicManager.Instance.InCombatMusic();
        //Play the incoming music jump
        audiosource.PlayOneShot(clipIncomingJump);
    }

    int EnemyAmountLeft()
    {
        return amountToSpawn - spawnedAmount;
    }

    bool GetAllEnemiesStatus()
    {
        //Loop over all the enemies we have to spawn, if one hasn't been spawned, then return false
        for (int i = 0; i < currentEnemies.Length; i++)
        {
            if (currentEnemies[i].spawned == false)
            {
                //At least one enemy hasn't been spawned, so return false
                return false;
            }
        }
        return true;
    }

    void SetSpawnEnemiesIndexes()
    {
        //Look for a predefined wave matching the current wave number
        bool predefinedWave = false;
        int waveIndex = 0;
        for (int w = 0; w < waves.Length; w++)
        {
            if (waves[w].wave == currentWave)
            {
                predefinedWave = true;
                waveIndex = w;
                break;
            }
        }

        if (predefinedWave)
        {
            Wave_Enemy[] waveEnemies = waves[waveIndex].enemies;

            //Count every enemy of the predefined wave
            int total = 0;
            foreach (Wave_Enemy waveEnemy in waveEnemies)
            {
                total += waveEnemy.amount;
            }

            currentEnemies = new Enemy[total];
            ResetCurrentEnemies();

            //Put every enemy of the wave into a random free slot
            foreach (Wave_Enemy waveEnemy in waveEnemies)
            {
                for (int k = 0; k < waveEnemy.amount; k++)
                {
                    int slot = Random.Range(0, currentEnemies.Length);
                    while (currentEnemies[slot].index != -1)
                    {
                        slot = (slot + 1) % currentEnemies.Length;
                    }
                    currentEnemies[slot].index = waveEnemy.index;
                }
            }

            amountToSpawn = total;
        }
        else
        {
            currentEnemies = new Enemy[leftAmount];
            ResetCurrentEnemies();

            //Give the special enemy types their share of the wave, based on their ratio
            for (int typeIndex = enemyTypes.Length - 1; typeIndex >= 1; typeIndex--)
            {
                if (!enemyTypes[typeIndex].onStart)
                    continue;

                int share = Mathf.FloorToInt((leftAmount / 10f) * enemyTypes[typeIndex].ratio);
                for (int k = 0; k < share; k++)
                {
                    int slot = Random.Range(0, currentEnemies.Length);
                    while (currentEnemies[slot].index != -1)
                    {
                        slot = (slot + 1) % currentEnemies.Length;
                    }
                    currentEnemies[slot].index = typeIndex;
                }
            }

            //Every slot still left over gets the default enemy type
            for (int e = 0; e < currentEnemies.Length; e++)
            {
                if (currentEnemies[e].index == -1)
                    currentEnemies[e].index = 0;
            }
        }
    }

    void ResetCurrentEnemies()
    {
        for (int i = 0; i < currentEnemies.Length; i++)
        {
            //Set it back to default just incase
            currentEnemies[i].index = -1;
            currentEnemies[i].spawned = false;
        }

    }

    void Spawner()
    {
        //Check if every enemy has been spawned
        if (GetAllEnemiesStatus() == false)
        {
            //At least one enemy hasn't been spawned, so keep spawning enemies
            if (currentlyAlive < maxEnemyAmount)
            {
                //Loop through every enemy in the current enemies left and spawn the ones who haven't been created yet
                for (int i = 0; i < currentEnemies.Length; i++)
                {
                    if (currentEnemies[i].spawned == false)
                    {
                        int enemyTypesID = currentEnemies[i].index;
                        int[] possibleIDs;
                        int preferedCount = enemyTypes[enemyTypesID].preferedSpawnPoints.Length;

                        if (preferedCount == 0)
                        {
                            possibleIDs = new int[spawnPositions.Length];
                            for (int s = 0; s < spawnPositions.Length; s++)
                            {
                                possibleIDs[s] = s;
                            }
                        }
                        else
                        {
                            possibleIDs = new int[preferedCount];
                            for (int j = 0; j < preferedCount; j++)
                            {
                                possibleIDs[j] = enemyTypes[enemyTypesID].preferedSpawnPoints[j];
                            }
                        }

                        int firstTry = Random.Range(0, possibleIDs.Length);

                        for (int z = 0; z < possibleIDs.Length; z++)
                        {
                            int spawnID = possibleIDs[(firstTry + z) % possibleIDs.Length];

                            spawnPositions[spawnID].position.gameObject.GetComponent<SpawnPoint>().SpawnCheck();
                            if (spawnPositions[spawnID].position.gameObject.GetComponent<SpawnPoint>().canSpawn)
                            {
                                //Spawn the enemy based on the prefab, index to get the enemy type and one of the spawn positions
                                //to decide where the enemy should be spawned. Set rotation to identity - which means no rotation at all.
                                PathologicalGames.PoolManager.Pools["MainPool"].Spawn(enemyTypes[enemyTypesID].enemyPrefab,
                                    new Vector3(spawnPositions[spawnID].position.position.x + Random.Range(-20f, 20f), spawnPositions[spawnID].position.position.y + Random.Range(-20f, 20f), spawnPositions[spawnID].position.position.z + Random.Range(-20f, 20f)),
                                                                                                                                      Quaternion.identity);
                                //Temporarily set the spawn for that enemy to true
                                currentEnemies[i].spawned = true;
                                //Add to the currently alive enemies
                                currentlyAlive += 1;
                                //Add to the spawned amount total
                                spawnedAmount += 1;
                                spawnPositions[spawnID].position.gameObject.GetComponent<SpawnPoint>().canSpawn = false;
                                //Return out so we break the function so only one enemy is spawned per function call (per frame)
                                return;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            //We don't have anymore enemies left to spawn, but waves have not gone to zero yet
            if (currentlyAlive <= 0)
            {
                //At this point we are finished with the wave so cancel the invoke
                CancelInvoke();
                //Add a wave to the player score
                GameController.Instance.waveCount++;
                //Play the wave cleared sound
                audiosource.PlayOneShot(clipWaveCleared);
                //Play the out of combat sound
                MusicManager.Instance.OutOfCombatMusic();
                //Move onto the next wave
                WaveFinished(false);
            }
        }
    }

    void Message_NextWave()
    {
        //Start the amount of time before the next launch
        amount_message_nextWave = waitBeforeSpawn;
        //Set the bool to true, so the Update function counts down
        message_nextWave = true;
    }

    void Update()
    {
        //Whilst message next wave is true and we still have waiting to do
        if (message_nextWave && amount_message_nextWave <= 0)
        {
            //Message next wave can now be set to false
            message_nextWave = false;
            //We have waited enough, so we can now launch the next wave
            LaunchNextWave();
        }

        //Whilst message next wave is true and we still have waiting to do
        if (message_nextWave)
        {
            //Subtract from whilst in this Update function
            amount_message_nextWave -= Time.deltaTime;
        }
    }

    //A struct that creates an array of Enemies to spawn - one per enemy, with two variables (spawned and index)
    struct Enemy
    {
        public int index;
        public bool spawned;
    }

    [System.Serializable]
    public class SpawnPosition
    {
        public Transform position;
    }

    [System.Serializable]
    public class EnemyType
    {
        public GameObject enemyPrefab;
        public int[] preferedSpawnPoints;
        public bool onStart = false;
        public float ratio;
    }

    [System.Serializable]
    public class Wave_Enemy
    {
        public int index;
        public int amount;
    }

    [System.Serializable]
    public class Wave
    {
        public int wave;
        public Wave_Enemy[] enemies;
        public bool spawnOnlyThisWave;
    }
    #endregion
}
