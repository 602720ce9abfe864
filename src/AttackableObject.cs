/*
 * Scene object that reacts to hits. InitData must run before the first Update, because Update
 * reads the world delta time through g_SM and LateUpdate advances the shake that InitData creates.
 * HitPhysical and HitMagic shake the object and then, depending on Type, grant MP souls or
 * subtract the attack strength from HP.
 */
using UnityEngine;

public class AttackableObject : MonoBehaviour {
	public enum ObjectType {
		Null,
		ReplyMana,
		SwitchDevice,
		DamageObject,
		TreasureBox,
	}
	public ObjectType Type;
	public float HP;

	protected SceneManager g_SM;
	protected Shake g_Shake;
	protected float g_fDeltaTime;
	protected SoundEffect g_SE;

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Clones this object's SoundEffect onto a new child at the local origin, registers it with the
	/// SceneManager, and starts it at once when it loops. With no SoundEffect, only a log line is
	/// written.
	/// </summary>
	public virtual void InitData( SceneManager SM ) {
		g_SM = SM;
		g_Shake = new Shake();

		SoundEffect _SoundEffect = GetComponent<SoundEffect>();
		if( _SoundEffect != null ) {
			GameObject _GameObject = new GameObject();
			_GameObject.name = "SoundEffect";
			_GameObject.tag = "SoundEffect";
			_GameObject.transform.parent = transform;
			_GameObject.transform.localPosition = new Vector3( 0, 0, 0 );
			g_SE = _GameObject.AddComponent<SoundEffect>();
			g_SE.Copy( _SoundEffect );
			g_SE.InidData();
			g_SM.AddSound( g_SE );
			if( g_SE.Loop ) {
				g_SE.Play( 0, 1.0f, 1.0f );
			}
		} else {
			Debug.Log( "找不到音效 : " + name );
		}

		// Only ReplyMana and SwitchDevice start the shake and set up a ReplyManaAdrift: ReplyMana
		// on this object, SwitchDevice on its child named Original.
		switch( Type ) {
			case ObjectType.ReplyMana:
				g_Shake.Start( transform, false );
				GetComponent<ReplyManaAdrift>().InitData( g_SM );
				break;
			case ObjectType.SwitchDevice:
				g_Shake.Start( transform, false );
				transform.FindChild( "Original" ).GetComponent<ReplyManaAdrift>().InitData( g_SM );
				break;
		}
	}

	// Update is called once per frame
	protected virtual void Update () {
		g_fDeltaTime = g_SM.GetWorldDeltaTime();
	}

	protected virtual void LateUpdate () {
		g_Shake.Update();
	}

	public virtual void HitPhysical( AttackData AD ) {
		g_Shake.SetRandomShake( 0.2f, 6.0f, 0.6f, 0.0f, false );
		switch( Type ) {
			case ObjectType.ReplyMana:
				if( g_SM.GetPlayerManage().GetIsChangeing() ) {
					// The cast binds before the multiply, so strength 7.6 gives (int)7.6 = 7 and
					// then 14 MP. While GetIsChangeing is true the MP goes straight to the player;
					// otherwise it is spawned as a soul one unit above this object.
					g_SM.GetPlayerManage().SetReceiveSoul( SoulSystem.SoulType.MP, (int)AD.g_fStrength * 2 );
				} else {
					g_SM.CreateSoul( SoulSystem.SoulType.MP, this.transform.position + new Vector3( 0, 1, 0 ), (int)AD.g_fStrength * 2 );
				}
				break;
			case ObjectType.DamageObject:
				// HP is only lowered here and is never clamped, so it can go below zero.
				HP -= AD.g_fStrength;
				break;
			case ObjectType.SwitchDevice:
				g_SM.SetHitNumber( (int)AD.g_fStrength, this.transform.position + new Vector3( 0, 1, 0 ), PlayerEffectPlay.Magic.Null );
				HP -= AD.g_fStrength;
				break;
			case ObjectType.TreasureBox:
				HP -= AD.g_fStrength;
				break;
		}
	}

	/// <summary>
	/// Magic lowers HP only on DamageObject and TreasureBox; ReplyMana and SwitchDevice only shake.
	/// </summary>
	public virtual void HitMagic( AttackData AD ) {
		g_Shake.SetRandomShake( 0.2f, 6.0f, 0.6f, 0.0f, false );
		switch( Type ) {
			case ObjectType.DamageObject:
				HP -= AD.g_fStrength;
				break;
			case ObjectType.TreasureBox:
				HP -= AD.g_fStrength;
				break;
		}
	}

	public virtual void SetTimeScale( float fTimeScale ) {
	}
}
