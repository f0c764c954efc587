using UnityEngine;

public class GazedAt : MonoBehaviour
{
    #region Variables
    public Color lookedAt;
    public Color notLookedAt;

    private PlayerFire playerFire;
    private PlayerHealth playerHealth;
    private Renderer rend;
    #endregion

    #region Methods
    void Start()
    {
        playerFire = Player.Instance.GetComponent<PlayerFire>();
        playerHealth = Player.Instance.GetComponent<PlayerHealth>();
        rend = GetComponent<Renderer>();
        SetGazedAt(false);
    }

    public void SetGazedAt(bool gazedAt)
    {
        rend.material.color = gazedAt ? lookedAt : notLookedAt;
        if (gazedAt && !GameController.Instance.triggerToShoot && !playerHealth.isDead)
        {
            playerFire.WhatToFire();
            return;
        }

    }

    #endregion
}
