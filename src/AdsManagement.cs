using UnityEngine;

/// <summary>
/// Empty component with no fields and no per-frame work.
/// </summary>
public class AdsManagement : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
