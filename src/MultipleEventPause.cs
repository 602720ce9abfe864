/*
 * When opened, and not released, releases and then resets each listed event. Base OpenEvent is not
 * called, so this event's own open flag is not set.
 */
using UnityEngine;

public class MultipleEventPause : SceneEvent
{
    public SceneEvent[] PauseMultipleEvent;

    public override void OpenEvent()
    {
        if (g_bReleaseEvent)
            return;

        for (int i = 0; i < PauseMultipleEvent.Length; i++)
        {
            PauseMultipleEvent[i].ReleaseEvent();
            PauseMultipleEvent[i].ResetEvent();
        }
    }
}
