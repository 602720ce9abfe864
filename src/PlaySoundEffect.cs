/*
 * Plays a random clip from its sound effect when opened and, if ReplayLoop is on, repeats every
 * ReplayTime seconds until released, which stops it. InitData initializes the sound and registers
 * it with the scene manager.
 */
using UnityEngine;

public class PlaySoundEffect : SceneEvent
{
    public SoundEffect SE;

    public bool ReplayLoop;
    public float ReplayTime;
    private float g_fReplayTimeVal;

    public override void InitData(SceneManager SM, SceneEventManager SEM)
    {
        base.InitData(SM, SEM);

        if (SE != null)
        {
            SE.InidData();
            g_SM.AddSound(SE);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (!g_bOpenEvent || g_bReleaseEvent)
            return;

        // For example, with ReplayTime 2: play on open, the timer is set to 2 and counts down,
        // then the clip replays and the timer goes back to 2.
        if (!ReplayLoop || ReplayTime <= 0.0f)
            return;

        if (g_fReplayTimeVal > 0.0f)
        {
            g_fReplayTimeVal -= g_fDeltaTime;
        }
        else
        {
            SE.PlayRandom(1.0f, 1.0f);
            g_fReplayTimeVal = ReplayTime;
        }
    }

    public override void OpenEvent()
    {
        base.OpenEvent();

        if (SE != null)
        {
            SE.PlayRandom(1.0f, 1.0f);
        }

        g_fReplayTimeVal = ReplayTime;
    }

	public override void ReleaseEvent()
	{
		base.ReleaseEvent ();

		if (SE != null)
		{
			SE.Stop();
		}
	}
}
