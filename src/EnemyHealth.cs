using UnityEngine;

/// <summary>
/// A target to destroy: a camp, tank, jeep, truck or artillery piece, its kind in objName. The
/// static counters hold the kills of the current play, one per kind.
/// </summary>
public class EnemyHealth : MonoBehaviour {
    public static int Camp, tank, jeep, truck, artilary;
    public string objName;
    public int health = 1;
    public bool isDead;

    void Awake () {
        // Targets wake as their level is switched on when the gameplay scene starts, before any
        // kill, so the counters start from 0 on each play.
        ResetCounters();
    }

    internal static void ResetCounters () {
        Camp = tank = jeep = truck = artilary = GangAi.death_count = 0;
    }

    public void hitted () {
        if (isDead)
        {
            return;
        }
        health--;
        if (health > 0)
        {
            return;
        }
        isDead = true;
        switch (objName)
        {
            case "Camp": Camp++; break;
            case "tank": tank++; break;
            case "jeep": jeep++; break;
            case "truck": truck++; break;
            case "artilary": artilary++; break;
        }
    }

    public string ObjName () {
        return objName;
    }
}
