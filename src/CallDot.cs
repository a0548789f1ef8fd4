using UnityEngine;

/// <summary>
/// A call on its way to its recipient. Its distortion particles are its child objects; a removed
/// particle is hidden.
/// </summary>
public class CallDot : MonoBehaviour
{
    public bool DistortionIsGone()
    {
        foreach (Transform particle in transform)
        {
            if (particle.gameObject.activeSelf)
            {
                return false;
            }
        }
        return true;
    }

    public void DecreaseDistortion()
    {
        foreach (Transform particle in transform)
        {
            if (particle.gameObject.activeSelf)
            {
                particle.gameObject.SetActive(false);
                return;
            }
        }
    }
}
