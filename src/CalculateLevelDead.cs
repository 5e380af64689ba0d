using UnityEngine;

public class CalculateLevelDead : MonoBehaviour {
    public EnemyHealth[] health_script;
    public GangAi[] gang_script;
    bool humandead;
    bool objectdead;
    bool allDead;
    // Use this for initialization
    void Start () {
        humandead = true;
        objectdead = true;
	}
	/// <summary>
	/// Returns true only when every EnemyHealth and GangAi listed reports isDead; empty arrays
	/// leave both flags true.
	/// </summary>
	public bool CalculateDead()
    {
        humandead = true;
        objectdead = true;
        foreach(EnemyHealth script in health_script)
        {
            if (!script.isDead)
            {
                objectdead = false;
            }
        }
        foreach(GangAi script in gang_script)
        {
            if (!script.isDead)
            {
                humandead = false;
            }
        }
        if (objectdead && humandead)
        {
            allDead = true;
        }
        return allDead;
    }
}
