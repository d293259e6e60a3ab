// The host of the game: it does Unity's part on the stand-in in stubs/. There are no scene files,
// so it builds each scene's objects from the game's own classes, then reads typed commands, one a
// line, and prints what a player would see after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// start installs buildScene as the scene builder and onQuit on Application.quitting, loads scene 0
/// and steps one frame. Each later line goes through command, which turns it into Input values and
/// frames of Engine.Step, or into a press of a registered button, and then returns show's report.
/// buildScene runs inside a scene load and refills the static state that show and press read: the
/// buttons dictionary, the enemy list and the battle, ending, doggo and crow fields. The game moves
/// only while step runs frames, so nothing changes between commands.
/// </summary>
public static class Program
{
    /// <summary>
    /// Only the four ground boxes get this layer, and whatIsGround is built from it as 1 &lt;&lt; 8
    /// = 256, so OverlapCircle with that mask can match only those boxes.
    /// </summary>
    const int groundLayer = 8;
    /// <summary>
    /// Positions here are the dog choices: 'dog 1' passes 1, and the doggo and ending sprites are
    /// made in the same order, so index 1 is Husky and HuskyEnding.
    /// </summary>
    static readonly string[] dogs = { "Corgi", "Husky", "Pug" };

    static bool quit;

    // The on-screen buttons of the open scene, by the command that presses them, with the panels
    // they sit on.
    static readonly Dictionary<string, (Button button, GameObject[] panels, Action press)> buttons =
        new Dictionary<string, (Button button, GameObject[] panels, Action press)>();

    // What the player sees of the open scene; a destroyed object reads as null.
    static readonly List<Enemy1> enemies = new List<Enemy1>();
    /// <summary>
    /// buildScene does not reset these, so after a level is left they point at destroyed objects;
    /// the stubs' == makes those read as null, which show's checks rely on.
    /// </summary>
    static GameObject battlePanel, endingPanel;
    static Image mainIcon, endingImage;
    static SpriteRenderer doggo;
    static Animator morrigan;

