using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One end of a wire. A touch unplugs it and drags it with the finger; on release it plugs into the
/// ConnectorHole under it, or stays where it was dropped, unplugged.
/// </summary>
public class WireEnd : TouchRegistree
{
    public enum WireEndState { IDLE, BEING_DRAGGED }

    public ConnectorHole curConnectedHole;
    private WireEndState state = WireEndState.IDLE;

    // Start is called before the first frame update
    void Start()
    {
        RegisterForTouchNotifs();
    }

    public WireEndState GetState()
    {
        return state;
    }

    public override void OnTouchBegin()
    {
        curConnectedHole = null;
        state = WireEndState.BEING_DRAGGED;
        transform.position = myTouchInput.position;
    }

    public override void OnTouchContinue()
    {
        transform.position = myTouchInput.position;
    }

    public override void OnTouchEnd()
    {
        state = WireEndState.IDLE;

        PointerEventData ped = new PointerEventData(null);
        ped.position = myTouchInput.position;
        List<RaycastResult> hits = new List<RaycastResult>();
        TouchProxy.instance.currentRaycaster.Raycast(ped, hits);

        foreach (var hit in hits)
        {
            ConnectorHole hole = hit.gameObject.GetComponent<ConnectorHole>();
            if (hole != null)
            {
                curConnectedHole = hole;
                transform.position = hole.transform.position;
                break;
            }
        }
    }
}
