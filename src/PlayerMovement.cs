using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    #region Variables
    public float speed = 3f;
    private Rigidbody rb;
    #endregion

    #region Methods
    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        //Fly forward where the player looks
        rb.velocity = Camera.main.transform.forward * speed;
    }
    #endregion
}
