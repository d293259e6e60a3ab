/*
 * Draws the battle UI: health and magic sliders with "current / max" text for both sides, the
 * status line, the potion count, the player's action buttons and the magic panel. BattleController
 * and Enemy push every change here. Max values are read live from PlayerBattleScript and
 * BattleController.instance.enemy, so the enemy must exist before an enemy bar is updated.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BattleScreen : MonoBehaviour
{
    public static BattleScreen instance = null;

    public Slider healthPlayerSlider;
    public Text playerHealthTextValue;
    public Slider magicPlayerSlider;
    public Text playerMagicTextValue;

    public Slider healthEnemySlider;
    public Text enemyHealthTextValue;
    public Slider magicEnemySlider;
    public Text enemyMagicTextValue;

    public Text status;

    public Button[] playerButtons;
    public GameObject magicButtonPanel;

    public Text potionTextButton;

    public bool playerTurn;

    public Image enemySprite;

    private void Awake()
    {
        singleton();
    }

    // Use this for initialization
    void Start()
    {
        // The player bars start at the max values, not at currentHealth.
        updatePlayerHealth(PlayerBattleScript.instance.maxHealth);
        updatePlayerMagic(PlayerBattleScript.instance.maxMagic);
        updatePotionButtonText(Player.instance.potions);

        updateStatus(string.Empty);
        magicButtonPanel.SetActive(false);

    }

    public void updatePlayerHealth(int newHealth)
    {
        playerHealthTextValue.text = "HP : " + newHealth + " / " + PlayerBattleScript.instance.maxHealth;
        // The slider takes the raw value, so its range must use the same units as health.
        healthPlayerSlider.value = newHealth;
    }

    public void updatePlayerMagic(int newMagic)
    {
        playerMagicTextValue.text = "MP : " + newMagic + " / " + PlayerBattleScript.instance.maxMagic;
        magicPlayerSlider.value = newMagic;
    }

    public void updateEnemyHealth(int newHealth)
    {
        enemyHealthTextValue.text = "HP : " + newHealth + " / " + BattleController.instance.enemy.maxHealth;
        healthEnemySlider.value = newHealth;
    }

    public void updateEnemyMagic(int newMagic)
    {
        enemyMagicTextValue.text = "MP : " + newMagic + " / " + BattleController.instance.enemy.maxMp;
        magicEnemySlider.value = newMagic;
    }

    public void updatePotionButtonText(int amount)
    {
        // The leading newline puts the count on a second line of the button label.
        potionTextButton.text = "\n (x" + amount + ")";
    }

    public void updateStatus(int value, string attacker)
    {
        status.text = attacker + " deals " + value + " damage!";
    }

    public void updateStatus(string message)
    {
        status.text = string.Empty + message;
    }

    public void toggleButtons(bool onoff)
    {
        // Every button is set first; potionButtonCheck then turns the potion button back off when
        // no potions remain, even when enabling.
        foreach (Button button in playerButtons)
        {
            button.interactable = onoff;
        }
      
        BattleController.instance.potionButtonCheck();
    }

    public void toggleMagicPanel()
    {
        // Flips the panel's own active flag, so each call shows or hides it in turn.
        magicButtonPanel.SetActive(!magicButtonPanel.activeSelf);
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
