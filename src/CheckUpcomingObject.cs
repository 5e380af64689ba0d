/*
 * Makes the switch button blink while the train is within limit units of this object and the other
 * player is in control. Each frame, inside that range, a mismatch between forFirstPlayer and
 * SwitchPerson.FirstPlayer enables the button's Animator, and a match stops it and resets the
 * Image to c. Outside the range nothing changes.
 */
using UnityEngine;
using CnControls;
using UnityEngine.UI;

public class CheckUpcomingObject : MonoBehaviour {
    public  bool forFirstPlayer;
    float distance = 0;
    public Transform train;
    public float limit = 30;
    public GameObject switch_button;
    public Color c;
	// Use this for initialization
	void Start () {
        // Forces c to be opaque so the restored button color is never transparent.
        c.a = 1;
	}
	
	// Update is called once per frame
	void Update () {
        distance = (Vector3.Distance(transform.position, train.position));
        if (distance < limit)
        {
            if (forFirstPlayer && !SwitchPerson.FirstPlayer)
            {
                switch_button.GetComponent<Animator>().enabled = true;
                Debug.Log(SwitchPerson.FirstPlayer);
                Debug.Log("start blinking ");
                
            }
            else if(!forFirstPlayer && SwitchPerson.FirstPlayer)
            {
                switch_button.GetComponent<Animator>().enabled = true;

            }
            else
            {
                switch_button.GetComponent<Image>().color = c;
                switch_button.GetComponent<Animator>().enabled = false;
            }
        }
	}
}
