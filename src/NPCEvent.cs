/*
 * Applies a list of actions to one NPC when opened: showing or hiding it, body or face animation,
 * a look-at target, the player or none, and moving it to the player or a set point. InitData
 * prepares only Create actions, by hiding the NPC in advance. OpenEvent runs the actions in Type
 * array order, so a later action can override an earlier one.
 */
using UnityEngine;

public class NPCEvent : SceneEvent
{
    public NPC g_NPC;

    public Transform LookAtTarget;

    public Transform Postiont;

    public enum EventType
    {
        Other = 0,
        Create,
        Animation,
        FaceAnimation,
        LookAtTarget,
        LookAtPlayer,
        LookAtCancel,
        PlayerPosition,
        Position,
        Close,
    }

    public EventType[] Type;

    public string AnimationName = string.Empty;

    public override void InitData(SceneManager SM, SceneEventManager SEM)
    {
        base.InitData(SM, SEM);

        // With no NPC set, nothing is prepared.
        if (g_NPC == null)
            return;

        for (int i = 0; i < Type.Length; i++)
        {
            switch (Type[i])
            {
                case EventType.Create:
                    // Hidden here so that the Create action in OpenEvent reveals it.
                    g_NPC.SetEnable(false);
                    break;
                case EventType.Animation:
                    break;
                case EventType.FaceAnimation:
                    break;
                case EventType.LookAtTarget:
                    break;
                case EventType.LookAtPlayer:
                    break;
                case EventType.LookAtCancel:
                    break;
                case EventType.PlayerPosition:
                    break;
                case EventType.Position:
                    break;
                case EventType.Close:
                    break;
                default:
                    break;
            }
        }
    }

    public override void OpenEvent()
    {
        if (g_bReleaseEvent)
            return;

        base.OpenEvent();

        for (int i = 0; i < Type.Length; i++)
        {
            switch (Type[i])
            {
                case EventType.Create:
                    g_NPC.SetEnable(true);
                    break;
                case EventType.Animation:
                    if (AnimationName != string.Empty)
                    {
                        // With a Postiont set, the clip starts without blending; without one, it
                        // blends over 0.05. The same AnimationName also serves FaceAnimation.
                        if (Postiont == null)
                        {
                            g_NPC.CrossFade(AnimationName, 0.05f);
                        }
                        else
                        {
                            g_NPC.CrossFade(AnimationName, 0.0f);
                        }

                    }
                    break;
                case EventType.FaceAnimation:
                    if (AnimationName != string.Empty)
                    {
                        g_NPC.FaceCrossFade(AnimationName, 0.05f);
                    }
                    break;
                case EventType.LookAtTarget:
                    g_NPC.SetLookAtTarget(LookAtTarget);
                    break;
                case EventType.LookAtPlayer:
                    // The player is found by tag on each call and its AimLookHereRotation child
                    // becomes the target; with no player found, the current target stays.
                    GameObject Player = GameObject.FindGameObjectWithTag("Player");

                    if (Player != null)
                    {
                        g_NPC.SetLookAtTarget(Player.transform.FindChild("AimLookHereRotation"));
                    }
                    break;
                case EventType.LookAtCancel:
                    g_NPC.SetLookAtTarget(null);
                    break;
                case EventType.PlayerPosition:
                    GameObject Player2 = GameObject.FindGameObjectWithTag("Player");

                    if (Player2 != null)
                    {
                        // The NPC copies both the player's position and its rotation.
                        g_NPC.transform.position = GameObject.FindGameObjectWithTag("Player").transform.position;
                        g_NPC.transform.rotation = GameObject.FindGameObjectWithTag("Player").transform.rotation;
                    }
                    break;
                case EventType.Position:
                    if (Postiont != null)
                    {
                        g_NPC.transform.position = Postiont.position;
                        g_NPC.transform.rotation = Postiont.rotation;
                    }
                    break;
                case EventType.Close:
                    if (g_NPC != null)
                    {
                        g_NPC.SetEnable(false);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
