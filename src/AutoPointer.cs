/*
 * A UI hand pointer that acts out a tutorial gesture: it either bobs in place over a target rect,
 * swapping up and down sprites every second, or repeatedly drags from one rect to another. Each
 * Start method raises the pointer to last sibling so it draws above other UI and launches one
 * looping coroutine. EndBehavior stops that coroutine and hides the image by turning it clear.
 * Both loops hold still while LevelManager.levelPaused is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AutoPointer : MonoBehaviour
{
    public Sprite upSprite;
    public Sprite downSprite;

    private Image img;

    private RectTransform rt;

    private Coroutine behaviorCR;
    /// <summary>
    /// Set true inside the coroutine, so during a drag's preDelay it already reads true while the
    /// hand is still invisible.
    /// </summary>
    private bool behaviorRunning;

    private void Awake() {
        img = GetComponent<Image>();
        rt = GetComponent<RectTransform>();
    }

    public void StartBehavior_Point(RectTransform pt) {
        rt.SetAsLastSibling();
        behaviorCR = StartCoroutine(BehaviorCR_Point(pt));
    }

    public void StartBehavior_OneWayDrag(RectTransform p1, RectTransform p2, float s = 10f, float preDelay = 0f, bool probeInvisible = false) {
        rt.SetAsLastSibling();
        behaviorCR = StartCoroutine(BehaviorCR_OneWayDrag(p1, p2, s, preDelay, probeInvisible));
    }

    public void EndBehavior() {
        if (behaviorCR != null) {
            StopCoroutine(behaviorCR);
        }
        behaviorRunning = false;
        // Hiding by colour rather than deactivating keeps the GameObject active, which
        // StartCoroutine needs for a later restart.
        img.color = Color.clear;
    }

    IEnumerator BehaviorCR_Point(RectTransform pt) {
        behaviorRunning = true;

        rt.position = pt.position;
        img.color = Color.white;

        while(true) {
            rt.SetAsLastSibling();
            // While paused, the sprite stops alternating, but the pointer keeps moving to last
            // sibling each frame so it stays on top of anything the pause brings up.
            while (LevelManager.levelPaused) {
                rt.SetAsLastSibling();
                yield return null;
            }
            img.sprite = upSprite;
            yield return TimeTools.WaitForSeconds_FramerateIndependent(1);
            img.sprite = downSprite;
            yield return TimeTools.WaitForSeconds_FramerateIndependent(1);
        }
    }

    IEnumerator BehaviorCR_OneWayDrag(RectTransform p1, RectTransform p2, float s = 10, float preDelay = 0f, bool probeInvisible = false) {
        behaviorRunning = true;

        // The hand first shows after preDelay seconds.
        if (preDelay > 0f) {
            yield return TimeTools.WaitForSeconds_FramerateIndependent(preDelay);
        }

        img.sprite = upSprite;
        img.color = Color.white;

        while (true) {
            while (LevelManager.levelPaused) {
                yield return null;
            }
            rt.position = p1.position;
            img.sprite = downSprite;

            // The hand stays in the down sprite until LerpTools finishes moving rt from p1 to p2,
            // then lifts and rests one second before snapping back to p1.
            yield return LerpTools.instance.Lerp_Coroutine_World(rt, p1, p2, s);

            img.sprite = upSprite;

            yield return TimeTools.WaitForSeconds_FramerateIndependent(1);
        }
    }

    public bool BehaviorRunning() {
        return behaviorRunning;
    }
}
