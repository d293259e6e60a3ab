/*
 * Plain data for one spell: name, power, and the magic cost BattleController checks before
 * casting.
 */
using UnityEngine;

public class Spell
{
    public int power;
    public int magicCost;
    public string name;

    public Spell(string n, int p, int mP)
    {
        power = p;
        name = n;
        magicCost = mP;
    }
}
