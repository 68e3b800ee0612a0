/*
 * Tracks an enemy's health, which counts down from startingHealth. TakeDamage ignores hits once
 * health is at zero or below, so only the killing hit calls Death. Death adds scoreValue to the
 * score, removes the enemy from the list and destroys it.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public int id;
    public bool isBoss;
    public float startingHealth = 10f;
    public float currentHealth;
    public int scoreValue = 10;

    void Awake ()
    {
        currentHealth = startingHealth;
    }

    public void TakeDamage (float amount)
    {
        if (currentHealth <= 0) return;
        currentHealth -= amount;
        if (currentHealth <= 0) Death();
    }

    public void Death ()
    {
        currentHealth = 0;
        EnemyManager.enemyList.Remove(this);
        ScoreManager.score += scoreValue;
        Destroy(gameObject);
    }
}
