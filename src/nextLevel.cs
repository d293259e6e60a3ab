/*
 * Loads build scene 3 when any collider enters the trigger, with no tag check.
 */
using UnityEngine;

public class nextLevel : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D collider)
    {
      SceneController.instance.changeScene(3);

    }
}
