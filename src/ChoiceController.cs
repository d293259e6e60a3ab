/*
 * Keeps the player's dog choice as an index across scene loads; DoggoSwitch and EndingSprite use
 * it to pick a sprite from their own arrays.
 */
using UnityEngine;

public class ChoiceController : MonoBehaviour
{
    public static ChoiceController instance = null;

    public int dogChoice;

    void Awake()
    {
        singleton();
    }

    public void setDogChoice(int choice)
    {
        dogChoice = choice;
    }

    public int getDogChoice()
    {
        return dogChoice;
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
        // DontDestroyOnLoad keeps the object alive through scene changes, so the choice survives.
        DontDestroyOnLoad(this);
    }
}
