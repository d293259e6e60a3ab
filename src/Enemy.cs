/*
 * Plain battle data for the opponent: health, magic and attack powers are set once by the
 * constructor. enemyAttack picks a melee or spell hit and applies it to PlayerBattleScript. Health
 * is lowered from outside through reduceHealth and tested by checkHealth.
 */
using UnityEngine;

public class Enemy
{
    private int health;
    public int maxHealth;
    private int magic;
    public int maxMp;

    private int attackPower;
    private int magicAttackPower;

    public Enemy(string n, int h, int m, int aP, int mP)
    {
        health = h;
        maxHealth = h;
        magic = m;
        maxMp = m;
        attackPower = aP;
        magicAttackPower = mP;
    }

    public void enemyAttack()
    { 
        int choice;

        // Below 20 MP it always melees, since both spells cost 20; otherwise the integer
        // Random.Range(0, 2) excludes 2 and gives 0 or 1.
        if(magic < 20)
        {
            choice = 0;
        }
        else
        {
            choice = Random.Range(0, 2);
        }
        

        switch (choice)
        {
            case 0:
                meleeAttack();
                break;
            case 1:
                magicAttack(Random.Range(0, 2));
                break;
            default:
                Debug.Log("Here be dragons!");
                break;
        }
    }

    private void meleeAttack()
    {
        // The upper bound is exclusive, so with attackPower 5 the hit is 1 to 4.
        int value = Random.Range(1, attackPower);

        // The status shows the rolled value before any shield halving; a roll of 3 against a
        // shield is shown as 3 but deals 1.
        BattleScreen.instance.updateStatus(value, "Enemy");

        if(PlayerBattleScript.instance.isShielded == true)
        {
            value = value / 2;
            PlayerBattleScript.instance.isShielded = false;
        }

        PlayerBattleScript.instance.attacked(value);
    }

    public void magicAttack(int spellID)
    {
        // Both spells deal magicAttackPower + 10 (5 + 10 = 15 with the setup values) and cost 20;
        // magic is not checked here.
        int value = magicAttackPower;
        switch (spellID)
        {
            case 0:
                value += 10;
                magic -= 20;
                break;
            case 1:
                value += 10;
                magic -= 20;
                break;
            default:
                Debug.Log("Here there be dragons!");
                break;
        }

        BattleScreen.instance.updateStatus(value, "Enemy");
        BattleScreen.instance.updateEnemyMagic(magic);

        PlayerBattleScript.instance.attacked(value);
    }

    public void reduceHealth(int value)
    {
        health -= value;
    }

    public int getHealth()
    {
        return health;
    }

    public bool checkHealth()
    {
        // Zero or less counts as defeated.
        if(health <= 0)
        {
            return false;
        }

        return true;
    }
}
