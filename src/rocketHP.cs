using UnityEngine;

/// <summary>
/// Hit points of a shootable rocket; rocket checks curHealth to explode.
/// </summary>
public class rocketHP : MonoBehaviour
{

    public float curHealth;
    public float health = 1f;

    /// <summary>
    /// Returns the health left, which may be negative.
    /// </summary>
    public float damageEnemy(float damage)
    {
        curHealth -= damage;
        return curHealth;
    }

    // Start is called before the first frame update
    void Start()
    {
        curHealth = health;
    }
}
