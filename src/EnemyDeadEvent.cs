/*
 * Fires once all of its enemies are inactive, then opens each DeathOpenEvent and releases each
 * DeathReleaseEvent. InitData hands this event to every listed enemy, so each enemy keeps a
 * reference back to it.
 */
using UnityEngine;

public class EnemyDeadEvent : EnemyEvent {
    public SceneEvent[] DeathOpenEvent;

    public SceneEvent[] DeathReleaseEvent;

    public override void InitData(SceneManager SM, SceneEventManager SEM)
    {
        base.InitData(SM, SEM);

        for (int i = 0; i < Enemy.Length; i++)
        {
            // Each enemy gets its own one-element array holding this event.
            EnemyDeadEvent[] EDE = new EnemyDeadEvent[1];
            EDE[0] = this;

            Enemy[i].SetDeathOpenEvent(EDE);
        }
        
    }

    public override void OpenEvent()
    {
        if (g_SM.GetPlayerManage().GetIsDead())
            return;

        // Fires at most once: not while the player is dead, not after opening or release, and not
        // with an empty enemy list.
        if (g_bReleaseEvent || g_bOpenEvent)
            return;

        if (Enemy.Length <= 0)
            return;

        bool AllDeath = true;

        for (int i = 0; i < Enemy.Length; i++)
        {
            // Any enemy whose object is still active counts as alive.
            if (Enemy[i].gameObject.activeSelf)
            {
                AllDeath = false;
                break;
            }
        }

        if (AllDeath)
        {
            // Set before dispatching, so repeated calls return early.
            g_bOpenEvent = true;

            for (int i = 0; i < DeathOpenEvent.Length; i++)
            {
                // Targets that are already open or whose objects are inactive are skipped.
                if (!DeathOpenEvent[i].GetIsOpenEvent())
                {
                    if (DeathOpenEvent[i].gameObject.activeSelf)
                        DeathOpenEvent[i].OpenEvent();
                }
            }

            for (int i = 0; i < DeathReleaseEvent.Length; i++)
            {
                if (!DeathReleaseEvent[i].GetIsReleaseEvent())
                {
                    if (DeathReleaseEvent[i].gameObject.activeSelf)
                        DeathReleaseEvent[i].ReleaseEvent();
                }
            }
        }
    }
}
