using UnityEngine;

/// <summary>
/// A hole on the board that a wire end plugs into. A dropped WireEnd finds it under the finger.
/// </summary>
public class ConnectorHole : MonoBehaviour
{
}
