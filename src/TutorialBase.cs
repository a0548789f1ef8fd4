/*
 * Base class for in-level tutorials. RunTutorial starts the subclass coroutine only when the start
 * checkpoint index is -1 and the tutorial has not completed. PromptWireConnect shows an arrow and
 * a pointer animation from a wire end to a hole until that end is connected, and WaitForInput
 * blocks until a fresh tap or key press. The base class never assigns arrowRT, so a subclass must
 * set it before prompting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public abstract class TutorialBase : MonoBehaviour
{
    public Image arrowImg;                  //Arrow image
    protected RectTransform arrowRT;        //RT for arrow img
    public AutoPointer pointer;             //In-level pointer
    public LevelManager levelManager;       //Manager for level
    protected bool completed = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void RunTutorial()
    {
        if(GameManager.GetCurrentStartCheckpointIndex() == -1 && !completed)
        {
            StartCoroutine(RunTutorial_CR());
        }
    }

    protected abstract IEnumerator RunTutorial_CR();

    protected IEnumerator PromptWireConnect(WireEnd wireEnd, ConnectorHole hole)
    {
        RectTransform wireEndRT = wireEnd.GetComponent<RectTransform>();
        RectTransform holeRT = hole.GetComponent<RectTransform>();

        // Checked each frame: while the end is being dragged, the arrow is hidden and the pointer
        // stopped so they don't cover the drag. Otherwise the arrow is shown, and an idle pointer
        // restarts its drag demonstration after a 3 s delay.
        while(wireEnd.curConnectedHole != hole)
        {
            if(wireEnd.GetState() != WireEnd.WireEndState.BEING_DRAGGED)
            {
                arrowImg.color = Color.white;
                ImageUtils.StretchBetweenEnds_World(arrowRT, wireEndRT, holeRT);

                //If the current pointer is not doing anything
                if(!pointer.BehaviorRunning())
                {
                    pointer.StartBehavior_OneWayDrag(wireEndRT, holeRT, preDelay:3f, probeInvisible:false);
                }
            }
            else
            {
                arrowImg.color = Color.clear;
                if(pointer.BehaviorRunning())
                {
                    pointer.EndBehavior();
                }
            }
            yield return null;
        }

        // The pointer is stopped once the end reaches the hole, even if its demonstration was
        // still running.
        pointer.EndBehavior();
        yield return null;
    }

    protected IEnumerator WaitForInput()
    {
        // Skips input already held, then returns on a new first touch in its Began phase or on any
        // key down.
        while (Input.touchCount > 0 || Input.anyKeyDown)
        {
            yield return null;
        }

        while ((Input.touchCount < 1 || Input.touches[0].phase != TouchPhase.Began) && !Input.anyKeyDown)
        {
            yield return null;
        }
    }
}
