using UnityEngine;

/// <summary>
/// Scene-wide audio holder; battle code plays audioClips[0] on a win and EnemyCol plays
/// audioClips[1] when a fight starts.
/// </summary>
public class AudioControl : MonoBehaviour
{
    public static AudioControl instance = null;

    public AudioClip[] audioClips;
    public AudioSource audioSource;

    private void Awake()
    {
        // If there isn't an instance of this
        // then make this the instance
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
