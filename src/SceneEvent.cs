/*
 * Base component for a scene event that the player opens by walking in. SceneEventManager calls
 * InitData, which stores both managers and clears the open and release flags. Update caches the
 * world delta time from SceneManager, so it relies on InitData having run first. Subclasses
 * override the virtual hooks.
 */
using UnityEngine;

public class SceneEvent : MonoBehaviour
{
    protected SceneManager g_SM;
    protected SceneEventManager g_SEM;

    private BoxCollider g_BC;
    protected bool g_bOpenEvent = false;
    protected bool g_bReleaseEvent = false;
    protected float g_fDeltaTime;


    public bool CheckPlayerEnter = true;

    // Use this for initialization
    void Start()
    {

    }

    public virtual void InitData(SceneManager SM, SceneEventManager SEM)
    {
        g_SM = SM;
        g_SEM = SEM;

        g_bOpenEvent = false;
        g_bReleaseEvent = false;

        // A BoxCollider is only looked up when player entry is checked, and a missing one is only
        // logged.
        if (CheckPlayerEnter)
        {
            g_BC = GetComponent<BoxCollider>();
            if (g_BC == null)
            {
                Debug.LogError(name + " : 找不到BoxCollider");
            }
        }
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        g_fDeltaTime = g_SM.GetWorldDeltaTime();
    }

    public virtual void OpenEvent()
    {
        g_bOpenEvent = true;
    }

    public bool GetIsOpenEvent()
    {
        return g_bOpenEvent;
    }

    public virtual  void ReleaseEvent()
    {
        g_bReleaseEvent = true;
    }

    public bool GetIsReleaseEvent()
    {
        return g_bReleaseEvent;
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (!CheckPlayerEnter)
            return;
        // Once open, later entries are ignored until ResetEvent clears the flag.
        if (g_bOpenEvent)
            return;

        if (other.tag == "Player")
        {
            OpenEvent();
        }
    }

    protected virtual void OnTriggerExit(Collider other)
    {

    }

    public virtual void ResetEvent()
    { 
        g_bOpenEvent = false;
        g_bReleaseEvent = false;
    }
}
