/*
 * When the Player enters the trigger, reloads build scene 2.
 */
using UnityEngine;

public class PlayerRespawn : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            SceneController.instance.changeScene(2);

        }
    }
}
