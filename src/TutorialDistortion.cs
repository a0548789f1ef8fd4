/*
 * Teaches distortion with a script. After a 1 s wait it pauses the level and shows three messages,
 * each advanced by a tap, then unpauses. It then soft-pauses and prompts the player to connect
 * four wire ends, in order, until all four are in place. Next it explains transistors while the
 * pointer points at the transistor light, and finally lifts the soft pause, re-enables the pause
 * button and marks itself completed so RunTutorial won't start it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TutorialDistortion : TutorialBase
{
    public Wire firstWire;
    public Wire secondWire;
    public ConnectorHole initialHole;
    public ConnectorHole recipHole;
    public ConnectorHole firstTransistorHole;
    public ConnectorHole secondTransistorHole;
    public RectTransform transistorLight;
    public Image fingerImg;
    public Image touchShield;
    RectTransform fingerImgRT;

    public GameObject textBox;


    // Start is called before the first frame update
    void Start()
    {
        // The base prompts need arrowRT, so it is set here before any tutorial can run.
        arrowRT = arrowImg.rectTransform;
        fingerImgRT = fingerImg.rectTransform;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    protected override IEnumerator RunTutorial_CR()
    {
        //Pause level.
        yield return TimeTools.WaitForSeconds_FramerateIndependent(1.0f, willPause: true);

        #region General Level Setup
        levelManager.SetPaused(true, false, true);       //Paused BEFORE pausebutton disable so all levels immediately return
        levelManager.SetPauseButtonEnabled(false);
        textBox.SetActive(true);
        // The same text component is reused for every later message, including after the box is
        // hidden and shown again.
        TextMeshProUGUI tmp = textBox.GetComponentInChildren<TextMeshProUGUI>();
        tmp.text = "This Call Dot has a distortion particle orbiting it.";

        //Wait for input
        yield return WaitForInput();
        tmp.text = "If a distorted Call Dot reaches its recipient, the call will fail!";

        yield return WaitForInput();
        tmp.text = "You must pass the Call Dot through a Transistor to remove the distortion particle.";

        //Remove pausing
        yield return WaitForInput();
        
        levelManager.SetPaused(false, false, false);
        textBox.SetActive(false);
        #endregion


        #region Initial Wire Pointers
        LevelManager.SetSoftPaused(true);
        // Each pass prompts only the ends that are not yet in place, in a fixed order. An end that
        // comes loose after its prompt is prompted again on the next pass, until all four checks
        // pass.
        while (! RequirementsComplete())
        {
            if(firstWire.end1.curConnectedHole != initialHole)
            {
                // Returns only once this end sits in its hole.
                yield return PromptWireConnect(firstWire.end1, initialHole);
                yield return null;
            }

            if (firstWire.end2.curConnectedHole != firstTransistorHole)
            {
                yield return PromptWireConnect(firstWire.end2, firstTransistorHole);
                yield return null;
            }

            if (secondWire.end1.curConnectedHole != secondTransistorHole)
            {
                yield return PromptWireConnect(secondWire.end1, secondTransistorHole);
                yield return null;
            }

            if (secondWire.end2.curConnectedHole != recipHole)
            {
                yield return PromptWireConnect(secondWire.end2, recipHole);
                yield return null;
            }
            yield return null;
        }
        #endregion

        #region Transistors and Distortion
        textBox.SetActive(true);
        tmp.text = "Transistors will lose battery charge when used.  Transistors have between one and three charges.";

        //Wait for input
        pointer.StartBehavior_Point(transistorLight);
        yield return WaitForInput();
        pointer.EndBehavior();
        tmp.text = "Once a Transistor is fully depleted, it will go inactive for a time until it recharges automatically.";

        //Wait for input
        yield return WaitForInput();
        tmp.text = "Some calls have more than one distortion particle.  Each pass through a transistor removes one particle.";

        yield return WaitForInput();
        textBox.SetActive(false);
        #endregion

        #region End Tutorial, Reset Level State from LTutorial Changes

        //Input not even nec, just close textbox.
        //Unpause
        LevelManager.SetSoftPaused(false);
        // Re-enables the pause button, which has been disabled since the start of the tutorial.
        levelManager.SetPauseButtonEnabled(true);
        pointer.EndBehavior();
        // Makes any later RunTutorial call do nothing.
        completed = true;
        #endregion

        yield return null;
    }

    /// <summary>
    /// Uses the same four checks as the prompt loop and returns true only when every wire end sits
    /// in its target hole.
    /// </summary>
    private bool RequirementsComplete()
    {
        if(firstWire.end1.curConnectedHole != initialHole)
        {
            return false;
        }

        if(firstWire.end2.curConnectedHole != firstTransistorHole)
        {
            return false;
        }

        if(secondWire.end1.curConnectedHole != secondTransistorHole)
        {
            return false;
        }

        if(secondWire.end2.curConnectedHole != recipHole)
        {
            return false;
        }

        return true;
    }
}
