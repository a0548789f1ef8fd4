/*
 * Routes touches and the left mouse button to TouchRegistree components under the current
 * GraphicRaycaster. Each frame, Update sends every touch and a Touch built from the mouse into
 * HandleTouchInput. On Began, the first hit object (or one of its parents) that is registered is
 * recorded, per finger id or in a separate mouse slot, and receives OnTouchBegin. Later moves go
 * to that same registree through OnTouchContinue, and Ended or Canceled calls OnTouchEnd and drops
 * the record. The static calls go through instance, so Awake must have run before they are used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI; //For graphic raycasters
using UnityEngine.EventSystems; //For graphic raycasters

public class TouchProxy : MonoBehaviour
{
    public static TouchProxy instance;
    /// <summary>
    /// Only components in this list can claim a touch, even if a raycast hits other TouchRegistree
    /// objects.
    /// </summary>
    private List<TouchRegistree> touchRegistrees = new List<TouchRegistree>();
    /// <summary>
    /// Finger id to the registree that finger's touch began on. The mouse uses its own slot because
    /// a new Touch() has fingerId 0, which would clash with the first real finger.
    /// </summary>
    private Dictionary<int, TouchRegistree> activeRegistrees = new Dictionary<int, TouchRegistree>();

    private TouchRegistree mouseTouchRegistree = null;

    public GraphicRaycaster currentRaycaster;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            instance.Startup();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Startup()
    {
        Input.multiTouchEnabled = true;
        // Stops touches from also raising mouse button events, which would otherwise send each tap
        // through the mouse handler a second time.
        Input.simulateMouseWithTouches = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(currentRaycaster == null)
        {
            Debug.Log("No graphic raycaster in scene!");
            return;
        }

        // Touches after the null raycaster check, so with no raycaster no input is routed at all,
        // not even end events for held touches. A screen-space overlay canvas has no event camera.
        DebugPanel.LogText("Event camera: " + (currentRaycaster.eventCamera ? currentRaycaster.eventCamera.name : "none"));

        for(int i = 0; i < Input.touches.Length; i++)
        {
            HandleTouchInput(Input.touches[i]);
        }

        #region Mouse Touch Handler!
        {
            // Mouse state becomes a touch phase: the press frame is Began, the release frame is
            // Ended, and held frames are Moved. With no button state, nothing is sent, and
            // Stationary never occurs for the mouse.
            Touch simulatedTouch = new Touch();
            bool isTouching = true;
            if (Input.GetMouseButtonDown(0))
            {
                simulatedTouch.phase = TouchPhase.Began;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                simulatedTouch.phase = TouchPhase.Ended;
            }
            else if (Input.GetMouseButton(0))
            {
                simulatedTouch.phase = TouchPhase.Moved;
            }
            else
            {
                isTouching = false;
            }

            if (isTouching)
            {
                simulatedTouch.position = Input.mousePosition;

                HandleTouchInput(simulatedTouch, true);
            }
        }
        #endregion
    }

    private void HandleTouchInput(Touch t, bool isMouseTouch = false)
    {
        int id = t.fingerId;

        if (t.phase == TouchPhase.Began)
        {
            // A new touch ends the last one of this finger or mouse, even one whose end went unseen.
            if (isMouseTouch)
            {
                mouseTouchRegistree = null;
            }
            else
            {
                activeRegistrees.Remove(id);
            }

            if (currentRaycaster != null)
            {
                TouchRegistree currentReg = null;
                Debug.Log("Sending out raycast - touch began");
                DebugPanel.LogText("Sending out raycase - touch began");
                
                // The event data is built with no EventSystem and only its position set, which is
                // all the raycast reads here.
                PointerEventData ped = new PointerEventData(null);
                ped.position = t.position;

                List<RaycastResult> resultContainer = new List<RaycastResult>();
                currentRaycaster.Raycast(ped, resultContainer);


                // Hits are checked in the order the raycaster returns them; the first one that is
                // registered takes the touch and the loop stops.
                foreach (var result in resultContainer)
                {
                    Debug.Log("Raycast hit something!");
                    DebugPanel.LogText("Raycast hit something!");

                    GameObject hitObj = result.gameObject;
                    currentReg = hitObj.GetComponent<TouchRegistree>();
                    print("User tapped on game object " + hitObj.name);
                    DebugPanel.LogText("User tapped on game object " + hitObj.name);

                    // GetComponentInParent also searches the hit object itself; when nothing is
                    // found, the next hit behind it is tried.
                    if (currentReg == null)
                    {
                        //Attempt to look in parents of the hit object
                        currentReg = hitObj.GetComponentInParent<TouchRegistree>();
                        if (currentReg == null)
                        {
                            continue;
                        }
                    }

                    //The player just touched a touch registree!
                    Debug.Log("Raycast hit a touch registree!");
                    DebugPanel.LogText("Raycast hit a touch registree!");

                    // A TouchRegistree that is not registered, for example before its Start or
                    // after OnDestroy, is skipped so a hit behind it can still claim the touch.
                    if (touchRegistrees.Contains(currentReg))
                    {
                        Debug.Log("Hit registree is active now!");
                        DebugPanel.LogText("Hit registree is active now!");

                        if (isMouseTouch)
                        {
                            mouseTouchRegistree = currentReg;
                        }
                        else
                        {
                            // This finger's last touch was dropped above, so Add finds no entry.
                            activeRegistrees.Add(id, currentReg);
                        }

                        // The touch and the touched flag are stored before OnTouchBegin so the
                        // handler can read current state.
                        currentReg.UpdateTouch(t);
                        currentReg.SetTouched(true);
                        currentReg.OnTouchBegin();
                        break;
                    }
                }
            }
        }
        else if ((t.phase == TouchPhase.Ended) || (t.phase == TouchPhase.Canceled))
        {
            // A mouse release with no registree ends nothing: the finger map is for fingers only.
            if (isMouseTouch && mouseTouchRegistree != null)
            {
                mouseTouchRegistree.SetTouched(false);
                mouseTouchRegistree.OnTouchEnd();
                mouseTouchRegistree = null;
            }
            else if (!isMouseTouch)
            {
                // A finger whose Began hit no registree has no entry, so its end does nothing.
                if (activeRegistrees.ContainsKey(id))
                {
                    activeRegistrees[id].SetTouched(false);
                    activeRegistrees[id].OnTouchEnd();
                    activeRegistrees.Remove(id);
                }
            }
        }
        else
        {
            // Moved and Stationary phases land here; the new touch is stored before
            // OnTouchContinue runs.
            if (isMouseTouch && mouseTouchRegistree != null)
            {
                mouseTouchRegistree.UpdateTouch(t);
                mouseTouchRegistree.OnTouchContinue();
            }
            else if (!isMouseTouch)
            {
                if (activeRegistrees.ContainsKey(id))
                {
                    activeRegistrees[id].UpdateTouch(t);
                    activeRegistrees[id].OnTouchContinue();
                }
            }
        }
    }

    public static void SetCurrentRaycaster(GraphicRaycaster gr)
    {
        // Throws a null reference if no TouchProxy has woken yet, because instance is still null.
        instance.currentRaycaster = gr;
    }

    public static void ClearCurrentRaycaster()
    {
        instance.currentRaycaster = null;
    }

    public static void RegisterToTouch(TouchRegistree tr)
    {
        instance.RegisterToTouch_Internal(tr);
    }
    private void RegisterToTouch_Internal(TouchRegistree tr)
    {
        // A second registration of the same component is ignored, so it stays in the list only
        // once.
        if(!touchRegistrees.Contains(tr))
        {
            touchRegistrees.Add(tr);
        }
    }

    public static void DeregisterFromTouch(TouchRegistree tr)
    {
        instance.DeregisterFromTouch_Internal(tr);
    }
    private void DeregisterFromTouch_Internal(TouchRegistree tr)
    {
        if (touchRegistrees.Contains(tr))
        {
            touchRegistrees.Remove(tr);
        }
    }
}
