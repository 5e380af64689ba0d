// The host program: plays Unity's part for the game. It makes the four scenes of the build list, starts
// scene 0 and passes typed lines on as button presses, frames and joystick input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects when the engine calls the matching scene method, then turns input
/// lines into engine work. Run handles four commands itself. Any other line is read as an object
/// name, a method and an optional argument, which are delivered by SendMessage. EndFrame follows,
/// so new scripts start and any scene load a handler asked for happens before the next line is
/// read. Gameplay fills each level from the targets table, placing the targets on one arc. Errors
/// of three exception types are printed and the loop goes on.
/// </summary>
public static class Program
{
    /// <summary>
    /// Keys printed by the show command; a key never set prints as 0, since GetInt falls back to 0.
    /// </summary>
    static readonly string[] prefs = { "LevelNumber", "Tutorial", "Weapon", "Bonus", "once", "shouldShowAd", "Sound", "RemoveAds" };
    // Targets per level, in the objective columns' order: camp, gang, tank, jeep, truck, artillery.
    static readonly string[] targets = { "040000", "140000", "000220", "020000", "022000", "040002", "020020", "242000", "220020", "020020", "111111" };
    /// <summary>
    /// Used for the targets' object names, so level 1 ("140000") makes Camp0 and Gang0 to Gang3.
    /// </summary>
    static readonly string[] targetNames = { "Camp", "Gang", "Tank", "Jeep", "Truck", "Artillery" };
    /// <summary>
    /// The objName given to each column's EnemyHealth, spelled as the cases in EnemyHealth.hitted
    /// expect; the gang column is null because gang targets get GangAi and no EnemyHealth.
    /// </summary>
    static readonly string[] kinds = { "Camp", null, "tank", "jeep", "truck", "artilary" };
    /// <summary>
    /// The tag each column's targets carry.
    /// </summary>
    static readonly string[] tags = { "Wood", "Flesh", "Metal", "Metal", "Metal", "Metal" };

    public static void Main()
    {
        // Scene 0 is built before the first line is read, so its objects can already be addressed.
        Boot();
        // Runs until end of input, when ReadLine gives null.
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
    }

    public static void Boot()
    {
        // The guard keeps a second Boot from adding the scenes twice; list position is the build
        // index: 0 menu, 1 selection, 2 loading, 3 gameplay.
        if (Engine.scenes.Count == 0) Engine.scenes.AddRange(new Action[] { Menu, Selection, Loading, Gameplay });
        Time.timeScale = 1;
        // LoadLevel only records the index; the EndFrame call below builds scene 0.
        Application.LoadLevel(0);
        Engine.EndFrame();
    }

    public static void Run(string line)
    {
        // Removing empty entries lets words be separated by several spaces; a blank line does
        // nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "frames":
                    // Each frame advances 0.05 seconds before time scaling, so "frames 20" is one
                    // second at timeScale 1; a missing count raises IndexOutOfRangeException,
                    // which is caught below.
                    for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame(0.05f);
                    return;
                case "axis":
                    // The axis keeps this value until it is set again.
                    CnInputManager.SetAxis(words[1], Number(words[2]));
                    return;
                case "move":
                    // Only an active object can be moved, since Find skips inactive ones.
                    Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                    return;
                case "show":
                    Show();
                    return;
            }
            var target = Find(words[0]);
            if (words.Length < 2) throw new FormatException("say which method of " + words[0] + " to call");
            // The rest of the words are joined with single spaces, so a string argument may
            // contain spaces; with no third word the argument is null and only a method taking no
            // parameters can receive it.
            target.SendMessage(words[1], words.Length > 2 ? Argument(string.Join(" ", words.Skip(2))) : null);
            // Without this, a scene load or new script that the handler caused would wait for the
            // next frames command.
            Engine.EndFrame();
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            // Only these three types are caught; any other exception leaves Main and ends the
            // program.
            Console.WriteLine("can't do that: " + e.Message);
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// Finds the first active object of that name in creation order; the two RemoveAdsButton
    /// objects are told apart only by which panel is active.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    static object Argument(string word)
    {
        // Tried in order: "3" gives int 3, "true" gives a bool, then an active object of that
        // name, else the text itself.
        if (int.TryParse(word, out var number)) return number;
        if (bool.TryParse(word, out var flag)) return flag;
        // The cast lets ?? choose between a GameObject and a string.
        return (object)GameObject.Find(word) ?? word;
    }

    static void Show()
    {
        // Starts from root objects only; the recursive Show walks their children.
        foreach (var o in Engine.objects.Where(o => o.transform.parent == null)) Show(o.transform, "");
        Console.WriteLine("timeScale " + Time.timeScale + ", current_level " + LevelSelection.current_level);
        Console.WriteLine(string.Join(", ", prefs.Select(key => key + " " + PlayerPrefs.GetInt(key))));
    }

