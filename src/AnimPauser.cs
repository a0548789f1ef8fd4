using UnityEngine;

/// <summary>
/// Disables this object's Animator while play is paused. Registration and deregistration with the
/// level manager track this component's lifetime.
/// </summary>
public class AnimPauser : MonoBehaviour
{
    private Animator anim;
    private LevelManager levelManager;

    private void Awake() {
        anim = GetComponent<Animator>();
    }

    // Start is called before the first frame update
    void Start()
    {
        RegisterForPause();
    }

    public void RegisterForPause() {
        // Temporarily reenable gameObject if it's inactive to avoid errors getting
        // level manager gameObject
        bool wasActive = gameObject.activeSelf;
        gameObject.SetActive(true);
        levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
        // Restore the original active state, so registering never changes visibility.
        gameObject.SetActive(wasActive);
        levelManager.RegisterAnimToPause(this);
    }

    private void OnDestroy() {
        levelManager.DeregisterAnimToPause(this);
    }

    /// <summary>
    /// A disabled Animator does not advance, so animation stops while play is paused.
    /// </summary>
    public void SetPaused(bool b) {
        anim.enabled = !b;
    }
}
