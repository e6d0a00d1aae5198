using UnityEngine;

/// <summary>
/// Hit points of an enemy. The hit that takes curHealth to 0 or below counts the kill, spawns the
/// explosion and removes the enemy; until the removal at the end of the frame the movement
/// scripts see curHealth <= 0 and stop.
/// </summary>
public class enemyHP : MonoBehaviour
{
    public gameManager myGameManager;

    public float health = 1f;
    public float curHealth;
    public bool bIndestructable = false;
    public GameObject explosion;

    /// <summary>
    /// Ignored while indestructible or already dead, so a kill is counted only once.
    /// </summary>
    public void damageEnemy(float damage)
    {
        if (bIndestructable || curHealth <= 0)
        {
            return;
        }

        curHealth -= damage;

        if (curHealth <= 0)
        {
            myGameManager.enemiesKilled += 1;

            if (explosion)
            {
                Instantiate(explosion, transform.position, transform.rotation);
            }

            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Heals up to health.
    /// </summary>
    public void healEnemy(float heal)
    {
        curHealth += heal;
        if (curHealth > health)
        {
            curHealth = health;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        curHealth = health;
    }
}
