using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class FightScene : MonoBehaviour
{
    #region Variables
    //Singleton Reference
    private static FightScene instance;

    public List<GameObject> targets;
    public List<Transform> enemies;
    public GameObject enemyPrefab;
    public Vector3 capitalVector;

    public Transform[] spawnPoints;

    public int startSpawn;
    public int respawnSpawn;

    public int currentEnemies;
    public int maxEnemies;

    public bool debug = true;
    public float fieldWidth = 150f;

    [Header("Rifter")]
    public float spawnTime = 3f;
    #endregion

    #region Properties
    public static FightScene Instance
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

    void Start()
    {
        InitializeAndCreateFirstWave();
        CreateEnemies(startSpawn);
        InvokeRepeating("Spawn", spawnTime, spawnTime);
    }

    public void InitializeAndCreateFirstWave()
    {
        CreateField();
    }


    public void Spawn()
    {
        if (currentEnemies >= maxEnemies)
            return;

        CreateEnemies(respawnSpawn);
    }

    void CreateEnemies(int count)
    {
        //Clear enemies list
        enemies = new List<Transform>();

        for (int i = 0; i < count; i++)
        {
            int spawnPosition = Random.Range(0, spawnPoints.Length);

            Transform ship = PathologicalGames.PoolManager.Pools["MainPool"].Spawn(enemyPrefab.transform,
                new Vector3(spawnPoints[spawnPosition].position.x + Random.Range(-20f, 20f), spawnPoints[spawnPosition].position.y + Random.Range(-20f, 20f), spawnPoints[spawnPosition].position.z + Random.Range(-20f, 20f)),
                                                                                                                           Quaternion.identity);
            ship.name = "Enemy_" + i;
            enemies.Add(ship);


            MenuEnemy enemy = ship.GetComponent<MenuEnemy>();
            enemy.Initialize();
            currentEnemies += 1;
        }
    }

    public List<GameObject> GetTargets(int count)
    {
        //Create the variables
        int index;
        int lastIndex = 0;
        List<GameObject> newList = new List<GameObject>();

        //Run the amount of times as stated by count
        for (int i = 0; i < count; i++)
        {
            //Grab a new random index and check we aren't using the same 
            //one as last time
            index = Random.Range(0, targets.Count);
            while (index == lastIndex)
                index = Random.Range(0, targets.Count);
            lastIndex = index;
            //Add to the new list
            newList.Add(targets[index]);
        }

        //Return the new list
        return newList;
    }

    public void CreateField()
    {
        //Clear target list
        targets = new List<GameObject>();

        //Create the Waypoints for the target field
        for (int i = 0; i < 20; i++)
        {
            GameObject waypoint;

            if (debug)
            {
                waypoint = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                waypoint.transform.localScale *= 4f;
            }
            else
                waypoint = new GameObject();

            waypoint.name = "EnemyTarget_" + i;
            waypoint.transform.position = capitalVector + (Random.insideUnitSphere * fieldWidth);
            targets.Add(waypoint);

            waypoint.transform.parent = Player.Instance.transform;
        }
    }
    #endregion
}
