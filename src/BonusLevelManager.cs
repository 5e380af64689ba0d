/*
 * Switches the scene into its bonus setup and starts it. ActivateBonusLevel saves level 10 and the
 * "Bonus" flag in PlayerPrefs and reloads the scene. On reload, Start reads that flag and swaps
 * the first-person rig and player joystick for the machine-gun objects and the gun joystick.
 */
using UnityEngine;
using CnControls;

public class BonusLevelManager : MonoBehaviour {

    public GameObject BonusLevel;
    public GameObject MachineFire;
    public GameObject MainCam;
    public GameObject FPS;
    public GameObject FPS_weapon;
    public GameObject FPS_Player;
    public GameObject BonusScreen;
    public GameObject playerJoystick;
    public GameObject GunJoystick;
	void Start () {
	    if (PlayerPrefs.GetInt("Bonus") == 1)
        {
            BonusLevel.SetActive(true);
            MachineFire.SetActive(true);
            MainCam.SetActive(true);
            FPS.SetActive(false);
            FPS.SetActive(false);
            FPS_Player.SetActive(false);
            FPS_weapon.SetActive(false);
            playerJoystick.SetActive(false);
            GunJoystick.SetActive(true);
        }
	}
	
	// Update is called once per frame
	void Update () {
	   
	}

    public void ShowBonusScreen()
    {
        BonusScreen.SetActive(true);
    }
    public void ActivateBonusLevel()
    {
        // Coming from level 9 sets "once", which GameCondition reads when level 10 ends to decide
        // whether to show the game-complete object.
        if (LevelSelection.current_level == 9)
        {
            PlayerPrefs.SetInt("once", 1);
        }
        LevelSelection.current_level = 10;
        PlayerPrefs.SetInt("Bonus", 1);
        Application.LoadLevel(Application.loadedLevel);
    }
}
