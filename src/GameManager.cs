using UnityEngine;

/// <summary>
/// Persistent singleton holding the run's state: whether the title screen has started before, and
/// the checkpoint the level starts from (-1 for none).
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public int startCheckpointIndex = -1;
    private bool titleStartedBefore = false;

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

    /// <summary>
    /// True on the first title startup of a run only; each call counts as a startup.
    /// </summary>
    public static bool IsInitialTitleStartup()
    {
        bool initial = !instance.titleStartedBefore;
        instance.titleStartedBefore = true;
        return initial;
    }

    public static int GetCurrentStartCheckpointIndex()
    {
        return instance.startCheckpointIndex;
    }
}
