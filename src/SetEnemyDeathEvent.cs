/*
 * After base setup, gives every entry of the inherited Enemy array the same open and release event
 * lists for death.
 */
using UnityEngine;

public class SetEnemyDeathEvent : EnemyEvent 
{
    public SceneEvent[] DeathOpenEvent;
    public SceneEvent[] DeathReleaseEvent;

    public override void InitData(SceneManager SM, SceneEventManager SEM)
    {
        base.InitData(SM, SEM);

        for (int i = 0; i < Enemy.Length; ++i)
        {
            Enemy[i].SetDeathOpenEvent(DeathOpenEvent);
            Enemy[i].SetDeathReleaseEvent(DeathReleaseEvent);
        }
    }
}
