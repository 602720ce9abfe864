/*
 * When opened, and not released, releases each event in CloseMultipleEvent in array order.
 */
using UnityEngine;

public class MultipleEventClose : SceneEvent
{
    public SceneEvent[] CloseMultipleEvent;
    // Use this for initialization
    void Start()
    {
    }

    public override void OpenEvent()
    {
        if (g_bReleaseEvent)
            return;

        base.OpenEvent();

        for (int i = 0; i < CloseMultipleEvent.Length; i++)
        {
            CloseMultipleEvent[i].ReleaseEvent();
        }
    }
}
