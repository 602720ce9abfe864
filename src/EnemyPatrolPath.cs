/*
 * Gives each listed enemy this event as its patrol path, pairing each point with a time. The point
 * and time counts must match and be at least two; otherwise a message is logged and no enemy gets
 * the path.
 */
using UnityEngine;

public class EnemyPatrolPath : EnemyEvent
{
    public Transform[] PathPoint;
    public float[] MoveTime;

    public override void InitData(SceneManager SM, SceneEventManager SEM)
    {
        base.InitData(SM, SEM);

        if(PathPoint.Length != MoveTime.Length)
        {
            Debug.Log(name + " : " + name + "路徑數與等待時間數不相符");
            return;
        }

        if (PathPoint.Length < 2 || MoveTime.Length < 2)
        {
            Debug.Log(name + " : " + name + "路徑數量過少");
            return;
        }

        for (int i = 0; i < Enemy.Length; i++)
        {
            if (Enemy[i] != null)
            {
                Enemy[i].SetPatrolPath(this);
            }
        }
    }
}
