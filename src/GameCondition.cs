/*
 * Decides the end-of-level result, pausing the game with timeScale 0 first. Level 10 skips the
 * kill check and shows panel 3 with the final counts, plus the game-complete object when "once" is
 * 1. Every other level asks the CalculateLevelDead on the child of levels at index current_level.
 * If all enemies are dead it shows panel 3, adding the bonus offer after levels 4 and 9; otherwise
 * it shows panel 2.
 */
using UnityEngine;

public class GameCondition : MonoBehaviour {

    public GameObject levels;
    bool taskcomplete;
    public GameObject gameComplete;
    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
    public void CheckTaskComplete()
    {
        Time.timeScale = 0;
        if(LevelSelection.current_level==10 && PlayerPrefs.GetInt("once") == 0)
        {
            GetComponent<DialogueManager>().AssignFinalNumbers();
            // Clearing "Bonus" makes the next scene load start in normal mode instead of the bonus
            // setup.
            PlayerPrefs.SetInt("Bonus", 0);    
            GetComponent<GameManager>().ActivePanel(3);
        }
        else if (LevelSelection.current_level == 10 && PlayerPrefs.GetInt("once") == 1)
        {
            GetComponent<DialogueManager>().AssignFinalNumbers();
            gameComplete.SetActive(true);
            GetComponent<GameManager>().ActivePanel(3);
        }
        else if (levels.transform.GetChild(LevelSelection.current_level).GetComponent<CalculateLevelDead>().CalculateDead())
        {
        	taskcomplete = true;
        }
        else
        {
            taskcomplete = false;
        }
        if (taskcomplete)
        {
            if (LevelSelection.current_level == 4 || LevelSelection.current_level == 9)
            {
                GetComponent<BonusLevelManager>().ShowBonusScreen();
            }
            GetComponent<GameManager>().ActivePanel(3);
        }else if(LevelSelection.current_level<10)
            GetComponent<GameManager>().ActivePanel(2);

    }
}
