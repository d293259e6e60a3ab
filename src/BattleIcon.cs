/*
 * Swaps the sprite on one UI image for an entry of icons chosen by index; later copies destroy
 * their own object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BattleIcon : MonoBehaviour
{
    public static BattleIcon instance = null;

    public Image mainIcon;

    public Sprite[] icons;

    private void Awake()
    {
        singleton();
    }

    public void changeIcon(int iconID)
    {
        // iconID must be a valid index into icons.
        mainIcon.sprite = icons[iconID];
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
