using UnityEngine;

public class Player : MonoBehaviour
{
    #region Variables
    //Singleton Reference
    private static Player instance;
    #endregion

    #region Properties
    public static Player Instance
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
    #endregion
}
