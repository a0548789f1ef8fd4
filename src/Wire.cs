using UnityEngine;

/// <summary>
/// A wire with a draggable end on each side.
/// </summary>
public class Wire : MonoBehaviour
{
    public WireEnd end1;
    public WireEnd end2;
}
