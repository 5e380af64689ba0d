/*
 * Drives the game through the text commands that Program.Run accepts and checks the outcome in
 * scene objects, static counters, PlayerPrefs and Time.timeScale. xUnit builds a new GameTests for
 * every test, so the constructor wipes saved progress and resets the turret axis before booting,
 * and each test starts from the main menu. The helpers chain commands into common routes. Play
 * opens a level, CompleteLevel kills everything the level lists, and Replay restarts the same
 * level. Parallel runs are turned off because PlayerPrefs, Console.Out and the game's static
 * fields are shared by every test.
 */
using System;
using System.IO;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays through the start's scenes with the start's own commands.</summary>
public class GameTests
{
    /// <summary>
    /// Both resets come before Boot, so keys such as LevelNumber, Tutorial, Bonus and once, and a
    /// turret turn left by an earlier test, cannot leak into this one.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        CnInputManager.SetAxis("Horizontal2", 0);
        Program.Boot();
    }

    /// <summary>
    /// Commands run one at a time in the given order, and later ones rely on the scene state the
    /// earlier ones leave.
    /// </summary>
    static void Run(params string[] lines) => Array.ForEach(lines, Program.Run);

    /// <summary>
    /// Collects everything the commands print, such as the OpenURL lines. The finally block puts
    /// back the original writer even when a command throws, so later tests still print normally.
    /// </summary>
    static string Output(params string[] lines)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Run(lines); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// Unity's GameObject.Find returns only active objects, so Shown is false for objects that are
    /// missing or inactive. Text and Target throw on a hidden object.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name);
    static bool Shown(string name) => Find(name) != null;
    static string Text(string name) => Find(name).GetComponent<Text>().text;
    static EnemyHealth Target(string name) => Find(name).GetComponent<EnemyHealth>();
    /// <summary>
    /// Reads the child's own active flag, so only the parent has to be findable.
    /// </summary>
    static bool ChildShown(string name, int index) => Find(name).transform.GetChild(index).gameObject.activeSelf;

    /// <summary>Picks the level's campaign and the level, presses OK, and waits the second the panels need.</summary>
    static void Play(int level) => Run("MainMenu SelectMode " + level / 5 * 5, "LevelSelection LevelSelect " + level % 5,
        "frames 1", "GameManager OkClick ObjectiveScreen", "frames 21");

    /// <summary>
    /// Restarts the current level and closes its objective with the same wait that Play uses.
    /// </summary>
    static void Replay() => Run("GameManager ControlsHandling Restart", "GameManager OkClick ObjectiveScreen", "frames 21");

    static void CompleteLevel()
    {
        // The rule lives on the object named after the current level, so this works only after a
        // level has started.
        var rule = Find("Level" + LevelSelection.current_level).GetComponent<CalculateLevelDead>();
        // Each listed health target gets two hits, which is enough for the level-end tests to
        // reach the complete panel. Each gang member then gets one Die.
        foreach (var target in rule.health_script) Run(target.gameObject.name + " hitted", target.gameObject.name + " hitted");
        foreach (var gang in rule.gang_script) Run(gang.gameObject.name + " Die");
        Run("GameManager CheckTaskComplete");
    }

    /// <summary>
    /// Switches to the bonus level before its objective is closed. This reaches the machine-gun
    /// setup without completing a level first.
    /// </summary>
    static void PlayBonus() => Run("MainMenu SelectMode 0", "LevelSelection LevelSelect 0", "frames 1", "GameManager ActivateBonusLevel",
        "GameManager OkClick ObjectiveScreen", "frames 21");

    [Fact]
    public void Kills_LevelIsDoneOnceEveryListedTargetIsDead_EachKillCountedOnceByKind()
    {
        // Level 1 becomes playable only once progress reaches 1.
        PlayerPrefs.SetInt("LevelNumber", 1);
        Play(1);
        var rule = Find("Level1").GetComponent<CalculateLevelDead>();
        // Gang0 dies twice and Camp0 is hit twice, but Gang3 is still alive, so the level is not
        // yet done.
        Run("Camp0 hitted", "Camp0 hitted", "Gang0 Die", "Gang0 Die", "Gang1 Die", "Gang2 Die");
        Assert.False(rule.CalculateDead());
        Run("Gang3 Die", "Camp0 hitted");
        Assert.True(rule.CalculateDead());
        // A third hit on the dead Camp0 and a second Die on Gang0 are not counted again. This
        // leaves 1 camp and 4 gang deaths, one for each of Gang0 to Gang3.
        Assert.Equal(1, EnemyHealth.Camp);
        Assert.Equal(4, GangAi.death_count);
    }

    [Fact]
    public void MainMenu_CampaignButton_SetsModeAndOpensLevelSelection()
    {
        Run("MainMenu SelectMode 5");
        Assert.Equal(5, MainMenu.mode);
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Shown("Levels"));
    }

    [Fact]
    public void LevelSelection_LocksFollowProgressAndMode_LockedLevelOpensDialogue()
    {
        // With progress 6, campaign 5 has its slot 1 (level 6) open and its slot 2 (level 7)
        // locked. Child 0 of each slot is what the test reads to tell the two apart.
        PlayerPrefs.SetInt("LevelNumber", 6);
        Run("MainMenu SelectMode 5");
        Assert.False(ChildShown("Level1", 0));
        Assert.True(ChildShown("Level2", 0));
        Assert.True(Shown("Tutorial"));

        Run("LevelSelection LevelSelect 2");
        Assert.True(Shown("LockDialogue"));
        Assert.False(Shown("Levels"));
        // Cancelling the lock dialogue brings the level list back.
        Run("LevelSelection ControlsHandling Cancel_lock_dialogue");
        Assert.False(Shown("LockDialogue"));
        Assert.True(Shown("Levels"));

        Run("LevelSelection ControlsHandling Back");
        Assert.Equal(0, Application.loadedLevel);
        // After Tutorial is set, the tutorial entry is gone and slot 4 of campaign 0 (level 4 ≤ 6)
        // is open.
        PlayerPrefs.SetInt("Tutorial", 1);
        Run("MainMenu SelectMode 0");
        Assert.False(ChildShown("Level4", 0));
        Assert.False(Shown("Tutorial"));
    }

    [Fact]
    public void LevelSelection_UnlockedLevel_GoesThroughLoadingToGameplay()
    {
        PlayerPrefs.SetInt("LevelNumber", 6);
        Run("MainMenu SelectMode 5", "LevelSelection LevelSelect 1");
        // Campaign 5 plus slot 1 gives level 6.
        Assert.Equal(6, LevelSelection.current_level);
        Assert.True(Shown("Loading"));
        // The loading panel hands over to scene 3 after one frame.
        Run("frames 1");
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void LevelStart_ShowsOnlyThatLevelAndItsObjective_OkStartsTime()
    {
        PlayerPrefs.SetInt("LevelNumber", 2);
        Run("MainMenu SelectMode 0", "LevelSelection LevelSelect 2", "frames 1");
        Assert.True(Shown("Level2"));
        Assert.False(Shown("Level0"));
        // Time stays stopped while the objective screen is up.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { "0", "0", "0", "2", "2", "0" }, Array.ConvertAll(new[] { 0, 1, 2, 3, 4, 5 }, i => Text("Number" + i)));

        // Closing the objective marks the tutorial as seen and starts time.
        Run("GameManager OkClick ObjectiveScreen");
        Assert.False(Shown("ObjectiveScreen"));
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Pause_StopsTime_ControlSchemesSwitchControls()
    {
        Play(0);
        Run("GameManager PauseHandling Pause");
        Assert.True(Shown("PausePanel"));
        Assert.False(Shown("Controls"));
        Assert.Equal(0, Time.timeScale);

        // Each control choice also closes the pause panel, so the test pauses again before trying
        // the next one. Tilt shows no on-screen control.
        Run("GameManager PauseHandling Steering");
        Assert.False(Shown("PausePanel"));
        Assert.Equal((false, false, true), (Shown("LeftButton"), Shown("RightButton"), Shown("SteeringWheel")));
        Run("GameManager PauseHandling Pause", "GameManager PauseHandling Tilt");
        Assert.Equal((false, false, false), (Shown("LeftButton"), Shown("RightButton"), Shown("SteeringWheel")));
        Run("GameManager PauseHandling Pause", "GameManager PauseHandling Buttons");
        Assert.Equal((true, true, false), (Shown("LeftButton"), Shown("RightButton"), Shown("SteeringWheel")));

        Run("GameManager PauseHandling Pause", "GameManager PauseHandling Resume");
        Assert.False(Shown("PausePanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LevelEnd_AllDead_ShowsResults_GivesWeaponAndUnlocksOnce()
    {
        Play(0);
        CompleteLevel();
        Assert.True(Shown("CompletePanel"));
        // On the first clear, both labels show 4 of 4, the level's weapon is shown, and progress
        // rises from 0 to 1.
        Assert.Equal("4", Text("Kill1"));
        Assert.Equal("4", Text("Target1"));
        Assert.Equal("Gun0", Find("WeaponImage").GetComponent<Image>().sprite.name);
        Assert.False(Shown("RateDialogue"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNumber"));

        // A second clear of the same level keeps progress at 1, awards no achievement screen and
        // leaves the Weapon pref at 1.
        Replay();
        CompleteLevel();
        Assert.Equal("4", Text("Kill1"));
        Assert.False(Shown("AchievementScreen"));
        Assert.Equal(1, PlayerPrefs.GetInt("Weapon"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNumber"));
    }

    [Fact]
    public void LevelEnd_TargetAlive_ShowsFailPanel()
    {
        Play(0);
        // One kill with targets still alive means failure, and progress stays at 0.
        Run("Gang0 Die", "GameManager CheckTaskComplete");
        Assert.True(Shown("FailPanel"));
        Assert.False(Shown("CompletePanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("LevelNumber"));
    }

    [Fact]
    public void Rating_PromptAfterLevel2_LikeOpensStore_RateOpensAddress_DismissHides()
    {
        PlayerPrefs.SetInt("LevelNumber", 2);
        // With progress 2, clearing level 2 brings up the rate prompt rather than the achievement
        // or bonus screens.
        Play(2);
        CompleteLevel();
        Assert.True(Shown("RateDialogue"));
        Assert.False(Shown("AchievementScreen"));
        Assert.False(Shown("BonusScreen"));

        // The OpenURL lines are read from the console, since Output captures what these commands
        // print.
        Assert.Contains("OpenURL " + AGameUtils.storePage, Output("GameManager Like RateDialogue"));
        Assert.False(Shown("RateDialogue"));
        Assert.Contains("OpenURL https://example.com/rate", Output("GameManager RateGame https://example.com/rate"));

        // The prompt appears again on a repeat clear, so the Dismiss path can be checked on its
        // own.
        Replay();
        CompleteLevel();
        Run("GameManager Dismiss RateDialogue");
        Assert.False(Shown("RateDialogue"));
    }

    [Fact]
    public void ResultsButtons_MainMenuAndNext_LoadTheirScenes()
    {
        Play(0);
        Run("GameManager ControlsHandling Next");
        Assert.Equal(1, LevelSelection.current_level);
        Assert.True(Shown("Level1"));
        // After the bonus is switched on, Next moves from level 0 to level 5 instead of to level
        // 1.
        Run("GameManager ActivateBonusLevel", "GameManager ControlsHandling Next");
        Assert.Equal(5, LevelSelection.current_level);
        Assert.True(Shown("Level5"));
        Run("GameManager ControlsHandling MainMenu");
        Assert.Equal(0, Application.loadedLevel);
        // Going back to the menu leaves time running.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void VideoOffer_WaitsForLoadedAd_ElseShowsFailPanel()
    {
        Play(0);
        // The ad is first marked as loaded, and then the panel opens. Time stops while the video
        // plays and starts again when it completes.
        Run("GameManager Load", "GameManager ActivePanel 1", "GameManager ControlsHandling WatchVideo");
        Assert.True(Shown("VideoPanel"));
        Assert.Equal(0, Time.timeScale);
        Run("GameManager VideoComplete");
        Assert.False(Shown("VideoPanel"));
        Assert.Equal(1, Time.timeScale);
        Run("GameManager ActivePanel 1", "GameManager ControlsHandling CancelVideo");
        Assert.False(Shown("VideoPanel"));
        Assert.True(Shown("FailPanel"));

        // This run skips "GameManager Load", so WatchVideo shows the fail panel in place of the
        // video.
        Replay();
        Run("GameManager ControlsHandling WatchVideo");
        Assert.True(Shown("FailPanel"));
    }

    [Fact]
    public void Bonus_AfterLevel4_MachineGunMode_EndsWithResults()
    {
        PlayerPrefs.SetInt("LevelNumber", 4);
        Play(4);
        CompleteLevel();
        Assert.True(Shown("BonusScreen"));
        Run("GameManager ActivateBonusLevel");
        // Clearing level 4 leads to bonus level 10, which sets Bonus and leaves once at 0.
        Assert.Equal(10, LevelSelection.current_level);
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("Bonus"), PlayerPrefs.GetInt("once")));
        // The bonus swaps the player joystick for the gun joystick and the fire button.
        Assert.Equal((true, true, true, false), (Shown("Level10"), Shown("MachineFire"), Shown("GunJoystick"), Shown("PlayerJoystick")));
        Assert.Contains("Machine Gun", Text("ObjectText"));

        Run("GameManager OkClick ObjectiveScreen", "frames 21", "GameManager CheckTaskComplete");
        Assert.True(Shown("NextButton"));
        Assert.False(Shown("GameComplete"));
        // Finishing the bonus clears the Bonus flag and offers Next, since this is not the last
        // bonus.
        Assert.Equal(0, PlayerPrefs.GetInt("Bonus"));
    }

    [Fact]
    public void Bonus_AfterLevel9_EndsWithGameComplete()
    {
        PlayerPrefs.SetInt("LevelNumber", 9);
        Play(9);
        CompleteLevel();
        Run("GameManager ActivateBonusLevel");
        // The bonus after level 9 sets once, and finishing it shows GameComplete with only the
        // menu button, then clears once.
        Assert.Equal(1, PlayerPrefs.GetInt("once"));
        Run("GameManager OkClick ObjectiveScreen", "frames 21", "GameManager CheckTaskComplete");
        Assert.True(Shown("GameComplete"));
        Assert.True(Shown("MainMenuButton"));
        Assert.False(Shown("NextButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("once"));
    }

    [Fact]
    public void MachineGun_HitsAtMostEveryThirdOfASecond_FlashBlinksWhileFiring()
    {
        PlayBonus();
        Run("MachineFire FireButton true", "frames 1");
        // The first frame of firing lands a hit at once, leaving Tank0 on 1 health.
        Assert.Equal(1, Target("Tank0").health);
        Assert.True(Shown("Flash"));
        bool FlashGoesOff()
        {
            bool flashWentOff = false;
            for (int i = 0; i < 5; i++)
            {
                Run("frames 1");
                flashWentOff |= !Shown("Flash");
            }
            return flashWentOff;
        }
        // Within five frames the flash is seen off at least once, so it blinks rather than staying
        // lit.
        Assert.True(FlashGoesOff());
        Assert.False(Target("Tank0").isDead);
        Run("frames 4");
        // Tank0 survives the first 6 frames but is dead by frame 10, so the next hit comes more
        // than six and at most ten frames after the first.
        Assert.True(Target("Tank0").isDead);
        Assert.Equal(1, EnemyHealth.tank);
        Run("frames 40");
        Assert.True(FlashGoesOff());

        Run("MachineFire FireButton false", "frames 10");
        Assert.False(Shown("Flash"));
        // Turning left for 10 frames lines the gun up with Gang0, which then dies on the first
        // frame of firing.
        Run("axis Horizontal2 -1", "frames 10", "axis Horizontal2 0", "frames 10");
        Assert.False(Find("Gang0").GetComponent<GangAi>().isDead);
        Run("MachineFire FireButton true", "frames 1");
        Assert.True(Find("Gang0").GetComponent<GangAi>().isDead);

        Run("MachineFire FireButton false");
        // Once its tag is removed, Jeep0 stays on 2 health through 20 frames of fire.
        Find("Jeep0").tag = "Untagged";
        Run("axis Horizontal2 1", "frames 20", "axis Horizontal2 0", "MachineFire FireButton true", "frames 20");
        Assert.Equal(2, Target("Jeep0").health);
    }

    [Fact]
    public void MachineGun_TurningStopsShortOf88DegreesEitherWay()
    {
        PlayBonus();
        Run("axis Horizontal2 1", "frames 60");
        // A quaternion's y is sin(angle/2). At 88°, sin 44° ≈ 0.6947, so the range checks that the
        // turn stops close to 88°.
        Assert.InRange(Find("Muzzle").transform.localRotation.y, 0.69f, 0.7f);
        // Twice as many frames are used because the gun swings from +88° across to −88°.
        Run("axis Horizontal2 -1", "frames 120");
        Assert.InRange(Find("Muzzle").transform.localRotation.y, -0.7f, -0.69f);
    }

    [Fact]
    public void SwitchButton_BlinksWhileTrainNearsTheViewThatIsOff()
    {
        Play(0);
        var button = Find("SwitchButton");
        Run("move Train 10 0 0", "frames 1");
        Assert.False(button.GetComponent<Animator>().enabled);
        // Near (190, 0, 10) the button's animator starts, and at (10, 0, 0) it stays off.
        Run("move Train 190 0 10", "frames 1");
        Assert.True(button.GetComponent<Animator>().enabled);
        Run("SwitchButton Switch", "frames 1");
        Assert.False(button.GetComponent<Animator>().enabled);
        // Switching stops the animator and leaves the button at full alpha.
        Assert.Equal(1, button.GetComponent<Image>().color.a);
    }

    [Fact]
    public void RemoveAds_HidesTheAdButtonsOfBothResultPanels()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        Play(0);
        // With RemoveAds set, child 0 of Dialogues children 2 and 3 stays inactive.
        Assert.False(Find("Dialogues").transform.GetChild(2).GetChild(0).gameObject.activeSelf);
        Assert.False(Find("Dialogues").transform.GetChild(3).GetChild(0).gameObject.activeSelf);
    }
}
