using UnityEngine;

/// <summary>
/// A gang member. death_count holds the gang kills of the current play.
/// </summary>
public class GangAi : MonoBehaviour {
    public static int death_count;
    public bool isDead;

    void Awake () {
        EnemyHealth.ResetCounters();
    }

    public void Die () {
        if (isDead)
        {
            return;
        }
        isDead = true;
        death_count++;
    }
}
