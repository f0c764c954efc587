using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class EnemyManager : MonoBehaviour
{
    #region Variables
    //Singleton Reference
    private static EnemyManager instance;
    public List<GameObject> targets;

    #region Debug
    public bool debug = true;
    #endregion
    public float fieldWidth = 150f;
    #endregion

    #region Properties
    public static EnemyManager Instance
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
    }

    public void InitializeAndCreateFirstWave()
    {
        CreateField();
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
            while(index == lastIndex)
                index = Random.Range(0, targets.Count);
            lastIndex = index;
            //Add to the new list
            newList.Add(targets[index]);
        }

        //Return the new list
        return newList;
    }

    void CreateField()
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
            waypoint.transform.position = new Vector3(0, 40, 120) + (Random.insideUnitSphere * fieldWidth);
            targets.Add(waypoint);

            waypoint.transform.parent = Player.Instance.transform;
        }
    }
    #endregion
}
