using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// Persistent singleton that plays movies by name on its VideoPlayer.
/// </summary>
public class MovieManager : MonoBehaviour
{
    public static MovieManager instance;
    public VideoClip[] movies;
    private VideoPlayer player;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            player = GetComponent<VideoPlayer>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static void PlayMovie(string movieName)
    {
        instance.player.clip = System.Array.Find(instance.movies, m => m.name == movieName);
        instance.player.Play();
    }
}
