using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// Helpers that lay out and fade UI elements.
/// </summary>
public static class ImageUtils
{
    /// <summary>
    /// Lays rt from a to b in world space: centred between them, as long as the gap, turned along it.
    /// </summary>
    public static void StretchBetweenEnds_World(RectTransform rt, RectTransform a, RectTransform b)
    {
        Vector3 gap = b.position - a.position;
        rt.position = a.position + gap * 0.5f;
        rt.sizeDelta = new Vector2(gap.magnitude, rt.sizeDelta.y);
        rt.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(gap.y, gap.x) * Mathf.Rad2Deg);
    }

    public static IEnumerator FadeTextAlpha(TextMeshProUGUI text, float time, float startAlpha, float endAlpha)
    {
        Color c = text.color;
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            c.a = Mathf.Lerp(startAlpha, endAlpha, t / time);
            text.color = c;
            yield return null;
        }
        c.a = endAlpha;
        text.color = c;
    }
}
