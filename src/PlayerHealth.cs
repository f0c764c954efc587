using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    #region Variables
    public int startingHealth = 100;
    public int currentHealth;
    public bool isDead;
    #endregion

    #region Methods
    void Awake()
    {
        currentHealth = startingHealth;
    }

    public void TakeDamage(int amount)
    {
        if (isDead) { return; }
        //Reduce the current health by the given amount
        currentHealth -= amount;

        //No health left, the game is over
        if (currentHealth <= 0)
        {
            isDead = true;
            GameStateManager.Instance.GameOver();
        }
    }
    #endregion
}