    static void Show(Transform t, string indent)
    {
        // Returning here hides an inactive object's whole subtree, not just the object.
        if (!t.gameObject.activeSelf) return;
        var line = indent + t.gameObject.name;
        if (t.GetComponent<Text>()) line += " \"" + t.GetComponent<Text>().text + "\"";
        if (t.GetComponent<Image>()) line += " [" + t.GetComponent<Image>().sprite?.name + "]";
        if (t.GetComponent<Animator>()) line += t.GetComponent<Animator>().enabled ? " (animator on)" : " (animator off)";
        Console.WriteLine(line);
        // Each level of depth adds two spaces of indent.
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }

    /// <summary>
    /// The tag is set before SetActive, so anything the activation wakes already sees it; a null
    /// parent leaves the object at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.SetParent(parent?.transform);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Six Text children named name0 to name5, one per objective column.
    /// </summary>
    static Text[] Texts(GameObject parent, string name) =>
        Enumerable.Range(0, 6).Select(i => Make(name + i, parent).AddComponent<Text>()).ToArray();

    static void Menu()
    {
        Make("MainMenu").AddComponent<MainMenu>();
    }

    static void Selection()
    {
        // The MainCamera tag is what Camera.main looks for.
        var camera = Make("MainCamera", tag: "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        var levels = Make("Levels", Make("LevelPanel"));
        // Five level buttons, Level0 to Level4, each with a Lock child.
        for (int i = 0; i < 5; i++) Make("Lock", Make("Level" + i, levels));
        var selection = Make("LevelSelection").AddComponent<LevelSelection>();
        selection.button_press_clip = new AudioClip { name = "ButtonPress" };
        // These three panels start hidden.
        selection.lock_dialogue = Make("LockDialogue", active: false);
        selection.tutorials = Make("Tutorial", active: false);
        selection.loading = Make("LoadingPanel", active: false);
    }

    static void Loading()
    {
        Make("Loading").AddComponent<LoadingScene>();
    }

    static void Gameplay()
    {
        // Starts inactive, so Camera.main finds no camera until it is switched on.
        var mainCam = Make("MainCam", active: false, tag: "MainCamera");
        // Two units up and one back from the origin, facing +z as no rotation is set.
        mainCam.AddComponent<Camera>().transform.position = new Vector3(0, 2, -1);
        var fps = Make("FPS");
        var fpsPlayer = Make("FPS_Player");
        var fpsWeapon = Make("FPS_Weapon");

        var controls = Make("Controls");
        var playerJoystick = Make("PlayerJoystick", controls);
        var controlPanel = Make("ControlPanel", controls);
        Make("FireButton", controlPanel);
        Make("PauseButton", controlPanel);
        var switchButton = Make("SwitchButton", controlPanel);
        switchButton.AddComponent<Image>().sprite = new Sprite { name = "Switch" };
        // The switch button's animator starts off.
        switchButton.AddComponent<Animator>().enabled = false;
        switchButton.AddComponent<SwitchPerson>();
        Make("LeftButton", controlPanel);
        Make("RightButton", controlPanel);
        Make("SteeringWheel", controlPanel, false);
        var gunJoystick = Make("GunJoystick", controls, false);

        var dialogues = Make("Dialogues");
        Make("PausePanel", dialogues, false);
        Make("VideoPanel", dialogues, false);
        // FailPanel gets its own RemoveAdsButton, hidden with the panel.
        Make("RemoveAdsButton", Make("FailPanel", dialogues, false));
        var completePanel = Make("CompletePanel", dialogues, false);
        Make("RemoveAdsButton", completePanel);
        // Kill0 to Kill5 and Target0 to Target5, one per objective column.
        var kills = Texts(Make("Kills", completePanel), "Kill");
        var levelKills = Texts(Make("Targets", completePanel), "Target");
        Make("NextButton", completePanel);
        Make("RestartButton", completePanel);
        Make("MainMenuButton", completePanel, false);

        var objectiveScreen = Make("ObjectiveScreen", active: false);
        var numbers = Texts(objectiveScreen, "Number");
        var itemsScreen = Make("Items", objectiveScreen, false);
        var objectText = Make("ObjectText", itemsScreen).AddComponent<Text>();
        Make("OkButton", objectiveScreen);
        var achievementScreen = Make("AchievementScreen", active: false);
        var weaponImage = Make("WeaponImage", achievementScreen);
        weaponImage.AddComponent<Image>();
        var rateDialogue = Make("RateDialogue", active: false);
        var gameComplete = Make("GameComplete", active: false);
        var bonusScreen = Make("BonusScreen", active: false);

        var levels = Make("Levels");
        // One inactive LevelN per targets entry, eleven in all; index 10 becomes the bonus level
        // below.
        for (int level = 0; level < targets.Length; level++)
        {
            var levelObject = Make("Level" + level, levels, false);
            var rule = levelObject.AddComponent<CalculateLevelDead>();
            var health = new List<EnemyHealth>();
            var gang = new List<GangAi>();
            for (int kind = 0; kind < 6; kind++)
            {
                // The digit's character code minus '0' gives the count; level 7 ("242000") gets 2
                // camps, 4 gang members and 2 tanks.
                for (int i = 0; i < targets[level][kind] - '0'; i++)
                {
                    // Spread over the machine gun's arc: 30 units away, from 40 degrees left to 60 right.
                    double yaw = (kind * 20 - 40) * Math.PI / 180;
                    var target = Make(targetNames[kind] + i, levelObject, tag: tags[kind]);
                    // Every target of one kind shares this point: kind 0 (yaw -40°) sits near
                    // (-19.3, 1, 23.0), kind 5 (yaw 60°) near (26.0, 1, 15.0).
                    target.transform.position = new Vector3(30 * (float)Math.Sin(yaw), 1, 30 * (float)Math.Cos(yaw));
                    target.AddComponent<SphereCollider>().radius = 2;
                    // Gang members get GangAi and skip the EnemyHealth setup.
                    if (kind == 1)
                    {
                        gang.Add(target.AddComponent<GangAi>());
                        continue;
                    }
                    var enemy = target.AddComponent<EnemyHealth>();
                    enemy.objName = kinds[kind];
                    // With health 2, EnemyHealth.hitted needs two calls before it counts the kill.
                    enemy.health = 2;
                    health.Add(enemy);
                }
            }
            // The level's rule gets the targets it created, split into non-gang and gang arrays.
            rule.health_script = health.ToArray();
            rule.gang_script = gang.ToArray();
        }

        var machineFire = Make("MachineFire", active: false);
        var gun = machineFire.AddComponent<MachineGunFire>();
        // The flash starts hidden; the muzzle sits at height 1.4 over the origin.
        gun.flash = Make("Flash", machineFire, false);
        gun.muzzle = Make("Muzzle", machineFire).transform;
        gun.muzzle.position = new Vector3(0, 1.4f, 0);

        var train = Make("Train");
        // The train starts 500 units down +z.
        train.transform.position = new Vector3(0, 0, 500);
        for (int player = 0; player < 2; player++)
        {
            var view = Make(player == 0 ? "FirstView" : "SecondView").AddComponent<CheckUpcomingObject>();
            // The two views stand 200 units apart on x and share the train and switch button.
            view.transform.position = new Vector3(player * 200, 0, 0);
            view.forFirstPlayer = player == 0;
            view.train = train.transform;
            view.switch_button = switchButton;
        }

        var game = Make("GameManager");
        var manager = game.AddComponent<GameManager>();
        manager.audio_source = game.AddComponent<AudioSource>();
        manager.RateDialogue = rateDialogue;
        var dialogue = game.AddComponent<DialogueManager>();
        dialogue.ObjectiveScreen = objectiveScreen;
        dialogue.AchievementScreen = achievementScreen;
        dialogue.weaponImage = weaponImage;
        // Four gun sprites named Gun0 to Gun3.
        dialogue.guns = Enumerable.Range(0, 4).Select(i => new Sprite { name = "Gun" + i }).ToArray();
        dialogue.numbers = numbers;
        dialogue.finalNumbers = kills;
        dialogue.finalNumbers1 = levelKills;
        dialogue.itemsScreen = itemsScreen;
        dialogue.objectText = objectText;
        var condition = game.AddComponent<GameCondition>();
        condition.levels = levels;
        condition.gameComplete = gameComplete;
        var bonus = game.AddComponent<BonusLevelManager>();
        // Child 10 is Level10, the "111111" level with one target of each kind.
        bonus.BonusLevel = levels.transform.GetChild(10).gameObject;
        bonus.MachineFire = machineFire;
        bonus.MainCam = mainCam;
        bonus.FPS = fps;
        bonus.FPS_weapon = fpsWeapon;
        bonus.FPS_Player = fpsPlayer;
        bonus.BonusScreen = bonusScreen;
        bonus.playerJoystick = playerJoystick;
        bonus.GunJoystick = gunJoystick;
        game.AddComponent<LevelManager>().Levels = levels;
    }
}
