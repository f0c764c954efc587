using UnityEngine;
using System.Collections.Generic;

public class EnemyCruiser : MonoBehaviour
{
    #region Variables
    //Target
    public List<GameObject> targets;
    public GameObject currentTarget;
    public float distanceToTarget;
    public Player player;
    public Transform playerTransform;

    //Movement
    [SerializeField]
    public float actualSensitivity = 0.35f;
    public float speed = 0.5f;
    public float bufferDistance = 10f;
    protected float originalSensitivity;
    protected Vector3 relativePos;
    protected Quaternion rotationVector;
    protected Quaternion rotQ;
    protected float yRot;
    protected float lastYRot;
    #endregion


    #region Methods

    void Start()
    {
        Initialize();
    }

    public virtual void Initialize()
    {
        //Assign the sensitivity based on the original value plus some randomness
        actualSensitivity = Random.Range(actualSensitivity - 0.2f, actualSensitivity + 0.2f);
        //Set originalSensitivity for use later
        originalSensitivity = actualSensitivity;
        //Assign the random speed based on the original speed plus some randomness
        speed = Random.Range(speed - 5f, speed + 5f);

        //Grab the player for movement
        player = Player.Instance;
        playerTransform = player.transform;

        //Grab the field of target GameObjects from the EnemyManager
        targets = EnemyManager.Instance.GetTargets(5);

        //Get the first Vector3 from the GameObject List
        GetNextTarget();
    }

    public void FixedUpdate()
    {
        //Check if we have any targets to move to.
        //If no, just return out (can't move with no target)
        if (targets == null || targets.Count == 0) { return; }

        //update all of the movement related stuff
        UpdateMovement();
    }

    protected void UpdateRotationVector()
    {
        //Get the vector from the enemy to the target
        relativePos = (currentTarget.transform.position - transform.position);

        //Set it as the rotation
        rotationVector = Quaternion.LookRotation(relativePos);
    }

    protected void UpdateRotation()
    {
        //Apply the rotation which will rotate the enemy so it is facing the rotationVector
        //Apply a little lerp so it's a smoother rotation
        rotQ = Quaternion.Lerp(transform.rotation, rotationVector, Time.deltaTime * actualSensitivity);
        transform.rotation = rotQ;

        //Apply some other rotation to make it look like it's swerving
        //Lerp it up so it's smoother
        yRot = lastYRot - transform.localEulerAngles.y;
        yRot = Mathf.Clamp(yRot, -3f, 3f);
        transform.Rotate(0, 0, yRot, Space.Self);
        lastYRot = transform.localEulerAngles.y;
    }

    protected void UpdateMovement()
    {
        //Move in our current direction
        transform.Translate(0, 0, Time.deltaTime * speed);

        //Get the rotation from the target
        UpdateRotationVector();

        //Apply the rotation and rotate towards the target
        UpdateRotation();

        //Check to see how far we are from the player incase we need to start heading towards the player directly
        //Check if the player is valid before trying to grab the transform
        //Check if the current target isn't the player either
        if (player && currentTarget != player.gameObject)
        {
            //Get the distance from the enemy to the target
            distanceToTarget = Vector3.Distance(transform.position, currentTarget.transform.position);

            //Check if the distance is less than the bufferDistance, if it is then it's time to get the next Vector3
            if (distanceToTarget < bufferDistance)
                GetNextTarget();
        }
    }

    protected virtual void GetNextTarget()
    {
        //Grab the next random target
        GameObject target = targets[Random.Range(0, targets.Count)];
        //Check if it's the same as the original target and then grab another if true
        if (target == currentTarget) { target = targets[Random.Range(0, targets.Count)]; }
        //Set it as our current target
        currentTarget = target;
    }
    #endregion
}
