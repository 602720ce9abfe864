using UnityEngine;

/// <summary>
/// Turns this object to face LookAtTarget every frame; with no target set it keeps its last
/// rotation.
/// </summary>
public class ScriptCameraLookAt : MonoBehaviour
{
    public Transform LookAtTarget;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (LookAtTarget != null)
        {
            transform.LookAt(LookAtTarget);
        }
    }
}
