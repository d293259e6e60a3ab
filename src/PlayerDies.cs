using UnityEngine;

/// <summary>
/// Falling into this trigger reloads scene index 3.
/// </summary>
public class PlayerDies : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            SceneController.instance.changeScene(3);

        }
    }
}
