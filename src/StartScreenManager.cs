/*
 * Runs the title screen. On Start it shows a black cover that a coroutine hides after half a
 * second. On the first title startup with playIntro set, it then plays the opening movie;
 * otherwise it opens level select, starts the title music and shows the thank-you message. The
 * thank-you and credits messages close the same way: first every earlier touch or key press must
 * be released, then the next fresh touch or key press closes the message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartScreenManager : MonoBehaviour
{
   public GameObject levelSelectPanel;
   public GameObject demoThankYou;
   public GameObject creditsMessage;
   public GameObject blackScreen;
   public bool playIntro = true;


    /// <summary>
    /// Serializable so the Unity inspector can edit a level name and its button together as one
    /// entry.
    /// </summary>
    [System.Serializable]
    public struct StringButtonPair
    {
        public string levelName;
        public Button button;
    }

    void Start()
    {
        // The cover is turned on before either branch runs, so the first half second is hidden
        // whether the movie plays or level select opens.
        blackScreen.SetActive(true);
        StartCoroutine(WaitThenRemoveBlackScreen());

        if(GameManager.IsInitialTitleStartup() && playIntro)
        {
            MovieManager.PlayMovie("OpeningTitlesMovieData");
        }

        else
        {
            OpenLevelSelect();
            MusicManager.PlayMusic("TitleScreen", true, playbackSpeed: 1.0f, fadeInTime: 0.0f);
            StartCoroutine(ShowThankYouMessage());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OpenLevelSelect()
    {
        levelSelectPanel.SetActive(true);
    }

    public void CloseLevelSelect()
    {
        levelSelectPanel.SetActive(false);
    }

    IEnumerator WaitThenRemoveBlackScreen()
    {
        yield return TimeTools.WaitForSeconds_FramerateIndependent(0.5f);
        blackScreen.SetActive(false);
        yield return null;
    }

    IEnumerator ShowThankYouMessage()
    {
        demoThankYou.SetActive(true);

        // Waits out any touch still held or key pressed this frame, so the press that led here
        // cannot also close the message.
        while(Input.touchCount > 0 || Input.anyKeyDown)
        {
            yield return null;
        }

        // Ends only on a new first touch in its Began phase or on any key down.
        while((Input.touchCount < 1 || Input.touches[0].phase != TouchPhase.Began) && !Input.anyKeyDown)
        {
            yield return null;
        }

        demoThankYou.SetActive(false);
        yield return null;
    }

    public void ShowCredits()
    {
        StartCoroutine(ShowCredits_Coroutine());
    }

    IEnumerator ShowCredits_Coroutine()
    {
        creditsMessage.SetActive(true);

        // Same two-stage wait as the thank-you message, so the tap that opened the credits doesn't
        // dismiss them.
        while (Input.touchCount > 0 || Input.anyKeyDown)
        {
            yield return null;
        }

        while ((Input.touchCount < 1 || Input.touches[0].phase != TouchPhase.Began) && !Input.anyKeyDown)
        {
            yield return null;
        }

        creditsMessage.SetActive(false);
        yield return null;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
