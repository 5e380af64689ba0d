using UnityEngine;
using System.Collections;
using CnControls;

public class LevelManager : MonoBehaviour {
    public GameObject Levels,Ok;
	// Use this for initialization
	void Start () {
        // Only the current level's child is activated, and time stays frozen until something
        // restores timeScale, as OkClick does.
        Levels.transform.GetChild(LevelSelection.current_level).gameObject.SetActive(true);
        Time.timeScale = 0;
    }
	
	// Update is called once per frame
	void Update () {
	   
	}
  
        IEnumerator EnableOk()
    {
        yield return new WaitForSeconds(8);
        Ok.SetActive(true);
    }
}
