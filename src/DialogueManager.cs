/*
 * Drives the level's briefing screen, results screen and ads. Start sets every objective counter
 * in numbers to "0" and then writes that level's targets, or shows the item screen for level 10.
 * AssignFinalNumbers later copies the static kill counters from EnemyHealth and GangAi into the
 * results texts. ShowAchievement unlocks one weapon image per level from 0 to 3. The shared state
 * is PlayerPrefs "Tutorial" and "Weapon" plus LevelSelection.current_level: OkClick sets
 * "Tutorial" and unpauses the game, and while that value is nonzero each Start shows an
 * interstitial. The remaining methods are button handlers that hide panels or open rating links.
 */
using UnityEngine;
using CnControls;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour {
    public GameObject ObjectiveScreen;
    public GameObject AchievementScreen;
    public GameObject weaponImage;
    /// <summary>
    /// Achievement sprites indexed by level. ShowAchievement reads indices 0 to 3, so at least four
    /// entries are needed.
    /// </summary>
    public Sprite[] guns;
    void Awake()
    {
        // Awake runs before Start, so this load request is issued before the showAd call in Start.
        MoPubAds.loadAd(MoPubAds._interstitialOnSelectionId);
    }
    /// <summary>
    /// Shows a weapon unlock only when the saved "Weapon" count equals the current level, then
    /// increments the count, so each of the four unlocks appears once and in order. Example: with
    /// "Weapon" at 1 on level 1, the screen shows guns[1] and the count becomes 2; replaying level
    /// 1 afterwards matches no branch.
    /// </summary>
    public void ShowAchievement()
    {
        // A missing "Weapon" key reads as 0, so a fresh install unlocks guns[0] on level 0.
        if (PlayerPrefs.GetInt("Weapon") == 0 && LevelSelection.current_level == 0)
        {
      
            AchievementScreen.SetActive(true);
            weaponImage.GetComponent<Image>().sprite = guns[0];
            PlayerPrefs.SetInt("Weapon", (PlayerPrefs.GetInt("Weapon") + 1));
        }
        else if (PlayerPrefs.GetInt("Weapon") == 1 && LevelSelection.current_level == 1)
        {
           
     
             AchievementScreen.SetActive(true);
            weaponImage.GetComponent<Image>().sprite = guns[1];
            PlayerPrefs.SetInt("Weapon", (PlayerPrefs.GetInt("Weapon") + 1));
        }
        else if (PlayerPrefs.GetInt("Weapon") == 2 && LevelSelection.current_level == 2)
        {
           
            AchievementScreen.SetActive(true);
            weaponImage.GetComponent<Image>().sprite = guns[2];
            PlayerPrefs.SetInt("Weapon", (PlayerPrefs.GetInt("Weapon") + 1));
        }
        else if (PlayerPrefs.GetInt("Weapon") == 3 && LevelSelection.current_level == 3)
        {
            
            AchievementScreen.SetActive(true);
            weaponImage.GetComponent<Image>().sprite = guns[3];
            PlayerPrefs.SetInt("Weapon", (PlayerPrefs.GetInt("Weapon") + 1));
        }
    }
	// Use this for initialization
	void Start () {
        // "Tutorial" stays 0 until OkClick stores 1, so no interstitial is shown before the Ok
        // button has been used once.
        if (PlayerPrefs.GetInt("Tutorial") != 0)
        {
            MoPubAds.showAd(MoPubAds._interstitialOnStartId);
        }
        // Clearing every counter first means each level only has to write its nonzero targets.
        foreach (Text t in numbers)
        {
            t.text = "0";
        }

        ObjectiveScreen.SetActive(true);
        // numbers needs at least six entries, because level 5 writes index 5. For levels 0 to 2,
        // AssignFinalNumbers fills exactly these same indices of finalNumbers1: 0 is
        // EnemyHealth.Camp, 1 is GangAi.death_count, 3 is jeep and 4 is truck.
        if (LevelSelection.current_level == 0)
        {
            numbers[1].text = "4";
        }
        else if (LevelSelection.current_level == 1)
        {
            numbers[1].text = "4";
            numbers[0].text = "1";
        }
        else if (LevelSelection.current_level == 2)
        {
            numbers[3].text = "2";
            numbers[4].text = "2";
        }
        else if (LevelSelection.current_level == 3)
        {
            numbers[1].text = "2";
        }
        else if (LevelSelection.current_level == 4)
        {
            numbers[1].text = "2";
            numbers[2].text = "2";
        }
        else if (LevelSelection.current_level == 5)
        {
            numbers[1].text = "4";
            numbers[5].text = "2";
        }
        else if (LevelSelection.current_level == 6)
        {
            numbers[1].text = "2";
            numbers[4].text = "2";
        }
        else if (LevelSelection.current_level == 7)
        {
            numbers[0].text = "2";
            numbers[1].text = "4";
            numbers[2].text = "2";
        }
        else if (LevelSelection.current_level == 8)
        {
            numbers[0].text = "2";
            numbers[1].text = "2";
            numbers[4].text = "2";
        }
        else if (LevelSelection.current_level == 9)
        {
            numbers[1].text = "2";
            numbers[4].text = "2";
        }
      else if (LevelSelection.current_level ==10)
        {
            itemsScreen.SetActive(true);
            objectText.text = "Grab Machine Gun to Kill and Destroy everything that comes in your way"; 
        }

    }
    public GameObject[] finals, levels;
    /// <summary>
    /// numbers holds the objective targets set in Start. finalNumbers and finalNumbers1 receive the
    /// counters from AssignFinalNumbers, each indexed 0 to 5.
    /// </summary>
    public Text[] numbers, finalNumbers,finalNumbers1,finalNumbers2;
    /// <summary>
    /// Shown by Start only on level 10, with objectText set to the bonus instructions.
    /// </summary>
    public GameObject itemsScreen;
    public Text objectText;
    /// <summary>
    /// Copies the static counters into finalNumbers for every level from 0 to 10, in slot order
    /// Camp, death_count, tank, jeep, truck, artilary. finalNumbers1 gets a per-level subset: slot
    /// 1 on level 0, slots 0 and 1 on level 1, slots 3 and 4 on level 2, all six on levels 3 to 9,
    /// and none on level 10. A level outside 0 to 10 changes nothing. GameCondition calls this when
    /// level 10 ends.
    /// </summary>
    public void AssignFinalNumbers()
    {
        if (LevelSelection.current_level == 0)
        {
            finalNumbers[0].text = EnemyHealth.Camp.ToString();
            finalNumbers[1].text = GangAi.death_count.ToString();
            finalNumbers[2].text = EnemyHealth.tank.ToString();
            finalNumbers[3].text = EnemyHealth.jeep.ToString();
            finalNumbers[4].text = EnemyHealth.truck.ToString();
            finalNumbers[5].text = EnemyHealth.artilary.ToString();
            finalNumbers1[1].text = GangAi.death_count.ToString();
        }
        else if (LevelSelection.current_level == 1)
        {
            finalNumbers[0].text = EnemyHealth.Camp.ToString();
            finalNumbers[1].text = GangAi.death_count.ToString();
            finalNumbers[2].text = EnemyHealth.tank.ToString();
            finalNumbers[3].text = EnemyHealth.jeep.ToString();
            finalNumbers[4].text = EnemyHealth.truck.ToString();
            finalNumbers[5].text = EnemyHealth.artilary.ToString();
            finalNumbers1[1].text = GangAi.death_count.ToString();
            finalNumbers1[0].text = EnemyHealth.Camp.ToString();
        }
        else if (LevelSelection.current_level == 2)
        {
            finalNumbers[0].text = EnemyHealth.Camp.ToString();
            finalNumbers[1].text = GangAi.death_count.ToString();
            finalNumbers[2].text = EnemyHealth.tank.ToString();
            finalNumbers[3].text = EnemyHealth.jeep.ToString();
            finalNumbers[4].text = EnemyHealth.truck.ToString();
            finalNumbers[5].text = EnemyHealth.artilary.ToString();
            // Only the jeep and truck slots are filled, matching the two targets Start sets for
            // level 2.
            finalNumbers1[3].text = EnemyHealth.jeep.ToString();
            finalNumbers1[4].text = EnemyHealth.truck.ToString();
        }
        else if (LevelSelection.current_level == 3)
        {
            finalNumbers[0].text = EnemyHealth.Camp.ToString();
            finalNumbers[1].text = GangAi.death_count.ToString();
            finalNumbers[2].text = EnemyHealth.tank.ToString();
            finalNumbers[3].text = EnemyHealth.jeep.ToString();
            finalNumbers[4].text = EnemyHealth.truck.ToString();
            finalNumbers[5].text = EnemyHealth.artilary.ToString();
            finalNumbers1[0].text = EnemyHealth.Camp.ToString();
            finalNumbers1[1].text = GangAi.death_count.ToString();
            finalNumbers1[2].text = EnemyHealth.tank.ToString();
            finalNumbers1[3].text = EnemyHealth.jeep.ToString();
            finalNumbers1[4].text = EnemyHealth.truck.ToString();
            finalNumbers1[5].text = EnemyHealth.artilary.ToString();
        }
        else if (LevelSelection.current_level == 4)
        {
            finalNumbers[0].text = EnemyHealth.Camp.ToString();
            finalNumbers[1].text = GangAi.death_count.ToString();
            finalNumbers[2].text = EnemyHealth.tank.ToString();
            finalNumbers[3].text = EnemyHealth.jeep.ToString();
            finalNumbers[4].text = EnemyHealth.truck.ToString();
            finalNumbers[5].text = EnemyHealth.artilary.ToString();
            finalNumbers1[0].text = EnemyHealth.Camp.ToString();
            finalNumbers1[1].text = GangAi.death_count.ToString();
            finalNumbers1[2].text = EnemyHealth.tank.ToString();
            finalNumbers1[3].text = EnemyHealth.jeep.ToString();
            finalNumbers1[4].text = EnemyHealth.truck.ToString();
            finalNumbers1[5].text = EnemyHealth.artilary.ToString();
        }


        else if (LevelSelection.current_level == 5)
        {
            finalNumbers[0].text = EnemyHealth.Camp.ToString();
            finalNumbers[1].text = GangAi.death_count.ToString();
            finalNumbers[2].text = EnemyHealth.tank.ToString();
            finalNumbers[3].text = EnemyHealth.jeep.ToString();
            finalNumbers[4].text = EnemyHealth.truck.ToString();
            finalNumbers[5].text = EnemyHealth.artilary.ToString();
            finalNumbers1[0].text = EnemyHealth.Camp.ToString();
            finalNumbers1[1].text = GangAi.death_count.ToString();
            finalNumbers1[2].text = EnemyHealth.tank.ToString();
            finalNumbers1[3].text = EnemyHealth.jeep.ToString();
            finalNumbers1[4].text = EnemyHealth.truck.ToString();
            finalNumbers1[5].text = EnemyHealth.artilary.ToString();
        }
        else if (LevelSelection.current_level == 6)
        {
            finalNumbers[0].text = EnemyHealth.Camp.ToString();
            finalNumbers[1].text = GangAi.death_count.ToString();
            finalNumbers[2].text = EnemyHealth.tank.ToString();
            finalNumbers[3].text = EnemyHealth.jeep.ToString();
            finalNumbers[4].text = EnemyHealth.truck.ToString();
            finalNumbers[5].text = EnemyHealth.artilary.ToString();
            finalNumbers1[0].text = EnemyHealth.Camp.ToString();
            finalNumbers1[1].text = GangAi.death_count.ToString();
            finalNumbers1[2].text = EnemyHealth.tank.ToString();
            finalNumbers1[3].text = EnemyHealth.jeep.ToString();
            finalNumbers1[4].text = EnemyHealth.truck.ToString();
            finalNumbers1[5].text = EnemyHealth.artilary.ToString();
        }
        else if (LevelSelection.current_level == 7)
        {
            finalNumbers[0].text = EnemyHealth.Camp.ToString();
            finalNumbers[1].text = GangAi.death_count.ToString();
            finalNumbers[2].text = EnemyHealth.tank.ToString();
            finalNumbers[3].text = EnemyHealth.jeep.ToString();
            finalNumbers[4].text = EnemyHealth.truck.ToString();
            finalNumbers[5].text = EnemyHealth.artilary.ToString();
            finalNumbers1[0].text = EnemyHealth.Camp.ToString();
            finalNumbers1[1].text = GangAi.death_count.ToString();
            finalNumbers1[2].text = EnemyHealth.tank.ToString();
            finalNumbers1[3].text = EnemyHealth.jeep.ToString();
            finalNumbers1[4].text = EnemyHealth.truck.ToString();
            finalNumbers1[5].text = EnemyHealth.artilary.ToString();
        }
        else if (LevelSelection.current_level ==8)
        {
            finalNumbers[0].text = EnemyHealth.Camp.ToString();
            finalNumbers[1].text = GangAi.death_count.ToString();
            finalNumbers[2].text = EnemyHealth.tank.ToString();
            finalNumbers[3].text = EnemyHealth.jeep.ToString();
            finalNumbers[4].text = EnemyHealth.truck.ToString();
            finalNumbers[5].text = EnemyHealth.artilary.ToString();
            finalNumbers1[0].text = EnemyHealth.Camp.ToString();
            finalNumbers1[1].text = GangAi.death_count.ToString();
            finalNumbers1[2].text = EnemyHealth.tank.ToString();
            finalNumbers1[3].text = EnemyHealth.jeep.ToString();
            finalNumbers1[4].text = EnemyHealth.truck.ToString();
            finalNumbers1[5].text = EnemyHealth.artilary.ToString();
        }
        else if (LevelSelection.current_level == 9)
        {
            finalNumbers[0].text = EnemyHealth.Camp.ToString();
            finalNumbers[1].text = GangAi.death_count.ToString();
            finalNumbers[2].text = EnemyHealth.tank.ToString();
            finalNumbers[3].text = EnemyHealth.jeep.ToString();
            finalNumbers[4].text = EnemyHealth.truck.ToString();
            finalNumbers[5].text = EnemyHealth.artilary.ToString();
            finalNumbers1[0].text = EnemyHealth.Camp.ToString();
            finalNumbers1[1].text = GangAi.death_count.ToString();
            finalNumbers1[2].text = EnemyHealth.tank.ToString();
            finalNumbers1[3].text = EnemyHealth.jeep.ToString();
            finalNumbers1[4].text = EnemyHealth.truck.ToString();
            finalNumbers1[5].text = EnemyHealth.artilary.ToString();
        }
        else if (LevelSelection.current_level == 10)
        {
            // Level 10 has no objective counters, so finalNumbers1 is left untouched.
            finalNumbers[0].text = EnemyHealth.Camp.ToString();
            finalNumbers[1].text = GangAi.death_count.ToString();
            finalNumbers[2].text = EnemyHealth.tank.ToString();
            finalNumbers[3].text = EnemyHealth.jeep.ToString();
            finalNumbers[4].text = EnemyHealth.truck.ToString();
            finalNumbers[5].text = EnemyHealth.artilary.ToString();
          
        }
    }

    /// <summary>
    /// Stores "Tutorial" as 1 so later Starts show the interstitial, hides the panel passed in and
    /// sets timeScale back to 1. LevelManager.Start pauses the game with timeScale 0, so the level
    /// stays frozen until this runs.
    /// </summary>
    public void OkClick(GameObject obj)
    {
        Debug.Log("tutorial_rangeXXXXXXXXxxx:" + PlayerPrefs.GetInt("Tutorial"));
        PlayerPrefs.SetInt("Tutorial", 1);
        Debug.Log("tutorial_rangeYYYYYYYYYYYYy:" + PlayerPrefs.GetInt("Tutorial"));
        obj.SetActive(false);
        Time.timeScale = 1;
        
    }
	
	// Update is called once per frame
	void Update () {
	    Debug.Log(LevelSelection.current_level+" levels");
	}
    public void RateGame(string str)
    {
      
        // Opens whatever URL the button passes in.
        Application.OpenURL(str);
    }
    public void Like(GameObject obj)
    {
        // Hands off to AGameUtils.rateUsLink, then hides the prompt given by the button.
        AGameUtils.rateUsLink();
        obj.SetActive(false);
    }

    /// <summary>
    /// Hides the given panel without changing timeScale, unlike OkClick.
    /// </summary>
    public void Dismiss(GameObject obj)
    {
        obj.SetActive(false);
    }
}
