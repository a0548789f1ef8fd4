using System.Collections;
using UnityEngine;

/// <summary>
/// Persistent singleton with routines that move UI elements over time.
/// </summary>
public class LerpTools : MonoBehaviour
{
    public static LerpTools instance;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Moves rt in world space from p1's position to p2's at s world units a second, whatever the
    /// frame rate. Ends when rt reaches p2.
    /// </summary>
    public IEnumerator Lerp_Coroutine_World(RectTransform rt, RectTransform p1, RectTransform p2, float s)
    {
        rt.position = p1.position;
        while ((p2.position - rt.position).magnitude > 0f)
        {
            yield return null;
            rt.position = Vector3.MoveTowards(rt.position, p2.position, s * Time.deltaTime);
        }
    }
}
