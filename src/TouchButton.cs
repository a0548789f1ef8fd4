using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires onTapEvent when a touch that began on this element ends, wherever the finger is by then.
/// </summary>
public class TouchButton : TouchRegistree
{
    public UnityEvent onTapEvent;

    // Start is called before the first frame update
    void Start()
    {
        RegisterForTouchNotifs();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void OnTouchBegin()
    {
    }

    public override void OnTouchContinue()
    {
    }

    public override void OnTouchEnd()
    {
        onTapEvent.Invoke();
        Debug.Log("onTapevent.invoke()");
    }

}
