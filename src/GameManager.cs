/*
 * Runs the in-level panels, control schemes, ads and level progress. Start schedules Delay one
 * second later to find the "Controls" and "Dialogues" objects; ControlSwitching, ActivePanel and
 * DeactivePanel index into their children by position without a null check, so they need that
 * lookup done first. PauseHandling and ControlsHandling are button entry points that route into
 * ActivePanel and DeactivePanel, which swap a dialogue child with the controls and set
 * Time.timeScale. Progress is shared with LevelSelection through PlayerPrefs "LevelNumber" and the
 * static LevelSelection.current_level.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    GameObject gameplay_controls;
    GameObject gameplay_dialogues;
    public AudioSource audio_source;

    /// <summary>
    /// Input scheme: 0 is buttons, 1 is tilt, 2 is steering. It is static, so it keeps its value
    /// when the scene reloads.
    /// </summary>
    public static int input_choice;

    public GameObject RateDialogue;

    public GameObject LevelComplete;

    public bool is_loaded;

    void Awake()
    {
        // LevelSelection.Start reads this flag to decide whether to show its start interstitial.
        PlayerPrefs.SetInt("shouldShowAd", 1);
        MoPubAds.hideBanner();
    }

    void Start()
    {
        // Until Delay runs, gameplay_controls and gameplay_dialogues are null.
        Invoke("Delay", 1.0f);
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            audio_source.mute = true;
        }
    }

    void Delay()
    {
        gameplay_controls = GameObject.Find("Controls");
        gameplay_dialogues = GameObject.Find("Dialogues");
    }

    void Update()
    {
        // Re-applied every frame, so these first children of dialogue panels 2 and 3 stay hidden
        // even if something else turns them back on.
        if (gameplay_dialogues != null && PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            gameplay_dialogues.gameObject.transform.GetChild(2).gameObject.transform.GetChild(0).gameObject.SetActive(false);
            gameplay_dialogues.gameObject.transform.GetChild(3).gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// "Pause" opens panel 0. Any other name, including the three scheme names, closes panel 0.
    /// Every name except "Resume" and "Pause" then re-applies the controls.
    /// </summary>
    public void PauseHandling(string name)
    {
        if (name == "Buttons")
        {
            input_choice = 0;
        }
        else if (name == "Tilt")
        {
            input_choice = 1;
        }
        else if (name == "Steering")
        {
            input_choice = 2;
        }
        if (name == "Pause")
        {
            MoPubAds.showAd(MoPubAds._interstitialOnSelectionId);
            ActivePanel(0);
        }
        else
        {
            DeactivePanel(0);
            if (name != "Resume")
            {
                ControlSwitching();
            }
        }
    }


    /// <summary>
    /// Children 3 to 5 under controls child 1. For buttons (0), i=3 and i=4 are on and i=5 is off.
    /// For steering (2), only i=5 is on. For tilt (1), all three are off.
    /// </summary>
    void ControlSwitching()
    {
        for (int i = 3; i < 6; i++)
        {
            if (input_choice == 0 && i < 5)
            {
                gameplay_controls.gameObject.transform.GetChild(1).gameObject.transform.GetChild(i).gameObject.SetActive(true);
            }
            else if (input_choice == 2 && i == 5)
            {
                gameplay_controls.gameObject.transform.GetChild(1).gameObject.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                gameplay_controls.gameObject.transform.GetChild(1).gameObject.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// is_loaded decides whether ActivePanel(1) opens the video panel and whether WatchVideo falls
    /// back to panel 2.
    /// </summary>
    public void Load()
    {
        is_loaded = true;
    }

    public void Failure()
    {
        is_loaded = false;
    }

    public void VideoComplete()
    {
        DeactivePanel(1);
    }

    /// <summary>
    /// Replaces the video panel (1) with panel 2.
    /// </summary>
    public void FailureToShow()
    {
        DeactivePanel(1);
        ActivePanel(2);
    }


    public void ControlsHandling(string name)
    {
        if (name == "Restart")
        {
            Time.timeScale = 1;
            // Restarting level 10 sets Bonus to 1. LevelSelection.Start clears it again.
            if (LevelSelection.current_level == 10)
            {
                LevelSelection.current_level = 10;
                PlayerPrefs.SetInt("Bonus", 1);
            }
            Application.LoadLevel(Application.loadedLevel);

        }
        else if (name == "MainMenu")
        {
            Time.timeScale = 1;
            Application.LoadLevel(0);

        }
        else if (name == "Next")
        {
            Time.timeScale = 1;
            // Level 10 is followed by level 5. Any other level moves to the next number. The
            // reload then starts with the new current_level.
            if (LevelSelection.current_level == 10)
            {
                LevelSelection.current_level = 5;
            }
            else
            {
                LevelSelection.current_level++;
            }
            Application.LoadLevel(Application.loadedLevel);
        }
        else if (name == "WatchVideo")
        {
            // If a video is loaded, this branch does nothing.
            if (!is_loaded)
            {
                FailureToShow();
            }

        }
        else if(name == "CancelVideo")
        {
            FailureToShow();
        }
    }

    public void ActivePanel(int index)
    {
        // With no video loaded, a request for panel 1 opens panel 2 instead.
        if (index == 1)
        {
            if (!is_loaded)
            {
                index = 2;
            }
        }
        else if (index == 3)
        {
            if (LevelSelection.current_level == 2 || LevelSelection.current_level == 6)
            {
                RateDialogue.SetActive(true);
            }

            if (LevelSelection.current_level<=4)
            {
                gameObject.GetComponent<DialogueManager>().ShowAchievement();
            }

            // Finishing the highest unlocked level unlocks one more. For example, LevelNumber 3
            // with current_level 3 becomes 4. Level 10 also unlocks the next level when
            // LevelNumber is 4, which moves it to 5.
            if (LevelSelection.current_level == PlayerPrefs.GetInt("LevelNumber"))
            {
                PlayerPrefs.SetInt("LevelNumber", PlayerPrefs.GetInt("LevelNumber") + 1);
            }
            else if(LevelSelection.current_level==10 && PlayerPrefs.GetInt("LevelNumber")==4)
            {
                PlayerPrefs.SetInt("LevelNumber", PlayerPrefs.GetInt("LevelNumber") + 1);
            }
            // When "once" is 1, finishing level 10 clears it and shows child 5 of panel 3 in place
            // of children 1 to 4.
            if (LevelSelection.current_level == 10 && PlayerPrefs.GetInt("once") == 1)
            {
                PlayerPrefs.SetInt("once",0);
                gameplay_dialogues.gameObject.transform.GetChild(index).transform.GetChild(1).gameObject.SetActive(false);
                gameplay_dialogues.gameObject.transform.GetChild(index).transform.GetChild(2).gameObject.SetActive(false);
                gameplay_dialogues.gameObject.transform.GetChild(index).transform.GetChild(3).gameObject.SetActive(false);
                gameplay_dialogues.gameObject.transform.GetChild(index).transform.GetChild(4).gameObject.SetActive(false);
                gameplay_dialogues.gameObject.transform.GetChild(index).transform.GetChild(5).gameObject.SetActive(true);
            }


        }

        // Interstitial for panels 0, 2 and 3, only after at least one level is unlocked.
        if (index == 0 || index == 2 || index == 3)
        {
            if (PlayerPrefs.GetInt("LevelNumber") > 0)
            {
                MoPubAds.showAd(MoPubAds._interstitialOnSelectionId);
            }
        }
        // Panels 0 and 1 freeze the game. Panels 2 and 3 leave timeScale unchanged.
        if (index == 0 || index == 1)
        {
            Time.timeScale = 0;
        }
        gameObject.GetComponent<DialogueManager>().AssignFinalNumbers();
        gameplay_dialogues.gameObject.transform.GetChild(index).gameObject.SetActive(true);
        gameplay_controls.SetActive(false);


    }

    public void DeactivePanel(int index)
    {
        // Resumes time whichever panel is closed.
        Time.timeScale = 1;
        gameplay_dialogues.gameObject.transform.GetChild(index).gameObject.SetActive(false);
        gameplay_controls.SetActive(true);
    }
}
