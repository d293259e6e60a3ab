/*
 * Tests drive the game only through Program.command strings, the way a user would. Each test gets
 * a fresh console capture and a game restarted in its menu. The run helper sends a batch of
 * commands and keeps only the text shown after the last one. Messages that never appear in that
 * text, such as "Win", "Lose" or "No Magic Points Left", are read from the captured console
 * instead. The helper properties re-read the game's static singletons on every access, so they
 * follow whatever objects a scene load or reload has put in place.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game in its menu and drives it through the example's command method, as a
// user does.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new GameTests for each test, so each test reads only its own console output.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // The output is redirected before the game starts, so anything the start-up writes is
        // captured too.
        Console.SetOut(log);
        Program.start();
    }

    static string run(params string[] commands)
    {
        // With no commands the result stays null. Output from every command but the last is
        // dropped.
        string shown = null;
        foreach (string line in commands)
        {
            shown = Program.command(line);
        }
        return shown;
    }

    static int damage(string shown, string side)
    {
        // For "Enemy deals 3 damage!" and the side "Enemy", this returns 3. If the text has no
        // such line, the group value is empty and int.Parse throws, which fails the test. The side
        // is inserted into the pattern unescaped.
        return int.Parse(Regex.Match(shown, side + @" deals (\d+) damage!").Groups[1].Value);
    }

    static Transform player
    {
        // This is read through the singleton on each call, so it returns the player of the current
        // scene, even after a reload.
        get { return PlayerBehaviour.instance.transform; }
    }

    static int health
    {
        get { return PlayerBattleScript.instance.currentHealth; }
    }

    [Fact]
    public void walkMovesAndTurnsThePlayerUntilABattleFreezesIt()
    {
        run("scene 2", "right 10");
        // The expected positions imply 0.1 units per step: 10 steps right reach 1, then 5 steps
        // left return to 0.5.
        Assert.Equal(1f, player.position.x, 3);
        Assert.True(player.GetComponent<Animator>().GetBool("IsRunning"));
        run("left 5");
        Assert.Equal(0.5f, player.position.x, 3);
        Assert.True(player.localScale.x < 0);
        run("wait 0.1");
        Assert.False(player.GetComponent<Animator>().GetBool("IsRunning"));

        // 200 steps right reach the enemy and open a battle, after which movement commands leave x
        // unchanged.
        run("right 200");
        float x = player.position.x;
        run("right 10");
        Assert.Equal(x, player.position.x, 3);
    }

    [Fact]
    public void jumpLiftsThePlayerOnlyFromTheGround()
    {
        run("scene 2", "jump", "wait 0.2");
        Assert.True(player.position.y > 1);
        // The second jump comes while the player is still in the air and must have no effect. One
        // second later the player rests on the ground at y 0.5.
        run("jump", "wait 1");
        Assert.Equal(0.5f, player.position.y, 2);
        Assert.True(PlayerBehaviour.instance.isGrounded);
    }

    [Fact]
    public void enemyTurnsRoundAtTheLedges()
    {
        Assert.Contains("EnemyA at (15.00, 0.50), turned 0", run("scene 2"));
        // The enemy patrols from 15 toward about 18, where its y rotation flips to -180. Nine
        // seconds later it is back near 11 to 12 and facing forward again.
        Assert.Matches(@"EnemyA at \(18\.\d+, 0\.50\), turned -180", run("wait 5"));
        Assert.Matches(@"EnemyA at \(1[12]\.\d+, 0\.50\), turned 0", run("wait 9"));
    }

    [Fact]
    public void touchingAnEnemyOpensTheBattleOnce()
    {
        string shown = run("scene 2", "right 200");
        Assert.Contains("battle: player HP : 100 / 100, MP : 100 / 100; enemy HP : 100 / 100, MP : 100 / 100", shown);
        Assert.Contains("enemy sprite: Goblin", shown);
        Assert.Contains("playing: Battle", shown);
        // The collider script is removed from the enemy, so touching it again cannot start a
        // second battle.
        Assert.Null(BattleController.instance.enemyObject.GetComponent<EnemyCol>());
    }

    [Fact]
    public void meleeHitsThenTheEnemyAnswersAfterASecond()
    {
        string shown = run("scene 2", "right 200", "melee");
        int dealt = damage(shown, "Player");
        Assert.InRange(dealt, 1, 9);
        Assert.Contains("enemy HP : " + (100 - dealt) + " / 100", shown);
        Assert.All(BattleScreen.instance.playerButtons, button => Assert.False(button.interactable));

        shown = run("wait 1");
        int taken = damage(shown, "Enemy");
        // The enemy either melees for 1 to 4, or hits for 15 with a spell. The 15 case also drops
        // the enemy's MP to 80, which the next assertion checks.
        Assert.True(taken >= 1 && taken <= 4 || taken == 15);
        Assert.Contains("player HP : " + (100 - taken) + " / 100", shown);
        Assert.Contains("MP : " + (taken == 15 ? 80 : 100) + " / 100; potions", shown);
        Assert.Contains("buttons: melee, magic, potion, kill", shown);
    }

    [Fact]
    public void spellsCostMagicAndAnUnaffordableOneGivesNoTurn()
    {
        run("scene 2", "right 200", "magic");
        Assert.True(BattleScreen.instance.magicButtonPanel.activeSelf);
        // The second "magic" closes the panel the first one opened, so the spell is refused.
        Assert.Contains("fireball: SpellPanel is closed", run("magic", "fireball"));

        string shown = run("magic", "fireball");
        // Both fireball and lightning cost 20 MP and deal 15 damage (100 to 85 to 70). Shield
        // takes the remaining 60 down to 20, a cost of 40.
        Assert.Contains("player HP : 100 / 100, MP : 80 / 100; enemy HP : 85 / 100", shown);
        shown = run("wait 1", "lightning");
        Assert.Contains("MP : 60 / 100; enemy HP : 70 / 100", shown);
        shown = run("wait 1", "shield");
        Assert.Contains("MP : 20 / 100", shown);
        Assert.Contains("status: Player was shielded", shown);

        run("wait 1");
        int before = health;
        // With 20 MP the 40-MP shield fails, so no enemy turn follows the wait, health stays the
        // same and the buttons remain enabled.
        run("shield", "wait 1");
        Assert.Contains("No Magic Points Left", log.ToString());
        Assert.Equal(before, health);
        Assert.All(BattleScreen.instance.playerButtons, button => Assert.True(button.interactable));
    }

    [Fact]
    public void potionsHealUpToTheMaximumAndRunOut()
    {
        run("scene 2", "right 200", "melee", "wait 1");
        Assert.True(health < 100);
        // Healing is capped at 100 whatever the amount lost. Two potions empty the stock.
        Assert.Contains("player HP : 100 / 100", run("potion"));
        string shown = run("potion");
        Assert.Contains("potions (x0)", shown);
        Assert.Contains("potion is not interactable now", run("potion"));

        run("melee", "wait 1");
        Assert.True(BattleScreen.instance.playerButtons[0].interactable);
        // On later turns the potion button, index 2, stays disabled while melee, index 0, is
        // re-enabled.
        Assert.False(BattleScreen.instance.playerButtons[2].interactable);
        run("potions 3");
        Assert.Equal(3, Player.instance.potions);
    }

    [Fact]
    public void instantKillWinsAndTheNextBattleIsAgainstAFreshEnemy()
    {
        run("scene 2", "right 200", "melee", "wait 1");
        int carried = health;
        string shown = run("kill");
        Assert.Contains("Win", log.ToString());
        Assert.DoesNotContain("EnemyA", shown);
        Assert.DoesNotContain("battle:", shown);
        // A win removes the enemy and the battle summary from the output.
        Assert.Contains("playing: Victory", shown);

        float x = player.position.x;
        run("right 10");
        Assert.Equal(x + 1, player.position.x, 3);
        // This path of steps and a jump leads to the next enemy. The HP recorded before the kill
        // carries into that battle.
        shown = run("right 5", "jump", "right 60", "right 300");
        Assert.Contains("battle: player HP : " + carried + " / 100, MP : 100 / 100; enemy HP : 100 / 100, MP : 100 / 100", shown);
        Assert.Contains("enemy sprite: Skeleton", shown);
    }

    [Fact]
    public void losingReloadsTheLevelWithAFreshPlayer()
    {
        run("scene 3", "right 200");
        PlayerBattleScript first = PlayerBattleScript.instance;
        // A change of PlayerBattleScript instance means the level was reloaded. The loop is capped
        // at 200 turns so that a fight that never ends cannot hang the test.
        for (int turn = 0; turn < 200 && PlayerBattleScript.instance == first; turn++)
        {
            // In the rare fight that the player wins, it goes on with the next enemy.
            run(BattleController.instance.parent.activeSelf ? new[] { "melee", "wait 1" } : new[] { "right 15", "jump", "right 60", "right 300" });
        }
        Assert.Contains("Lose", log.ToString());
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        // The reloaded level puts a new player at x 0 with full health.
        Assert.Equal(0f, player.position.x, 3);
        Assert.Equal(100, health);
    }

    [Fact]
    public void battleIconShowsTheChosenIcon()
    {
        Assert.Contains("icon: PotionIcon", run("scene 2", "right 200", "icon 2"));
    }

    [Fact]
    public void chosenDogShowsAtTheDoggoSwitch()
    {
        Assert.Contains("doggo: Husky", run("dog 1", "scene 2", "left 40"));
    }

    [Fact]
    public void endingShowsTheChosenDogThenTheCredits()
    {
        string shown = run("dog 2", "scene 3", "right 200", "kill", "right 15", "jump", "right 60", "right 300", "kill", "right 150");
        Assert.Contains("scene 3 Level2", shown);
        Assert.Contains("ending: PugEnding", shown);
        Assert.Contains("scene 4 Credits", run("wait 2"));
    }

    [Fact]
    public void triggersAndButtonsChangeScene()
    {
        Assert.Contains("scene 1 Menu", run("scene 1"));
        Assert.Contains("scene 2 Level1", run("scene Level1"));
        PlayerBehaviour first = PlayerBehaviour.instance;
        run("right 200", "kill", "right 300");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.NotSame(first, PlayerBehaviour.instance);

        run("right 200", "kill", "right 15", "jump", "right 60", "right 300", "kill", "right 150");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        first = PlayerBehaviour.instance;
        run("right 200", "kill", "right 300");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.NotSame(first, PlayerBehaviour.instance);

        // Restarting returns to the menu, where "quit" is available.
        Program.start();
        Assert.Contains("the game quits", run("quit"));
    }

    [Fact]
    public void crowNoticesThePlayer()
    {
        Assert.Contains("crow PlayerThere: True", run("scene 2", "left 70"));
    }

    // The enemy only melees under 20 MP; a shield halves one melee with integer division and is
    // then used up.
    [Fact]
    public void enemyMeleesUnderTwentyMagicAndTheShieldHalvesOneHit()
    {
        run("scene 2", "right 200");
        // The replacement enemy has 19 MP, just under the melee threshold, so every one of its
        // turns is a melee.
        BattleController.instance.enemy = new Enemy("Bad Man", 100, 19, 5, 5);
        int taken = damage(run("magic", "shield", "wait 1"), "Enemy");
        Assert.InRange(taken, 1, 4);
        // With integer division, a hit of 3 leaves 100 - 1 = 99 HP.
        Assert.Equal(100 - taken / 2, health);
        Assert.False(PlayerBattleScript.instance.isShielded);
        // Once the shield is used up, each of eight later melee hits is taken in full.
        for (int turn = 0; turn < 8; turn++)
        {
            int before = health;
            taken = damage(run("melee", "wait 1"), "Enemy");
            Assert.InRange(taken, 1, 4);
            Assert.Equal(before - taken, health);
        }
    }

    // Every singleton takes the new scene's object after a reload, but the kept ChoiceController
    // stays the first one, with its choice.
    [Fact]
    public void singletonsWorkAgainAfterASceneReload()
    {
        ChoiceController kept = ChoiceController.instance;
        run("dog 2", "scene 1");
        Assert.Same(kept, ChoiceController.instance);
        // Unity's overloaded != also catches a destroyed object, which a plain reference null
        // check would miss.
        Assert.True(kept != null);
        Assert.Equal(2, kept.getDogChoice());

        // After the level is finished, the wait lets the next scene load. The melee that follows
        // only works if the battle singletons were rebound to that scene's objects.
        run("scene 2", "right 200", "kill", "right 30", "wait 2");
        Assert.Matches("Player deals [1-9] damage!", run("right 200", "melee"));
        Assert.Equal(2, ChoiceController.instance.dogChoice);
    }
}
