// Stand-in for the Unity engine's UI, event system and TextMesh Pro: not their code, written from
// what the game's scripts call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>
    /// Empty here: Unity's Button has an onClick event and handles pointer clicks, and this one has
    /// neither.
    /// </summary>
    public class Button : Behaviour { }

    public class GraphicRaycaster : Behaviour
    {
        public Camera eventCamera;

        // The active, enabled raycast targets below this object whose rect holds the point, the
        // one drawn last first.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            // eventCamera is never read and only rects are tested; Unity's raycaster uses the
            // camera to place the point and sorts hits by depth.
            resultAppendList.AddRange(transform.Walk().Reverse()
                .Where(t => t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.OfType<Graphic>())
                .Where(g => g.enabled && g.raycastTarget && g.rectTransform.rect.Contains(eventData.position))
                .Select(g => new RaycastResult { gameObject = g.gameObject }));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem { }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }
}

namespace TMPro
{
    public enum TextAlignmentOptions { Center }

    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize;
        public TextAlignmentOptions alignment;
    }
}
