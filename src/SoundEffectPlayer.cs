using UnityEngine;

/// <summary>
/// Persistent singleton that plays sound effects as one-shots on its AudioSource.
/// </summary>
public class SoundEffectPlayer : MonoBehaviour
{
    public static SoundEffectPlayer instance;
    private AudioSource aud;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            aud = GetComponent<AudioSource>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The volume is scaled by the player's sound effect volume setting.
    /// </summary>
    public static void PlaySound(AudioClip clip, float volume)
    {
        instance.aud.PlayOneShot(clip, volume * GlobalGameSettings.soundEffectVolumeMultiplier);
    }
}
