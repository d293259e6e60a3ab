/*
 * An overworld enemy that starts a battle on contact. On Awake it hides the battle scene. When the
 * Player enters its trigger, it freezes the player, plays the second audio clip, shows the battle,
 * registers itself with BattleController so a win can destroy it, and copies its sprite to the
 * battle screen.
 */
using UnityEngine;

public class EnemyCol : MonoBehaviour
{
    public GameObject battleScene;

    public Sprite entitySprite;

    private void Awake()
    {
        battleScene.SetActive(false);
    }
    void Start()
    {
        
    }

    public void setEnemy()
    {
        BattleScreen.instance.enemySprite.sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
           PlayerBehaviour.instance.freeze();
           AudioControl.instance.audioSource.clip = AudioControl.instance.audioClips[1];
           AudioControl.instance.audioSource.Play(0);
            battleScene.SetActive(true);
            BattleController.instance.setEnemyObject(gameObject);
            setEnemy();
            // Destroying only this component stops a second battle from starting, while the object
            // itself stays until BattleController destroys it.
            Destroy(this);
        }
    }
}
