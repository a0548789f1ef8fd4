using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the latest logged lines on its Text. Logging does nothing in a scene without a panel.
/// </summary>
public class DebugPanel : MonoBehaviour
{
    private static DebugPanel instance;
    public int maxLines = 6;
    private Text text;
    private List<string> lines = new List<string>();

    void Awake()
    {
        instance = this;
        text = GetComponent<Text>();
    }

    public static void LogText(string s)
    {
        // A line logged again right after itself, as on every frame, is shown once.
        if (!instance || (instance.lines.Count > 0 && instance.lines[instance.lines.Count - 1] == s))
        {
            return;
        }
        instance.lines.Add(s);
        if (instance.lines.Count > instance.maxLines)
        {
            instance.lines.RemoveAt(0);
        }
        instance.text.text = string.Join("\n", instance.lines);
    }
}
