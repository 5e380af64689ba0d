/*
 * Sets up the level-select screen. Start takes the unlocked count from "LevelNumber", offsets it
 * by MainMenu.mode, and turns on the lock overlay of each level button past that count.
 * LevelSelect then either stores the chosen level in the static current_level and loads the next
 * scene, or hides the grid and shows the lock dialogue.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    GameObject levels;
    AudioSource audio_source;
    public AudioClip button_press_clip;
    public static int current_level;
    public GameObject lock_dialogue;
    public GameObject tutorials;
    public GameObject loading;
    int level_range;

    void Start()
    {
        // Clears the bonus flag that GameManager sets when level 10 is restarted.
        PlayerPrefs.SetInt("Bonus", 0);
        levels = GameObject.Find("Levels");
        audio_source = Camera.main.GetComponent<AudioSource>();
        level_range = PlayerPrefs.GetInt("LevelNumber");

        for (int i = 0; i < levels.transform.childCount; i++)
        {
            // A button is locked when its index exceeds LevelNumber minus mode. For example, with
            // LevelNumber 3 and mode 0, buttons 0 to 3 are open and 4 onward are locked.
            if (level_range - MainMenu.mode < i)
            {
                levels.gameObject.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                levels.gameObject.transform.GetChild(i).gameObject.transform.GetChild(0).gameObject.SetActive(false);
            }
        }


        Debug.Log("tutorial_range:" + PlayerPrefs.GetInt("Tutorial"));
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            tutorials.SetActive(true);
        }
        else
        {
            tutorials.SetActive(false);
        }
        // GameManager.Awake sets this flag to 1.
        if (PlayerPrefs.GetInt("shouldShowAd") != 0)
        {
            MoPubAds.showAd(MoPubAds._interstitialOnStartId);
        }
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            audio_source.mute = true;
        }
    }


    public void LevelSelect(int value)
    {
        audio_source.PlayOneShot(button_press_clip);



        // Uses the same unlock test as Start. The stored level adds mode back, so value 2 with
        // mode 5 gives current_level 7.
        if (level_range - MainMenu.mode >= value)
        {
            current_level = value + MainMenu.mode;
            loading.SetActive(true);
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else
        {
            // The grid's parent is hidden while the lock dialogue shows. Cancel_lock_dialogue
            // restores it.
            levels.gameObject.transform.parent.gameObject.SetActive(false);
            lock_dialogue.SetActive(true);
        }
    }

    public void ControlsHandling(string name)
    {
        audio_source.PlayOneShot(button_press_clip);

        if (name == "Cancel_lock_dialogue")
        {
            lock_dialogue.SetActive(false);
            levels.gameObject.transform.parent.gameObject.SetActive(true);
        }
        else if (name == "Back")
        {
            Application.LoadLevel(Application.loadedLevel - 1);
        }
    }

}