    public static void Main()
    {
        Console.WriteLine(start());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(command(line));
        }
    }

    // Loads scene 0, the menu the game starts in.
    public static string start()
    {
        quit = false;
        SceneManager.sceneNames = new[] { "Title", "Menu", "Level1", "Level2", "Credits" };
        SceneManager.build = buildScene;
        // Removing first keeps a single subscription when start runs again; removing a handler
        // that was never added does nothing.
        Application.quitting -= onQuit;
        Application.quitting += onQuit;
        // LoadScene only records index 0. The Step that follows ends by destroying unkept objects,
        // calling buildScene(0) and awaking the result; Start comes a frame later.
        SceneManager.LoadScene(0);
        Engine.Step();
        return show();
    }

    static void onQuit()
    {
        quit = true;
    }

    // One typed command: hold left or right for a number of frames, jump, wait a number of
    // seconds, collect potions, or press a button of the open scene.
    public static string command(string line)
    {
        // Dropping empty entries and rejoining with single spaces makes '  scene   1 ' the same
        // key as 'scene 1'; a blank line matches no branch and just shows the scene.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string key = string.Join(" ", words);
        string answer = null;
        float count = 0;
        // Only a two-word line whose second word parses as an invariant-culture float counts, e.g.
        // 'wait 0.5'; 'wait 0,5' fails and ends in the unknown-command answer.
        bool counted = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out count);

        if (counted && (words[0] == "left" || words[0] == "right"))
        {
            // The axis stays at ±1 for all the frames and returns to 0 after; the count is
            // truncated, so 'right 2.9' runs 2 frames and 'right -3' none.
            Input.axes["Horizontal"] = words[0] == "left" ? -1 : 1;
            step((int)count);
            Input.axes["Horizontal"] = 0;
        }
        else if (counted && words[0] == "wait")
        {
            // Seconds become frames at 0.02 s each: 'wait 1' is 50 frames, 'wait 0.1' is 5.
            step((int)Math.Round(count / Time.deltaTime));
        }
        else if (key == "jump")
        {
            // Engine.Step clears keysDown after the Updates, so space reads as pressed for exactly
            // this one frame.
            Input.keysDown.Add("space");
            step(1);
        }
        else if (counted && words[0] == "potions")
        {
            // The pickup belongs to a scene; this gives it.
            if (Player.instance == null)
            {
                answer = "there is no player in this scene";
            }
            else
            {
                Player.instance.collectPotions((int)count);
            }
        }
        else if (buttons.TryGetValue(key, out var button))
        {
            answer = press(key, button);
        }
        else if (key.Length > 0)
        {
            answer = "no '" + key + "' here; commands: left N, right N, jump, wait S, potions N and the buttons listed";
        }
        return (answer == null ? "" : answer + "\n") + show();
    }

    // A button can be pressed only while its panels are open and it is interactable.
    static string press(string key, (Button button, GameObject[] panels, Action press) entry)
    {
        // A button registered with no panels, as every menu button is, finds none closed here.
        GameObject closed = entry.panels.FirstOrDefault(panel => !panel.activeSelf);
        if (closed != null)
        {
            return key + ": " + closed.name + " is closed";
        }
        if (!entry.button.interactable)
        {
            return key + " is not interactable now";
        }
        // The action runs between frames; step(1) then gives it one frame, at whose end the stubs
        // carry out any scene load it queued, so the report shows the new scene.
        entry.press();
        step(1);
        return quit ? "the game quits" : null;
    }

    static void step(int frames)
    {
        for (int i = 0; i < frames && !quit; i++)
        {
            Engine.Step();
        }
    }

    public static string show()
    {
        Scene scene = SceneManager.GetActiveScene();
        List<string> lines = new List<string> { "scene " + scene.buildIndex + " " + scene.name };

        if (PlayerBehaviour.instance != null)
        {
            Transform player = PlayerBehaviour.instance.transform;
            // Facing comes from the sign of localScale.x, so a scale of -1 reads as left.
            lines.Add("player at (" + number(player.position.x) + ", " + number(player.position.y) + "), facing "
                + (player.localScale.x < 0 ? "left" : "right") + (PlayerBehaviour.instance.isGrounded ? ", grounded" : ", in the air")
                + (player.GetComponent<Animator>().GetBool("IsRunning") ? ", running" : ""));
        }
        // Enemies destroyed during play compare equal to null and are skipped, though they stay
        // listed until the next scene build.
        foreach (Enemy1 enemy in enemies.Where(enemy => enemy != null))
        {
            lines.Add(enemy.gameObject.name + " at (" + number(enemy.transform.position.x) + ", " + number(enemy.transform.position.y)
                + "), turned " + enemy.transform.eulerAngles.y);
        }
        // BattleScreen.instance is used with no null check, so it must be set whenever the panel
        // is open.
        if (battlePanel != null && battlePanel.activeSelf)
        {
            BattleScreen screen = BattleScreen.instance;
            lines.Add("battle: player " + screen.playerHealthTextValue.text + ", " + screen.playerMagicTextValue.text
                + "; enemy " + screen.enemyHealthTextValue.text + ", " + screen.enemyMagicTextValue.text
                + "; potions " + screen.potionTextButton.text.Trim());
            lines.Add("status: " + screen.status.text);
            lines.Add("enemy sprite: " + name(screen.enemySprite.sprite) + ", icon: " + name(mainIcon.sprite));
        }
        // Lists exactly the buttons press would accept: interactable, with every panel open.
        lines.Add("buttons: " + string.Join(", ", buttons.Where(entry => entry.Value.button.interactable
            && entry.Value.panels.All(panel => panel.activeSelf)).Select(entry => entry.Key)));
        if (doggo != null)
        {
            lines.Add("doggo: " + name(doggo.sprite) + ", crow PlayerThere: " + morrigan.GetBool("PlayerThere"));
        }
        if (endingPanel != null && endingPanel.activeSelf)
        {
            lines.Add("ending: " + name(endingImage.sprite));
        }
        if (AudioControl.instance != null && AudioControl.instance.audioSource.isPlaying)
        {
            lines.Add("playing: " + name(AudioControl.instance.audioSource.clip));
        }
        return string.Join("\n", lines);
    }

    static string number(float value)
    {
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }

    static string name(UnityEngine.Object art)
    {
        return art == null ? "none" : art.name;
    }

    // Scenes: 0 and 1 are menus, 2 and 3 the levels, 4 the credits.
    static void buildScene(int index)
    {
        // Cleared first, so keys bound to the previous scene's destroyed objects can no longer be
        // pressed.
        buttons.Clear();
        enemies.Clear();
        SceneController scenes = new GameObject("SceneController").AddComponent<SceneController>();
        if (index == 2 || index == 3)
        {
            buildLevel(index);
            return;
        }
        for (int i = 0; i < SceneManager.sceneNames.Length; i++)
        {
            // Copied per iteration because lambdas capture variables: sharing i, every button
            // would see 5, its value after the loop. Each index gets two keys, e.g. 'scene 2' and
            // 'scene Level1'.
            int sceneID = i;
            string sceneName = SceneManager.sceneNames[i];
            button("scene " + sceneID, () => scenes.changeScene(sceneID));
            button("scene " + sceneName, () => scenes.changeScene(sceneName));
        }
        button("quit", scenes.quitGame);
        if (index == 4)
        {
            return;
        }
        // A menu's own ChoiceController is a duplicate once one is kept, so its buttons go to the
        // kept one.
        new GameObject("ChoiceController").AddComponent<ChoiceController>();
        for (int i = 0; i < dogs.Length; i++)
        {
            int choice = i;
            // ChoiceController.instance is read at press time, not taken from the object just
            // made.
            button("dog " + choice, () => ChoiceController.instance.setDogChoice(choice));
        }
    }

    // A level: the player starts at 0 with the DoggoSwitch and the crow behind it; ahead lie two
    // stretches, each with an enemy, that end in cracks that only enemies turn at, with a gap
    // between them, and then the end.
    static void buildLevel(int index)
    {
        // Ground tops are at y 0: A spans x -10 to 10, B 10.5 to 20, C 22 to 40 and D 40.5 to 50,
        // leaving 0.5-wide cracks at 10 and 40 and a 2-wide gap from 20 to 22.
        box("GroundA", 0, -0.5f, 20, 1, false).layer = groundLayer;
        box("GroundB", 15.25f, -0.5f, 9.5f, 1, false).layer = groundLayer;
        box("GroundC", 31, -0.5f, 18, 1, false).layer = groundLayer;
        box("GroundD", 45.25f, -0.5f, 9.5f, 1, false).layer = groundLayer;
        // This trigger fills x 20 to 22 at y -5 to -3, below the gap.
        GameObject gap = box("Gap", 21, -4, 2, 2, true);
        if (index == 2)
        {
            gap.AddComponent<PlayerRespawn>();
        }
        else
        {
            gap.AddComponent<PlayerDies>();
        }

        GameObject player = box("Player", 0, 0.5f, 1, 1, false);
        player.tag = "Player";
        // This is the only Rigidbody2D built, so the player is the only falling body, and since
        // simulate needs a body on one side, every trigger enter involves it.
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        PlayerBehaviour walker = player.AddComponent<PlayerBehaviour>();
        // At local (0, -0.5), the player's bottom edge, which is y 0 when standing.
        walker.groundCheck = child(player, "GroundCheck", 0, -0.5f);
        walker.whatIsGround = new LayerMask { value = 1 << groundLayer };
        walker.jumpForce = 5;
        player.AddComponent<Player>();
        player.AddComponent<PlayerBattleScript>();

        AudioControl audio = new GameObject("AudioControl").AddComponent<AudioControl>();
        audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.audioClips = new[] { new AudioClip { name = "Victory" }, new AudioClip { name = "Battle" } };

        // Must come before the enemies, since each EnemyCol takes battlePanel; built later, they
        // would get the previous level's panel or null.
        buildBattlePanel();
        enemy("EnemyA", 15, "Goblin");
        enemy("EnemyB", 30, "Skeleton");

        GameObject dog = new GameObject("Doggo");
        doggo = dog.AddComponent<SpriteRenderer>();
        DoggoSwitch doggoSwitch = box("DoggoSwitch", -3, 0.5f, 1, 1, true).AddComponent<DoggoSwitch>();
        doggoSwitch.doggo = dog;
        doggoSwitch.doggos = sprites(dogs);

        GameObject crow = new GameObject("Morrigan");
        morrigan = crow.AddComponent<Animator>();
        crowChange perch = box("CrowPerch", -6, 0.5f, 1, 1, true).AddComponent<crowChange>();
        perch.morrigan = crow;
        perch.morriganNew = morrigan;

        GameObject end = box("End", 48, 0.5f, 1, 1, true);
        if (index == 2)
        {
            end.AddComponent<nextLevel>();
            return;
        }
        endingPanel = new GameObject("EndingPanel");
        EndingSprite ending = end.AddComponent<EndingSprite>();
        ending.objectPanel = endingPanel;
        ending.endingPanel = endingImage = endingPanel.AddComponent<Image>();
        ending.endings = sprites(dogs.Select(dogName => dogName + "Ending").ToArray());
    }

    // The battle panel starts closed; playerButtons has the potion button at index 2.
    static void buildBattlePanel()
    {
        battlePanel = new GameObject("BattlePanel");
        // It is inactive when loadPending awakes the new scene, so BattleController, BattleScreen
        // and BattleIcon get Awake only once the panel is set active.
        battlePanel.SetActive(false);
        BattleController controller = battlePanel.AddComponent<BattleController>();
        controller.parent = battlePanel;

        BattleScreen screen = battlePanel.AddComponent<BattleScreen>();
        screen.healthPlayerSlider = widget<Slider>("PlayerHealthBar");
        screen.playerHealthTextValue = widget<Text>("PlayerHealth");
        screen.magicPlayerSlider = widget<Slider>("PlayerMagicBar");
        screen.playerMagicTextValue = widget<Text>("PlayerMagic");
        screen.healthEnemySlider = widget<Slider>("EnemyHealthBar");
        screen.enemyHealthTextValue = widget<Text>("EnemyHealth");
        screen.magicEnemySlider = widget<Slider>("EnemyMagicBar");
        screen.enemyMagicTextValue = widget<Text>("EnemyMagic");
        screen.status = widget<Text>("Status");
        screen.potionTextButton = widget<Text>("PotionCount");
        screen.enemySprite = widget<Image>("EnemySprite");
        // SpellPanel starts active and has no parent; the three spell buttons need both it and the
        // battle panel open.
        GameObject spellPanel = screen.magicButtonPanel = new GameObject("SpellPanel");
        screen.playerButtons = new[]
        {
            button("melee", controller.playerMeleeAttack, battlePanel),
            button("magic", screen.toggleMagicPanel, battlePanel),
            button("potion", controller.usePotion, battlePanel),
            button("fireball", () => controller.playerMagicAttack(0), battlePanel, spellPanel),
            button("lightning", () => controller.playerMagicAttack(1), battlePanel, spellPanel),
            button("shield", () => controller.playerMagicAttack(2), battlePanel, spellPanel),
            button("kill", controller.instantKillButton, battlePanel)
        };

        BattleIcon icon = battlePanel.AddComponent<BattleIcon>();
        icon.mainIcon = mainIcon = widget<Image>("MainIcon");
        icon.icons = sprites("SwordIcon", "StaffIcon", "PotionIcon");
        mainIcon.sprite = icon.icons[0];
        for (int i = 0; i < icon.icons.Length; i++)
        {
            int iconID = i;
            button("icon " + iconID, () => icon.changeIcon(iconID), battlePanel);
        }
    }

    static void enemy(string enemyName, float x, string look)
    {
        GameObject enemy = box(enemyName, x, 0.5f, 1, 1, true);
        enemy.AddComponent<SpriteRenderer>().sprite = new Sprite { name = look };
        Enemy1 patrol = enemy.AddComponent<Enemy1>();
        patrol.speed = 1;
        patrol.distance = 1;
        // 0.6 ahead of the centre, 0.1 past the box's edge; with eulerAngles.y at 180 the stubs'
        // Transform puts this point at x -0.6 instead.
        patrol.groundDetection = child(enemy, "GroundDetection", 0.6f, 0);
        enemy.AddComponent<EnemyCol>().battleScene = battlePanel;
        enemies.Add(patrol);
    }

    /// <summary>
    /// The collider is centred on (x, y): box("GroundA", 0, -0.5f, 20, 1, false) spans x -10 to 10
    /// and y -1 to 0.
    /// </summary>
    static GameObject box(string objectName, float x, float y, float width, float height, bool trigger)
    {
        GameObject gameObject = new GameObject(objectName);
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        Collider2D collider = gameObject.AddComponent<Collider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return gameObject;
    }

    static Transform child(GameObject parent, string objectName, float x, float y)
    {
        Transform transform = new GameObject(objectName).transform;
        transform.parent = parent.transform;
        transform.localPosition = new Vector3(x, y, 0);
        return transform;
    }

    static T widget<T>(string objectName) where T : Component, new()
    {
        return new GameObject(objectName).AddComponent<T>();
    }

    static Button button(string key, Action press, params GameObject[] panels)
    {
        Button button = widget<Button>(key);
        // A repeated key replaces the earlier entry, so the last button made under a key is the
        // one pressed.
        buttons[key] = (button, panels, press);
        return button;
    }

    static Sprite[] sprites(params string[] names)
    {
        return names.Select(spriteName => new Sprite { name = spriteName }).ToArray();
    }
}
