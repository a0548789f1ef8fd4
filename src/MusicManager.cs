using System.Collections;
using UnityEngine;

/// <summary>
/// Persistent singleton that plays music tracks, taken from SoundClipManager, on its AudioSource.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;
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
    /// Plays the track at playbackSpeed, its volume rising from 0 to full over fadeInTime seconds.
    /// </summary>
    public static void PlayMusic(string trackName, bool loop, float playbackSpeed = 1f, float fadeInTime = 0f)
    {
        instance.aud.clip = SoundClipManager.GetSoundClip(trackName);
        instance.aud.loop = loop;
        instance.aud.pitch = playbackSpeed;
        instance.aud.Play();
        instance.StartCoroutine(instance.FadeIn(fadeInTime));
    }

    IEnumerator FadeIn(float fadeInTime)
    {
        for (float t = 0f; t < fadeInTime; t += Time.deltaTime)
        {
            aud.volume = t / fadeInTime;
            yield return null;
        }
        aud.volume = 1f;
    }
}
