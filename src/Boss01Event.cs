/*
 * Scene event that runs one scripted step of a boss effect when opened, with the step chosen by
 * Type.
 */
using UnityEngine;

public class Boss01Event : SceneEvent {
	public enum EventType {
		Other,
		OpenEye,
		Charge,
		ExplosionAnimation,
		Explosion,
	}

	public BossAct01EffectPlay g_BossEffect;
	public EventType Type;

	public override void InitData( SceneManager SM, SceneEventManager SEM ) {
		base.InitData( SM, SEM );
	}

	/// <summary>
	/// With no effect assigned it returns before base.OpenEvent, so not even the base opening step
	/// runs. Other does nothing beyond the base step.
	/// </summary>
	public override void OpenEvent() {
		if( g_BossEffect == null ) {
			return;
		}
		base.OpenEvent();
		switch( Type ) {
			case EventType.OpenEye:
				g_BossEffect.ScriptOpenEye();
				break;
			case EventType.Charge:
				g_BossEffect.ScriptChargeEffect();
				g_BossEffect.PlaySEExplosionCharge();
				break;
			case EventType.ExplosionAnimation:
				g_BossEffect.GetComponent<NPCManage>().AniCrossFade( "Explosion", 0.05f );
				g_BossEffect.SetScriptExplosion( true );
				break;
			case EventType.Explosion:
				g_BossEffect.ScriptExplosion();
				break;
		}
	}
}
