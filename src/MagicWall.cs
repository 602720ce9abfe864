/*
 * Shows a barrier effect when opened and stops it when released. InitData builds a one-slot effect
 * pool under the scene's EnemyEffect child only if a prefab is set, Update advances that pool, and
 * ReleaseEvent stops it with StopAll(3.0f).
 */
using UnityEngine;

public class MagicWall : SceneEvent
{
    public GameObject EffectMagicWall;

    private EffectPool g_Effect;

    private bool g_bClose;

    public override void InitData(SceneManager SM, SceneEventManager SEM)
    {
        base.InitData(SM, SEM);

        if (EffectMagicWall != null)
        {
            g_Effect = new EffectPool();
            g_Effect.Initail(EffectMagicWall, g_SM.transform.FindChild("EnemyEffect"), 1, -1, 1.0f);
            g_SM.AddEffect(g_Effect);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (g_fDeltaTime <= 0.0f)
            return;

        if (g_Effect != null)
        {
            g_Effect.Update();
        }

        if (!g_bReleaseEvent)
            return;

        if (g_bClose)
            return;
    }

    public override void ReleaseEvent()
    {
        base.ReleaseEvent();

        // Releasing before opening logs an error; the base release has already run by then.
        if (!g_bOpenEvent)
        {
            Debug.LogError(name + "結界尚未建立");
            return;
        }

        g_Effect.StopAll(3.0f);
        g_bClose = true;
    }

    public override void OpenEvent()
    {
        // Opens once, and not at all after a release.
        if (g_bReleaseEvent)
            return;

        if (g_bOpenEvent)
            return;

        base.OpenEvent();

        g_Effect.NewUse(transform.position, transform.rotation);
    }
}
