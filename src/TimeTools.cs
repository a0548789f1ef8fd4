/*
 * Keeps one TimeTools object for the whole session: the first instance survives scene loads and
 * any later one destroys itself. Its static coroutine waits a given number of seconds by adding up
 * frame deltas, can hold still while the level is paused, and can scale the elapsed time by game
 * speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeTools : MonoBehaviour
{
    public static TimeTools instance;

    void Awake()
    {
        if(!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static IEnumerator WaitForSeconds_FramerateIndependent(float s, bool willPause = false, bool scaleGameSpeed = false)
    {
        float curTime = Time.time;

        float endTime = curTime + s;

        // The loop runs while the summed time is at or below the target. A wait of 0 therefore
        // lasts at least one frame, while a negative wait skips the loop and yields only the final
        // null.
        while (curTime <= endTime)
        {
            // Paused frames add nothing, because this inner loop yields before curTime advances.
            while(willPause && LevelManager.levelPaused)
            {
                yield return null;
            }

            if(scaleGameSpeed)
            {
                curTime += Time.deltaTime * GlobalGameSettings.gameSpeedMultiplier;
            }
            else
            {
                curTime += Time.deltaTime;
            }
            yield return null;
        }

        yield return null;
    }
}
