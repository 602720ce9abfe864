/*
 * When opened, applies each listed action in order to the player manager cached in InitData:
 * LookAtTarget sets a scripted look target and CancelLookAtTarget clears it.
 */
using UnityEngine;

public class PlayerEvent : SceneEvent {
    public enum EventType
    {
        Other = 0,
        LookAtTarget,
        CancelLookAtTarget,
    }

    public EventType[] Type;

    WizardGirlManage g_WGM;

    public Transform LookAtTarget;

    public override void InitData(SceneManager SM, SceneEventManager SEM)
    {
        base.InitData(SM, SEM);

        g_WGM = SM.GetPlayerManage();
    }

    public override void OpenEvent()
    {
        base.OpenEvent();

        for (int i = 0; i < Type.Length; i++)
        {
            switch (Type[i])
            {
                case EventType.LookAtTarget:
                    // With no target assigned, this action does nothing and any earlier target
                    // stays.
                    if (LookAtTarget != null)
                    {
                        g_WGM.SetScriptLookAtTarget(LookAtTarget);
                    }
                    break;
                case EventType.CancelLookAtTarget:
                    g_WGM.SetScriptLookAtTarget(null);
                    break;
                default:
                    break;
            }
        }
    }
}
