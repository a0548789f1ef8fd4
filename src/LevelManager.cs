using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the object tagged "LevelManager". Holds the level's pause state, pauses the registered
/// AnimPausers with it, and starts the level's tutorial.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static bool levelPaused;
    public static bool levelSoftPaused;
    public GameObject pauseButton;
    public TutorialBase tutorial;
    private List<AnimPauser> animsToPause = new List<AnimPauser>();

    // Start is called before the first frame update
    void Start()
    {
        tutorial.RunTutorial();
    }

    /// <summary>
    /// showPauseMenu and instant are for a pause menu, which this level has none of.
    /// </summary>
    public void SetPaused(bool paused, bool showPauseMenu, bool instant)
    {
        levelPaused = paused;
        foreach (AnimPauser ap in animsToPause)
        {
            ap.SetPaused(paused);
        }
    }

    /// <summary>
    /// The pause button's tap.
    /// </summary>
    public void TogglePaused()
    {
        SetPaused(!levelPaused, true, false);
    }

    public static void SetSoftPaused(bool b)
    {
        levelSoftPaused = b;
    }

    public void SetPauseButtonEnabled(bool b)
    {
        pauseButton.SetActive(b);
    }

    public void RegisterAnimToPause(AnimPauser ap)
    {
        animsToPause.Add(ap);
    }

    public void DeregisterAnimToPause(AnimPauser ap)
    {
        animsToPause.Remove(ap);
    }
}
