/*
 * Opens a list of events, each after its own delay, once this event is open. InitData requires one
 * delay per event and zeroes a timer for each. Update counts each timer up while its event is not
 * yet open and opens the event when the timer reaches its delay. ResetEvent zeroes the timers.
 */
using UnityEngine;

public class MultipleEventOpen : SceneEvent
{
    public SceneEvent[] OpenMultipleEvent;
    public float[] DeltaTime;
    private float[] g_fTime;

    // Use this for initialization
    void Start()
    {
    }

    public override void InitData(SceneManager SM, SceneEventManager SEM)
    {
        base.InitData(SM, SEM);

        // On a count mismatch, g_fTime is left unallocated.
        if (OpenMultipleEvent.Length != DeltaTime.Length)
        {
            Debug.LogError(name + " : 事件與延遲數量不一致");
            return;
        }

        g_fTime = new float[DeltaTime.Length];

        for (int i = 0; i < DeltaTime.Length; i++)
        {
            g_fTime[i] = 0.0f;
        }
    }

    /// <summary>
    /// Also restarts every delay, so a paused and reset event waits again when it reopens.
    /// </summary>
    public override void ResetEvent()
    {
        base.ResetEvent();

        for (int i = 0; i < DeltaTime.Length; i++)
        {
            g_fTime[i] = 0.0f;
        }
    }

    protected override void Update()
    {
        if (g_bReleaseEvent)
            return;

        base.Update();

        if (g_fDeltaTime <= 0.0f)
            return;

        if(g_bOpenEvent)
        {
            for (int i = 0; i < DeltaTime.Length; i++)
            {
                if (!OpenMultipleEvent[i].GetIsOpenEvent())
                {
                    // Checked before adding time; for example, delay 0 opens on the first update,
                    // and delay 1 with 0.5 steps opens on the third (0, 0.5, 1.0).
                    if (g_fTime[i] >= DeltaTime[i])
                    {
                        OpenMultipleEvent[i].OpenEvent();
                    }

                    g_fTime[i] += g_fDeltaTime;
                }
            }
        }
    }
}
