/*
 * Base class for objects that receive touch callbacks from TouchProxy. Subclasses implement the
 * three handlers and register themselves, and they are deregistered automatically when destroyed.
 * The proxy sets beingTouched and myTouchInput before each callback.
 */
using UnityEngine;

public abstract class TouchRegistree : MonoBehaviour
{
    abstract public void OnTouchBegin();
    abstract public void OnTouchContinue();
    abstract public void OnTouchEnd();

    protected bool beingTouched = false;
    protected Touch myTouchInput;

    public void OnDestroy()
    {
        DeregisterFromTouchNotifs();
    }

    public void RegisterForTouchNotifs()
    {
        TouchProxy.RegisterToTouch(this);
    }

    public void DeregisterFromTouchNotifs()
    {
        TouchProxy.DeregisterFromTouch(this);
        // Clears the touched flag so a deregistered object never reads as held.
        beingTouched = false;
    }

    public void SetTouched(bool b)
    {
        beingTouched = b;
    }

    public void UpdateTouch(Touch myNewTouch)
    {
        myTouchInput = myNewTouch;
    }

}
