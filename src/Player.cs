/*
 * Keeps the potion count, starting at 2, shared through the static instance; collectPotions adds
 * to it and BattleController spends it.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player instance = null;

    public int potions = 2;

    private void Awake()
    {
        singleton();
    }

    public void collectPotions(int amount)
    {
        potions += amount;
    }

    // The singleton king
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
