/*
 * Holds the player's battle state: health, magic, shield flag and the spell list. Attack methods
 * return damage to BattleController. attacked applies enemy hits. Stats are filled in Start, so
 * they stay at zero until that has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerBattleScript : MonoBehaviour
{
    public static PlayerBattleScript instance = null;

    public int currentHealth;
    private int currentMagic;

    [HideInInspector]
    public List<Spell> spells;

    /// <summary>
    /// Set by the Shield spell and cleared by the next enemy melee, which it halves; enemy spells
    /// ignore it.
    /// </summary>
    public bool isShielded = false;

    public int maxHealth = 100;
    public int maxMagic = 100;
    private int attackPower = 10;
    private int magicAttackPower = 5;

    private void Awake()
    {
        singleton();
    }
    // Use this for initialization
    void Start()
    {
        spellCreation();
        currentHealth = maxHealth;
        currentMagic = maxMagic;
    }

    public void attacked(int value)
    {
        // Health is not clamped here and may go negative; checkHealth treats zero or below as
        // lost.
        currentHealth -= value;
        BattleScreen.instance.updatePlayerHealth(currentHealth);
    }

    public int meleeAttack()
    {
        // Gives 1 to 9 with attackPower 10, since the upper bound is exclusive.
        return Random.Range(1, attackPower);
    }

    public int magicAttack(int spellID)
    {
        // Spells 0 and 1 deal 5 + 10 = 15 for 20 MP. Spell 2 returns -1, which afterAttack reads
        // as shielded, and costs 40. Cost is checked by the caller, not here.
        int value = magicAttackPower;
        switch (spellID)
        {
            case 0:
                value += 10;
                currentMagic -= 20;
                break;
            case 1:
                value += 10;
                currentMagic -= 20;
                break;
            case 2:
                value = -1;
                isShielded = true;
                currentMagic -= 40;
                break;
            default:
                Debug.Log("Here there be dragons!");
                break;
        }

        BattleScreen.instance.updatePlayerMagic(currentMagic);

        return value;
    }

    public bool checkHealth()
    {
        if(currentHealth <= 0)
        {
            return false;
        }

        return true;
    }

    private void spellCreation()
    {
        spells = new List<Spell>();
        // List order must match the cases in magicAttack: 0 Fireball, 1 Lightning, 2 Shield.
        spells.Add(new Spell("Fireball", 20, 20));
        spells.Add(new Spell("Lightning", 20, 20));
        spells.Add(new Spell("Shield", -1,40));
    }

    public int getMagicPoints()
    {
        return currentMagic;
    }

    public int getHealth()
    {
        return currentHealth;
    }

    public int getMaxHealth()
    {
        return maxHealth;
    }

    private void singleton()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
