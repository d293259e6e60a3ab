/*
 * When a Player-tagged collider enters, sets the doggo's sprite to the doggos entry at the stored
 * dog choice.
 */
using UnityEngine;

public class DoggoSwitch : MonoBehaviour
{
    public Sprite[] doggos;
    public GameObject doggo;

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            Debug.Log("Player Hit");
            doggo.GetComponent<SpriteRenderer>().sprite = doggos[ChoiceController.instance.dogChoice];
        }
    }
}
