using UnityEngine;

/// <summary>
/// Persistent singleton that hands out the game's sound clips by name.
/// </summary>
public class SoundClipManager : MonoBehaviour
{
    public static SoundClipManager instance;
    public AudioClip[] clips;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static AudioClip GetSoundClip(string clipName)
    {
        return System.Array.Find(instance.clips, c => c.name == clipName);
    }
}
