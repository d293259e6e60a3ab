/*
 * Runs a turn-based battle between the player and one Enemy. A player action (melee, spell or
 * potion) is resolved through PlayerBattleScript and applied to the enemy. If the enemy survives,
 * it answers after a one-second delay while the player's buttons are disabled. All state is read
 * and written through the static instance fields of PlayerBattleScript, Player, BattleScreen,
 * AudioControl, SceneController and PlayerBehaviour. A win plays the first audio clip, destroys
 * the overworld enemy, unfreezes the player and hides the battle parent; a loss loads build scene
 * 2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class BattleController : MonoBehaviour
{
    public static BattleController instance = null;

    public GameObject enemyObject;
    public GameObject parent;

    [HideInInspector]
    public Enemy enemy;

    private void Awake()
    {
        singleton();
    }

    void Start()
    {
        setupEnemy();
        potionButtonCheck();
    }

    /// <summary>
    /// Shows the new enemy's full health and magic.
    /// </summary>
    void setupEnemy()
    {
        // constructor - name, health, mp, attack, mAttack
        enemy = new Enemy("Bad Man", 100, 100, 5, 5);
        // Each call replaces enemy with a new one at full health and magic, so the bars are drawn
        // from the max values.
        BattleScreen.instance.updateEnemyHealth(enemy.maxHealth);
        BattleScreen.instance.updateEnemyMagic(enemy.maxMp);
    }

    public void reset()
    {
        // The enemy is rebuilt rather than healed, while the player's health and magic are only
        // redrawn, not refilled.
        setupEnemy();
        Debug.Log("Game Reset");

        BattleScreen.instance.updateStatus(string.Empty);
        BattleScreen.instance.updateEnemyHealth(enemy.maxHealth);
        BattleScreen.instance.updateEnemyMagic(enemy.maxMp);

        BattleScreen.instance.updatePlayerHealth(PlayerBattleScript.instance.currentHealth);
        BattleScreen.instance.updatePlayerMagic(PlayerBattleScript.instance.getMagicPoints());
    }

    public void setEnemyObject(GameObject eneObject)
    {
        enemyObject = eneObject;
    }

    public void playerMeleeAttack()
    {
        // Health is checked before acting, so a player already at zero or below loses instead of
        // attacking.
        if (PlayerBattleScript.instance.checkHealth() == true)
        {
            int damage = PlayerBattleScript.instance.meleeAttack();
            afterAttack(damage);
        }
        else
        {
            BattleScreen.instance.updateStatus("You Lose!");
            lose();
        }        
    }

    public void instantKillButton()
    {
        // 5000 is applied as ordinary damage through afterAttack, far above the 100 health given
        // in setupEnemy, so it always ends in win.
        afterAttack(5000);
    }

    public void playerMagicAttack(int spellID)
    {        
        if (PlayerBattleScript.instance.checkHealth() == true)
        {
            // spellID indexes the spells list, and its cost is compared with current magic; when
            // short, nothing happens and the turn is not spent. For example, with 30 MP, Shield
            // (cost 40) is refused but Fireball (cost 20) goes ahead.
            if (PlayerBattleScript.instance.spells[spellID].magicCost <= PlayerBattleScript.instance.getMagicPoints())
            {
                int damage = PlayerBattleScript.instance.magicAttack(spellID);
                afterAttack(damage);
            }
            else
            {
                Debug.Log("No Magic Points Left");
            }            
        }
        else
        {
            BattleScreen.instance.updateStatus("You Lose!");
            lose();
        }

    }

    void afterAttack(int value)
    {
        // -1 is what PlayerBattleScript.magicAttack returns for the Shield spell, so the enemy
        // takes no damage on that turn.
        if (value == -1)
        {
            Debug.Log("Player Shielded");
            BattleScreen.instance.updateStatus("Player was shielded");
        }
        else
        {
            BattleScreen.instance.updateStatus(value, "Player");
            enemy.reduceHealth(value);
            BattleScreen.instance.updateEnemyHealth(enemy.getHealth());
            BattleScreen.instance.updatePlayerMagic(PlayerBattleScript.instance.getMagicPoints());
        }

        if (enemy.getHealth() > 0)
        {
            // Buttons are switched off before the coroutine starts, so the player cannot act again
            // during the one-second wait.
            BattleScreen.instance.toggleButtons(false);
            StartCoroutine(attackDelay());
        }
        else
        {
            BattleScreen.instance.updateStatus("You Win!");
            win();
        }
    }

    public void enemyAttack()
    {
        enemy.enemyAttack();
        winCheck();
    }

    // Set delay for Enemy Attack
    IEnumerator attackDelay()
    {
        yield return new WaitForSeconds(1);
        enemyAttack();
        // Re-enabling runs after the enemy's hit; toggleButtons then calls potionButtonCheck, so
        // an empty potion button stays off.
        BattleScreen.instance.toggleButtons(true);
    }

    public void usePotion()
    {
        if (Player.instance.potions > 0)
        {
            Player.instance.potions--;
            // Healing is 20, capped at maxHealth; for example, 90 + 20 = 110 becomes 100 with the
            // default max.
            PlayerBattleScript.instance.currentHealth += 20;

            if (PlayerBattleScript.instance.currentHealth >= PlayerBattleScript.instance.maxHealth)
            {
                PlayerBattleScript.instance.currentHealth = PlayerBattleScript.instance.maxHealth;
            }

            BattleScreen.instance.updatePlayerHealth(PlayerBattleScript.instance.currentHealth);
            BattleScreen.instance.updatePotionButtonText(Player.instance.potions);

            potionButtonCheck();
        }
    }

    private void winCheck()
    {
        // Both checks run in turn, and each resets the battle before calling lose or win.
        if (PlayerBattleScript.instance.checkHealth() == false)
        {
            reset();
            lose();
        }
        if(enemy.checkHealth() == false)
        {
            reset();
            win();
        }
    }

    public void potionButtonCheck()
    {
        // Index 2 of playerButtons is taken as the potion button; this only ever disables it.
        if (Player.instance.potions == 0)
        {
            BattleScreen.instance.playerButtons[2].interactable = false;
        }
    }

    public void win()
    {

        Debug.Log("Win");
        reset();
        AudioControl.instance.audioSource.clip = AudioControl.instance.audioClips[0];
        AudioControl.instance.audioSource.Play(0);
        // enemyObject is the overworld object that EnemyCol registered through setEnemyObject.
        Destroy(enemyObject);
        PlayerBehaviour.instance.unfreeze();
        turnOffParent();
    }

    void turnOffParent()
    {
        parent.SetActive(false);
    }

    public void lose()
    {
        Debug.Log("Lose");
        SceneController.instance.changeScene(2);
    }

    private void singleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
