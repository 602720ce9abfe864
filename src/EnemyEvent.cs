/*
 * Drives a group of NPC enemies through one scene action picked by Type. InitData prepares the
 * enemies: spawn and aura enemies are removed in advance, and hearing or movement can be turned
 * off. OpenEvent then carries out the action: spawning, switching AI status, moving, playing an
 * animation, removing or killing. For fighting triggers, OnTriggerExit clears the open flag when
 * the player leaves. Subclasses reuse the Enemy array and these steps.
 */
using UnityEngine;

public class EnemyEvent : SceneEvent {
    public NPCManage[] Enemy;

    public EventType Type;

    /// <summary>
    /// Values count up from Other = 0 in declaration order, and Unity serializes inspector enums as
    /// numbers, so reordering changes what saved scenes select.
    /// </summary>
    public enum EventType
    {
        Other = 0,
        AreaCreateEnemy,
        AIStatusfighting,
        MonsterAura,
        NoHear,
        NoMove,
        AIStatusSpacial,
        Position,
        Animation,
        Remove,
        Kill,
    }

    public GameObject CreateEnemyDeploySaene;

    public Transform Position;
    public string AnimationName;

    // Use this for initialization
    void Start()
    {
    }

    public override void InitData(SceneManager SM, SceneEventManager SEM)
    {
        base.InitData(SM, SEM);

        // An empty list logs an error and skips preparation; the base init has already run.
        if(Enemy.Length <= 0)
        {
            Debug.LogError(name + " : EnemyEvent錯誤，沒有設定敵人 ");
            return;
        }

        switch (Type)
        {
            // Spawn enemies get their deploy scene and are removed up front, so OpenEvent can
            // bring them in.
            case EventType.AreaCreateEnemy:
                for (int i = 0; i < Enemy.Length; i++)
                {
                    if (Enemy[i] != null)
                    {
						Enemy [i].SetDeployScene (CreateEnemyDeploySaene);
						Enemy[i].Remove();
                    }
                }
                break;
            case EventType.AIStatusfighting:
                break;
            // Aura enemies start removed until an aura revives them.
            case EventType.MonsterAura:
                for (int i = 0; i < Enemy.Length; i++)
                {
                    if (Enemy[i] != null)
                    {
                        Enemy[i].Remove();
                    }
                }
                break;
            // Hearing or movement is switched off at init; no code in this class turns it back on.
            case EventType.NoHear:
                for (int i = 0; i < Enemy.Length; i++)
                {
                    if (Enemy[i] != null)
                    {
                        Enemy[i].SetHearEnable(false);
                    }
                }
                break;
            case EventType.NoMove:
                for (int i = 0; i < Enemy.Length; i++)
                {
                    if (Enemy[i] != null)
                    {
                        Enemy[i].SetMoveEnable(false);
                    }
                }

                break;
            case EventType.AIStatusSpacial:
                break;
            case EventType.Position:

                break;
            case EventType.Animation:

                break;
            case EventType.Remove:

                break;
            case EventType.Kill:
                break;
            default:
                break;
        }
    }

    public override void OpenEvent()
    {
        base.OpenEvent();
        switch (Type)
        {
            case EventType.AreaCreateEnemy:
                for (int i = 0; i < Enemy.Length; i++)
                {
                    if (Enemy[i] != null)
                    {
                        // Only inactive enemies are activated and created, so enemies already
                        // present are not created twice.
                        if (!Enemy[i].gameObject.activeSelf)
                        {
                            Enemy[i].gameObject.SetActive(true);
                            Enemy[i].Create();
                        }
                    }
                }
                break;
            case EventType.AIStatusfighting:
                for (int i = 0; i < Enemy.Length; i++)
                {
                    if (Enemy[i] != null)
                    {
                        // Inactive enemies keep their AI status.
                        if(Enemy[i].gameObject.activeSelf)
                            Enemy[i].SetAIStatus(AI_NPC.AIStatus.Fighting);
                    }
                }
                break;
            case EventType.AIStatusSpacial:
                for (int i = 0; i < Enemy.Length; i++)
                {
                    if (Enemy[i] != null)
                    {
                        if (Enemy[i].gameObject.activeSelf)
                            Enemy[i].SetAIStatus(AI_NPC.AIStatus.Special);
                    }
                }
                break;
            case EventType.Position:
                if(Position !=  null)
                {
                    // All enemies move to the same point and rotation.
                    for (int i = 0; i < Enemy.Length; i++)
                    {
                        Enemy[i].transform.position = Position.position;
                        Enemy[i].transform.rotation = Position.rotation;
                    }
                }
                break;
            case EventType.Animation:
                // An empty name plays nothing; otherwise each enemy blends into the clip over
                // 0.05.
                if(AnimationName != string.Empty)
                {
                    for (int i = 0; i < Enemy.Length; i++)
                    {
						Enemy[i].AniCrossFade(AnimationName, 0.05f);
                    }
                }
                break;
            case EventType.Remove:
                for (int i = 0; i < Enemy.Length; i++)
                {
                    if (Enemy[i] != null)
                    {
                        Enemy[i].Remove();
                    }
                }
                break;
            case EventType.Kill:
                for (int i = 0; i < Enemy.Length; i++)
                {
                    if (Enemy[i] != null)
                    {
                        // Kill sets the Death status on inactive enemies as well.
                        Enemy[i].SetAIStatus(AI_NPC.AIStatus.Death);
                    }
                }
                break;
            default:
                break;
        }
    }

    public override void ReleaseEvent()
    {
        base.ReleaseEvent();
    }

    protected override void OnTriggerExit(Collider other)
    {
        switch (Type)
        {
            case EventType.AIStatusfighting:
                // Only applies when the event is set to check player entry and the leaving
                // collider is tagged Player; then the open flag is cleared.
                if (!CheckPlayerEnter)
                    return;

                if (other.tag == "Player")
                {
                    g_bOpenEvent = false;
                }
                break;

            default:
                break;
        }
    }
}
