/*
 * Hides the ending panel on Awake. Any collider entering the trigger shows it, using the endings
 * sprite at the dog choice index, and then loads build scene 4 after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndingSprite : MonoBehaviour
{
    public Image endingPanel;

    public Sprite[] endings;

    public GameObject objectPanel;

    void Awake()
    {
        objectPanel.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // There is no tag check, so any collider starts the ending.
        objectPanel.SetActive(true);
        endingPanel.sprite = endings[ChoiceController.instance.dogChoice];
        StartCoroutine(delayToCredits());
    }

    IEnumerator delayToCredits()
    {
        yield return new WaitForSeconds(2);
        SceneController.instance.changeScene(4);
    }
}
