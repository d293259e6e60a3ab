/*
 * When the Player enters the trigger, sets the PlayerThere animator flag on the morrigan object.
 */
using UnityEngine;

public class crowChange : MonoBehaviour
{
    public GameObject morrigan;
    public Animator morriganNew;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            morrigan.GetComponent<Animator>().SetBool("PlayerThere", true);

        }
    }
}
