/*
 * Runs a ghost enemy on top of AI_NPC as a timer-driven state machine. Start caches the renderers,
 * particle systems, material colours, bone shakers and colliders that every later method uses, so
 * it must run first. Each XxxStart method sets g_Status, navigation flags and a g_fWaitTime
 * budget, and the matching override counts that budget down by g_fDeltaTime and picks the next
 * state. Fighting adds a second layer: g_Fighting selects an attack handler, and each handler is
 * driven by its own move and rotate timers. Hit, ReceiveSound and SetAiStatus push the ghost into
 * new states from outside.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI_GhostA : AI_NPC
{
	/// <summary>
	/// Effect component on the same object; Start initialises it, and it later receives time scale,
	/// stop-attack and birth-effect calls.
	/// </summary>
	private GhostAEffectPlay g_Effect;

	/// <summary>
	/// Both renderers are always switched together on death, Remove, Create and Resurrection.
	/// </summary>
	private	SkinnedMeshRenderer	g_MeshRender01;
	private	SkinnedMeshRenderer	g_MeshRender02;
	private	ParticleSystem	g_BodyEffect;
	private	ParticleSystem	g_DeathEffect;

	/// <summary>
	/// Distance threshold reused throughout: 3 for melee range and arrival checks, 6 (×2) in FWatch
	/// to decide on a run or a chase, and 1.5 (×0.5) in FAttackRotate.
	/// </summary>
	private float		g_fAttackRadius	= 3;
	private float		g_fAniMoveSpeed;
	private float		g_fAniAngle;
	private Vector3		g_v3PreForward;
	
	// Material> 
	private Material	g_Mat;
	/// <summary>
	/// Eye colour is eased every frame toward red-pink while g_bFeelPlayer is set, and toward white
	/// otherwise.
	/// </summary>
	private Color		g_EyeColor;
	/// <summary>
	/// Body colour fades toward white during Death and is reset to black on Resurrection.
	/// </summary>
	private Color		g_BodyColor;
	/// <summary>
	/// Captured once in Start; Hit flashes _DefaultColor to white and Update eases it back to this
	/// value.
	/// </summary>
	private Color		g_DefaultColor;

	/// <summary>
	/// Hit picks one of these shakers by the name of the collider it struck, and LateUpdate
	/// advances all three.
	/// </summary>
	private Shake		g_ShakeHead;
	private Shake		g_ShakeSpine;
	private Shake		g_ShakeFoot;

	// 碰撞>
	private CharacterController g_CC;
	// 身體>
	private CapsuleCollider g_CC02;
	// 頭>
	private CapsuleCollider g_CC03;
		
	/// <summary>
	/// Sub-states of AIStatus.Fighting, stored in g_Fighting and dispatched by Fighting().
	/// </summary>
	enum AIFighting
	{
		// 監視
		Watch,
		WatchLeft,
		WatchRight,
		// 壓
		AttackRress,
		// 一般攻擊
		AttackSlap,
		// 衝擊
		AttackSplash,
		// 左後攻擊
		AttackLeftBack,
		// 右後攻擊
		AttackRightBack,
		// 衝刺準備
		AttackRunReady,
		// 衝刺
		AttackRun,
		// 迴旋
		AttackRotate,
		// 連捨
		AttackComboA01,
		AttackComboA02,
		AttackComboA03,
	}
	AIFighting 	g_Fighting;
	/// <summary>
	/// Per-attack countdowns whose meaning depends on the handler: FAttack moves while the value is
	/// above zero, the combo handlers fire one lunge when it first drops below zero, and
	/// FAttackRotate starts moving only after it goes negative.
	/// </summary>
	float	g_fAttackMoveTime;
	float	g_fAttackRotateTime;


	static private Dictionary<string, int> h;

	/// <summary>
	/// base.Start runs before any g_This lookup below. Each missing component only logs an error,
	/// and the method carries on.
	/// </summary>
	public override void Start( GameObject This, SceneManager SM, NPCManage NPCM )
	{
		base.Start( This, SM, NPCM );
		g_Effect = This.GetComponent<GhostAEffectPlay>();
		g_Effect.InitData( g_SM );

		g_MeshRender01	= g_This.transform.FindChild( "GhostA" ).GetComponent<SkinnedMeshRenderer>();
		if( g_MeshRender01 == null ) { Debug.LogError("Error"); }
		g_MeshRender02	= g_This.transform.FindChild( "GhostA_ZWrite" ).GetComponent<SkinnedMeshRenderer>();
		if( g_MeshRender02 == null ) { Debug.LogError("Error"); }
		g_BodyEffect	= g_This.transform.FindChild( "BodyEffect" ).GetComponent<ParticleSystem>();
		if( g_BodyEffect == null ) { Debug.LogError("Error"); }
		g_DeathEffect	= g_This.transform.FindChild( "DeathEffect" ).GetComponent<ParticleSystem>();
		if( g_DeathEffect == null ) { Debug.LogError("Error"); }
		else
		{
			// Stop(true) also stops child particle systems, so the death burst does not play at
			// spawn.
			g_DeathEffect.Stop( true );
		}

		// Stores 0.5 as the normal turning drag; attacks lower it to 0.2, and FWatchStart,
		// TurnPlayerStart and the back attacks restore this value.
		g_Move.SetDragRotation( g_fDragRotation = 0.5f );

		g_fNavMoveSpeed	= g_fWalkSpeed;

		// Material> 
		if( ( g_Mat = ( g_This.transform.FindChild( "GhostA" ).GetComponent<SkinnedMeshRenderer>() ).material) == null ) { Debug.LogError( "找不到材質" ); }
		g_EyeColor	= g_Mat.GetColor( "_EyeColor" );
		g_BodyColor	= g_Mat.GetColor("_Color");
		g_DefaultColor	= g_Mat.GetColor( "_DefaultColor" );

		g_ShakeHead	= new Shake();
		g_ShakeHead.Start( Common.FindChild( g_This.transform, "Bone_Head" ), false );
		g_ShakeSpine	= new Shake();
		g_ShakeSpine.Start( Common.FindChild( g_This.transform, "Bone_Spine2" ), false );
		g_ShakeFoot		= new Shake();
		g_ShakeFoot.Start( Common.FindChild( g_This.transform, "Bip001" ), false );

		g_CC	= g_This.GetComponent<CharacterController>();
		// The bone object names match the "Bone_Spine2" and "Bone_Head" cases in Hit's switch, so
		// renaming either bone changes which shaker and damage multiplier a hit gets.
		g_CC02	= Common.FindChild( g_This.transform, "Bone_Spine2" ).GetComponent<CapsuleCollider>();
		g_CC03	= Common.FindChild( g_This.transform, "Bone_Head" ).GetComponent<CapsuleCollider>();
		if( g_CC == null || g_CC02 == null || g_CC03 == null )
		{
			Debug.Log( "碰撞物件錯誤" );
		}

		g_v3PreForward			= g_This.transform.forward;
		g_Status		= AIStatus.Idle;
		// The first Idle lasts 5 seconds before patrolling begins.
		g_fWaitTime		= 5;

	}

	public override void Update ( float fDeltaTime )
	{
		base.Update( fDeltaTime );

		// Skips the whole frame at zero delta, which also prevents dividing by zero in the speed
		// below. Example: a horizontal move of 0.1 over 0.02 s targets 5 units/s, and the lerp
		// factor 0.04 moves the value 4% toward it.
		if( g_fDeltaTime <= 0.0f ) { return; }

		// Speed
		g_fAniMoveSpeed	= Mathf.Lerp( g_fAniMoveSpeed, g_Move.GetHorizontalMove().magnitude / g_fDeltaTime, g_fDeltaTime * 2.0f );
		g_Anim.SetFloat( "fMoveSpeed", g_fAniMoveSpeed );
		// Angle
		g_fAniAngle	= Mathf.Lerp( g_fAniAngle, Common.YAxisDegreeBetween2Vector( g_This.transform.forward, g_v3PreForward ), g_fDeltaTime );
		// The turn angle since the previous frame is smoothed with factor g_fDeltaTime, so it
		// changes slowly.
		g_Anim.SetFloat( "fMoveAngle", g_fAniAngle );
		// Refreshed only after the angle is read, so the next frame measures just that frame's
		// turn.
		g_v3PreForward	= g_This.transform.forward;

		// Color
		if( g_bFeelPlayer )
		{
			g_EyeColor	= Color.Lerp( g_EyeColor, new Color( 1, 0, 0.39f ), g_fDeltaTime * 2.0f );
		}
		else
		{
			g_EyeColor	= Color.Lerp( g_EyeColor, new Color( 1, 1, 1 ), g_fDeltaTime * 2.0f );
		}
		g_Mat.SetColor( "_EyeColor", g_EyeColor );
		// Read back from the material because Hit writes it directly; a factor of 10·dt brings it
		// back to the Start colour within a fraction of a second, for example about 17% per frame
		// at 60 fps.
		Color _Color	= g_Mat.GetColor( "_DefaultColor" );
		_Color	= Color.Lerp( _Color, g_DefaultColor, g_fDeltaTime * 10.0f );
		g_Mat.SetColor( "_DefaultColor", _Color );
		
	}

	public override void LateUpdate()
	{
		// All three shakers advance every call, whether or not Hit has set one.
		g_ShakeHead.Update();
		g_ShakeSpine.Update();
		g_ShakeFoot.Update();
	}


	void IdleStart()
	{
		InitIdle();
		g_Status	= AIStatus.Idle;
	}
	/// <summary>
	/// Seeing the player always wins; otherwise the remaining wait time is spent standing before
	/// patrolling.
	/// </summary>
	public override void Idle()
	{
		if( g_bSeePlayer )
		{
			ConfirmingStart();
		}
		else if( g_fWaitTime > 0 )
		{
			g_fWaitTime	-= g_fDeltaTime;
		}
		else
		{
			PatrolStart();
		}
	}


	void PatrolStart()
	{
		InitPatrol();
		g_Status	= AIStatus.Patrol;
	}
	/// <summary>
	/// While the budget lasts, a missing path restarts patrol with the path cleared. Arriving
	/// within 0.3 stops navigation on a path, or drops to Idle without one. When the budget ends,
	/// an index past the last path point wraps to 0 before patrol restarts.
	/// </summary>
	public override void Patrol()
	{
		if( g_bSeePlayer )
		{
			ConfirmingStart();
		}
		else if( g_fWaitTime > 0 )
		{
			if( !g_bNavigationPath ) { g_PatrolPath = null; PatrolStart(); }
			else if( ( g_v3NavTarget - g_This.transform.position ).magnitude < 0.3f )
			{
				if( g_PatrolPath != null ) { g_bNavigation = false; }
				else { IdleStart(); }
			}
			g_fWaitTime	-= g_fDeltaTime;

		}
		else if( g_PatrolPath != null )
		{
			if( g_iPatrolPathIndex >= g_PatrolPath.PathPoint.Length ) { g_iPatrolPathIndex = 0; }
			PatrolStart();
		}
		else
		{
			IdleStart();
		}

	}

	void ConfirmingStart()
	{
		InitConfirming();
		g_Status	= AIStatus.Confirming;
	}
	/// <summary>
	/// fFix scales confirmation by how far inside vision range the player is, with a floor of 1.
	/// Example: vision 10 and player at 4 give fFix 6, so with g_fConfirmAdd 0.5 the value gains 3
	/// per second and reaches 1 in about 0.33 s.
	/// </summary>
	public override void Confirming()
	{
		if( g_bSeePlayer )
		{
			g_Move.LookAt( g_v3PlayerDirection );
			if( g_fConfirming >= 1 )
			{
				TrackStart();
			}
			float fFix	= g_fVisionDistance - g_fPlayerDistance;
			if( fFix < 1 ) { fFix = 1; }
			g_fConfirming	+= g_fConfirmAdd * fFix * g_fDeltaTime;
		}
		else
		{
			// 追查，沒看到主角，就換下一個狀態
			if( g_fConfirming <= 0 )
			{
				// The wait budget only counts down once g_fConfirming has drained to zero or
				// below.
				if( g_fWaitTime <= 0 ) { PatrolStart(); }
				else { g_fWaitTime	-= g_fDeltaTime; }
			}
			g_fConfirming	-= g_fConfirmLess * g_fDeltaTime;
		}
	}

	/// <summary>
	/// Chases the last seen position at run speed, with a 30-second search budget.
	/// </summary>
	void TrackStart()		// 鎖定玩家行走
	{
		g_bNavigation			= true;		// 開啟導航
		g_bFeelPlayer			= true;
		g_v3SeePlayerPos		= g_Player.position;
		g_v3NavTarget			= g_v3SeePlayerPos;
		g_fNavMoveSpeed			= g_fRunSpeed;
		g_bLookAtEnable			= true;
		g_fWaitTime				= 30;
		g_Status				= AIStatus.Track;
	}
	/// <summary>
	/// In sight, the ghost fights within 3 units, or opens with AttackSplash when no navigation
	/// path reaches the player. Out of sight, it compares its distance to the last seen position
	/// (local fPlayerDistance) with the live player distance (g_fPlayerDistance).
	/// </summary>
	public override void Track()		// 鎖定中...
	{
		if( g_bSeePlayer )
		{
			g_v3NavTarget	= g_v3SeePlayerPos;

			if( g_fPlayerDistance < g_fAttackRadius ) { FightingStart(); }
			else if( !g_bNavigationPath ) { FightingStart( AIFighting.AttackSplash ); }
		}
		else
		{
			float	fPlayerDistance	= Vector3.Distance( g_v3SeePlayerPos, g_This.transform.position );	// 角色與玩家最後位置的距離
			if( !g_bNavigationPath ) { GoHomeStart(); }	// 已經走到尋找的最後位置
			else
			{
				// Near the last seen spot with the player truly within 3 units, the ghost turns
				// toward the player; otherwise it stops and searches.
				if( fPlayerDistance < g_fAttackRadius * 1.0f ) // 雖然還沒有抵達最後位置，但是特別接近
				{ if( g_fPlayerDistance < g_fAttackRadius ) { TurnPlayerStart(); } else { LookForStart(); } }
			}

			if( g_fWaitTime > 0 ) { g_fWaitTime -= g_fDeltaTime; }
			else { GoHomeStart(); }
		}
	}

	void LookForStart()		// 在追查中，沒看到主角，尋找與發呆
	{
		g_bNavigation			= false;
		// The search animation replaces the locomotion blend; LookFor cross-fades back to
		// "IdleOrMove" if the player reappears.
		g_Anim.CrossFade( "LookFor", 0.025f * g_fTimeScale, 0, 0f );
		g_bFeelPlayer			= false;
		g_fWaitTime				= 5;
		g_Status				= AIStatus.LookFor;
	}
	public override void LookFor()
	{
		if( g_fWaitTime > 0 )
		{
			if( g_bSeePlayer )
			{
				TrackStart();
				g_Anim.CrossFade( "IdleOrMove", 0.025f * g_fTimeScale, 0, 0f );
			}
			g_fWaitTime	-= g_fDeltaTime;
		}
		else { PredictionStart(); }
	}


	/// <summary>
	/// Used when the player is close but unseen. Navigation is off, the target is flattened to the
	/// ghost's height, and the ghost turns in place for up to 5 seconds.
	/// </summary>
	void TurnPlayerStart()
	{
		g_bNavigation			= false;
		g_bFeelPlayer			= true;
		g_v3NavTarget			= g_Player.position;
		g_v3NavTarget.y			= g_This.transform.position.y;
		g_fNavMoveSpeed			= g_fRunSpeed;
		g_fWaitTime				= 5;
		g_Move.SetDragRotation( g_fDragRotation );
		g_Status				= AIStatus.TurnPlayer;
	}
	public override void TurnPlayer()
	{
		if( g_bSeePlayer ) { TrackStart(); }
		else
		{
			// The strict < 0 check means one more turning frame runs when the timer lands exactly
			// on 0.
			if( g_fWaitTime < 0 ) { LookForStart(); return; }
			g_Move.LookAt( g_v3PlayerDirection );

			g_fWaitTime	-= g_fDeltaTime;
		}
	}


	void PredictionStart()
	{
		g_bNavigation			= true;
		// The first two terms reduce to the player's current position, which then gets a random
		// offset of up to ±5 on x and z. Example: a player at (10,0,0) gives a target anywhere in
		// x 5..15, z −5..5.
		g_v3NavTarget			= g_v3SeePlayerPos + (g_Player.position - g_v3SeePlayerPos) + new Vector3( Random.Range( -5f, 5f ), 0, Random.Range( -5f, 5f ) );
		g_bFeelPlayer			= false;
		g_fWaitTime				= 10;
		g_Status				= AIStatus.Prediction;
	}
	public override void Prediction()
	{
		base.Prediction();
		if( g_bSeePlayer ) { TrackStart(); }
		else
		{
			float	fPlayerDistance	= Vector3.Distance( g_v3NavTarget, g_This.transform.position );
			// Both exits, arriving within 3 units or losing the path, and the 10-second timeout
			// below can all call GoHomeStart in the same frame; a repeat call only resets the same
			// fields.
			if( fPlayerDistance < g_fAttackRadius || !g_bNavigationPath ) { GoHomeStart(); }// <- 都有機會發生
			
			if( g_fWaitTime > 0 ) { g_fWaitTime -= g_fDeltaTime; }
			else { GoHomeStart(); }
		}
	}

	void GoHomeStart()
	{
		// Navigation stays off, so the ghost stands for 3 seconds before GoHome turns navigation
		// back on toward g_v3OriginPoint.
		g_bNavigation			= false;
		g_bFeelPlayer			= false;
		g_fNavMoveSpeed			= g_fWalkSpeed;
		g_v3NavTarget			= g_v3OriginPoint;
		g_fWaitTime				= 3;
		g_Status				= AIStatus.GoHome;
	}
	public override void GoHome()
	{
		base.GoHome();
		if( g_bSeePlayer ) { ConfirmingStart(); return; }

		float	fPlayerDistance	= Vector3.Distance( g_v3NavTarget, g_This.transform.position );
		// Being within the attack radius (3) of the origin counts as arriving home.
		if( fPlayerDistance < g_fAttackRadius ) { IdleStart(); return; }

		if( g_fWaitTime > 0 ) { g_fWaitTime -= g_fDeltaTime; }
		else
		{
			g_bFeelPlayer			= false;
			g_bNavigation			= true;		// 開啟導航
		}
	}


	void HearStart()
	{
		InitHear();
		g_Status	= AIStatus.Hear;
	}
	/// <summary>
	/// The ghost faces the sound source while the budget lasts, then either walks to it (HearCheck)
	/// or clears the sound state and patrols.
	/// </summary>
	public override void Hear()
	{
		if( g_bSeePlayer ) { g_fSoundSize = 0; g_bHearCheck = false; ConfirmingStart(); }
		else if( g_fWaitTime > 0 )
		{
			g_fWaitTime	-= g_fDeltaTime;
			g_Move.LookAt( ( g_v3HearPoint - g_This.transform.position ).normalized );
		}
		else if( g_bHearCheck )
		{ HearCheckStart(); }
		else
		{
			g_fSoundSize	= 0;
			g_bHearCheck	= false;
			PatrolStart();
		}
	}

	void HearCheckStart()
	{
		InitHearCheck();
		g_Status	= AIStatus.HearCheck;
	}
	public override void HearCheck()
	{
		// Every exit clears g_fSoundSize and g_bHearCheck so an old sound cannot retrigger
		// hearing. Arriving within 0.2, or having no path, ends in Idle.
		if( g_bSeePlayer ) { g_fSoundSize = 0; g_bHearCheck = false; ConfirmingStart(); }
		else if( g_fWaitTime > 0 )
		{
			if( !g_bNavigationPath || ( g_v3NavTarget - g_This.transform.position ).magnitude < 0.2f )
			{
				g_fSoundSize	= 0;
				g_bHearCheck	= false;
				IdleStart();
			}
			else
			{ g_fWaitTime	-= g_fDeltaTime; }
		}
		else
		{
			g_fSoundSize	= 0;
			g_bHearCheck	= false;
			PatrolStart();
		}
	}

	/// <summary> 受到攻擊：開始後仰 </summary>
	void DamagedDownStart()
	{
		// The ghost staggers for 4 seconds and then resumes the chase through TrackStart.
		// CrossFade with zero duration starts the clip 2% in.
		g_bNavigation			= false;
		g_fWaitTime				= 4;
		g_Status				= AIStatus.DamagedDown;
		g_Anim.CrossFade( "DamagedFront", 0.0f, 0, 0.02f );
	}
	/// <summary> 後仰 </summary>
	public override void DamagedDown()
	{
		base.DamagedDown();
		if( g_fWaitTime > 0 )
		{
			g_fWaitTime	-= g_fDeltaTime;
		}
		else
		{
			TrackStart();
		}
	}

	/// <summary> 死亡：開始死亡 </summary>
	void DeathStart()
	{
		g_bNavigation			= false;
		g_bLookAtEnable			= false;
		g_bFeelPlayer			= false;
		g_fWaitTime				= 3;
		g_Status				= AIStatus.Death;
		g_Anim.CrossFade( "Death", 0.0f, 0, 0.02f );
		g_BodyEffect.Stop( true );
		// Create checks this flag and does nothing while it is set.
		g_bDeath				= true;

	}
	/// <summary> 死亡：逝去 </summary>
	public override void Death()
	{
		// For 3 seconds the body fades toward white. On the frame the timer reaches zero, the
		// ghost is hidden, its colliders and lock point are released, and souls spawn at the first
		// lock position. The block runs once because DestroyStart changes the status.
		base.Death();
		if( g_fWaitTime > 0 )
		{
			g_BodyColor	= Color.Lerp( g_BodyColor, Color.white, g_fDeltaTime );
			g_Mat.SetColor( "_Color", g_BodyColor );
			g_fWaitTime -= this.g_fDeltaTime;
			if( g_fWaitTime <= 0 )
			{
				g_MeshRender01.enabled	= false;
				g_MeshRender02.enabled	= false;
				g_CC.enabled			= false;
				g_CC02.enabled			= false;
				g_CC03.enabled			= false;
				g_NPCM.SetLockPoint( false );
				g_DeathEffect.Play( true );
				g_WM.GetCamera().SetRandomShake( 0.25f, 2, 1, 0, false );
				// Requires GetLockPosition() to return at least one element.
				Vector3 _AppearPoint	= g_NPCM.GetLockPosition()[ 0 ].GetTransform().position;
				g_SM.CreateSoul( SoulSystem.SoulType.Money, _AppearPoint, g_NPCM.DeathMoney );
				g_SM.CreateSoul( SoulSystem.SoulType.HP, _AppearPoint, g_NPCM.DeathHP );
				g_SM.CreateSoul( SoulSystem.SoulType.MP, _AppearPoint, g_NPCM.DeathMP );
				DestroyStart();
			}
		}


	}

	/// <summary> 死亡：移除 </summary>
	void DestroyStart()
	{
		// Leaves 4 seconds for the death particles to play before the object is deactivated.
		g_fWaitTime				= 4;
		g_Status				= AIStatus.Destroy;

	}
	/// <summary> 死亡：移除中 </summary>
	public override void Destroy()
	{
		if( g_fWaitTime > 0 )
		{
			g_fWaitTime -= this.g_fDeltaTime;
		}
		else
		{
			// Once the object is deactivated, linked events run only if the player is not dead.
			g_DeathEffect.Stop( true );
			g_This.SetActive( false );
			// Linked events open and release only if the player is alive; only active events open.
			if( !g_SM.GetPlayerManage().GetIsDead() )
			{
				for( int i = 0; i < g_NPCM.DeathOpenEvent.Length; i++ )
				{
					if( g_NPCM.DeathOpenEvent[ i ].gameObject.activeSelf ) { g_NPCM.DeathOpenEvent[ i ].OpenEvent(); }
				}
				for( int i = 0; i < g_NPCM.DeathReleaseEvent.Length; i++ )
				{
					g_NPCM.DeathReleaseEvent[ i ].ReleaseEvent();
				}
			}
		}
		
	}


	/// <summary> 戰鬥：開始戰鬥 </summary>
	void FightingStart( AIFighting att = AIFighting.Watch)
	{
		// Only Watch and AttackSplash choose a sub-state; any other argument sets the Fighting
		// status and leaves g_Fighting as it was.
		g_bNavigation			= false;
		g_bFeelPlayer			= true;
		g_Status				= AIStatus.Fighting;
		if( att == AIFighting.Watch ) { FWatchStart(); }
		else if( att == AIFighting.AttackSplash) { FAttackStart("AttackSplash"); }
	}
	/// <summary> 戰鬥進行中 </summary>
	public override void Fighting()
	{
		// AttackRun shares FAttack with the basic attacks; because its timers are 0, it neither
		// moves nor turns there.
		switch( g_Fighting )
		{
			case AIFighting.Watch:
				FWatch();
				break;
			case AIFighting.AttackComboA01:
				FAttackComboA01();
				break;
			case AIFighting.AttackComboA02:
				FAttackComboA02();
				break;
			case AIFighting.AttackComboA03:
				FAttackComboA03();
				break;
			case AIFighting.AttackRress:
			case AIFighting.AttackSlap:
			case AIFighting.AttackSplash:
			case AIFighting.AttackRun:
				FAttack();
				break;
			case AIFighting.AttackLeftBack:
			case AIFighting.AttackRightBack:
				FAttackBack();
				break;

			case AIFighting.AttackRunReady:
				FAttackRunReady();
				break;
			case AIFighting.AttackRotate:
				FAttackRotate();
				break;
		}
	}

	void FWatchStart()
	{
		g_bLookAtEnable			= true;
		g_Fighting				= AIFighting.Watch;
		g_fAttackMoveTime		= 0;
		g_fAttackRotateTime		= 0;
		// Pauses between attacks for a random 2 to 4 seconds while facing the player.
		g_fWaitTime				= Random.Range( 2f, 4f );
		g_Move.SetDragRotation( g_fDragRotation );
	}
	/// <summary>
	/// The player beyond ±90° means they are behind: a 2/3 chance to turn, otherwise a back attack
	/// chosen by the angle's sign (negative → left). Beyond 6 units, a visible player gets a 50%
	/// chance of a run attack; otherwise the ghost chases. Closer in, it waits out the pause, then
	/// attacks at random.
	/// </summary>
	void FWatch()
	{
		float angle = Common.YAxisDegreeBetween2Vector( g_This.transform.forward, g_v3PlayerDirection );

		if( Mathf.Abs( angle ) > 90 )
		{
			float fRand	= Random.Range( 0f, 1f );
			if( fRand < 0.6666f ) {	TurnPlayerStart(); }
			else
			{
				if( angle < 0 ) { FAttackStart( "AttackLeftBack" ); } else { FAttackStart( "AttackRightBack" ); }
			}
		}
		else if( g_fPlayerDistance > g_fAttackRadius * 2 )
		{
			float fRand	= Random.Range( 0f, 1f );
			if( fRand < 0.5f && g_bSeePlayer ) { FAttackStart( "AttackReadyRun" ); }
			else{ TrackStart(); }
		}
		else
		{
			g_Move.LookAt( g_v3PlayerDirection );
			if( g_fWaitTime > 0 ) { g_fWaitTime -= g_fDeltaTime; } else { FAttackStart(); }
		}
	}
	void FAttackStart( string sAttackName = "" )
	{
		string _AttackName	= sAttackName;
		g_bLookAtEnable			= false;
		// Lower drag during attacks slows turning; Watch and the back attacks restore
		// g_fDragRotation.
		g_Move.SetDragRotation( 0.2f );
		
		if( _AttackName == "" )
		{
			// Press, Slap, Splash and ComboA01 each have a 22.5% chance and Rotate has 10%.
			// Example: fRand 0.5 falls past 0.45 and below 0.675, so Splash. A name matching no
			// case below leaves all timers unchanged.
			float fRand	= Random.Range( 0f, 1f );
			if( fRand < 0.225f ) { _AttackName = "AttackPress"; }
			else if( fRand < 0.45f ) { _AttackName = "AttackSlap"; }
			else if( fRand < 0.675f ) { _AttackName = "AttackSplash"; }
			else if( fRand < 0.9f ) { _AttackName = "AttackComboA01"; }
			else { _AttackName = "AttackRotate"; }
		}

		switch( _AttackName )
		{
			case "AttackComboA01":
				g_Fighting				= AIFighting.AttackComboA01;
				g_fAttackMoveTime		= 1.0f;
				g_fAttackRotateTime		= 0.9f;
				g_fWaitTime				= 1.4f;
				g_Anim.CrossFade( _AttackName, 0.025f * g_fTimeScale, 0, 0f );
				break;

			case "AttackComboA02":
				g_Fighting				= AIFighting.AttackComboA02;
				g_fAttackMoveTime		= 0.3f;
				g_fAttackRotateTime		= 0.3f;
				g_fWaitTime				= 1.9f;
				g_Anim.CrossFade( _AttackName, 0.025f * g_fTimeScale, 0, 0f );
				break;
			case "AttackComboA03":
				g_Fighting				= AIFighting.AttackComboA03;
				g_fAttackMoveTime		= 0.5f;
				g_fAttackRotateTime		= 0.5f;
				// Evaluates to about 2.23 seconds.
				g_fWaitTime				= 67.0f/30.0f;
				g_Anim.CrossFade( _AttackName, 0.025f * g_fTimeScale, 0, 0f );
				break;

			case "AttackPress":
				g_Fighting				= AIFighting.AttackRress;
				g_fAttackMoveTime		= 0.65f;
				g_fAttackRotateTime		= 0.65f;
				g_fWaitTime				= 2.3f;
				g_Anim.CrossFade( _AttackName, 0.025f * g_fTimeScale, 0, 0f );
				break;
			case "AttackSlap":
				g_Fighting				= AIFighting.AttackSlap;
				g_fAttackMoveTime		= 2.1f;
				g_fAttackRotateTime		= 1.8f;
				g_fWaitTime				= 3.9f;
				g_Anim.CrossFade( _AttackName, 0.025f * g_fTimeScale, 0, 0f );
				break;
			case "AttackSplash":
				g_Fighting				= AIFighting.AttackSplash;
				g_fAttackMoveTime		= 0;
				g_fAttackRotateTime		= 1.5f;
				g_fWaitTime				= 2.9f;
				g_Anim.CrossFade( _AttackName, 0.025f * g_fTimeScale, 0, 0f );
				break;
			
			case "AttackRotate":
				g_Fighting				= AIFighting.AttackRotate;
				g_fAttackMoveTime		= 1.5f;
				g_fAttackRotateTime		= 3f;
				g_fWaitTime				= 4.9f;
				g_Anim.CrossFade( _AttackName, 0.025f * g_fTimeScale, 0, 0f );
				break;

			// Runs toward the player at run speed plus 1, with a 3-second limit enforced in
			// FAttackRunReady.
			case "AttackReadyRun":
				g_bNavigation			= true;		// 開啟導航
				g_bFeelPlayer			= true;
				g_v3NavTarget			= g_Player.position;
				g_fNavMoveSpeed			= g_fRunSpeed + 1.0f;
				g_bLookAtEnable			= true;
				g_Fighting				= AIFighting.AttackRunReady;
				g_Anim.CrossFade( "AttackReadyRun", 200f/1000f * g_fTimeScale, 0, 0f );
				g_fWaitTime				= 3;
				break;

			case "AttackLeftBack":
				g_fAttackMoveTime		= 0;
				g_fAttackRotateTime		= 0.9f;
				g_fWaitTime				= 1.9f;
				g_Anim.CrossFade( _AttackName, 0.025f * g_fTimeScale, 0, 0f );
				g_Fighting = AIFighting.AttackLeftBack;
				// Back attacks restore normal drag so the later LookAt in FAttackBack can turn at
				// the usual rate.
				g_Move.SetDragRotation( g_fDragRotation );
				break;
			case "AttackRightBack":
				g_fAttackMoveTime		= 0;
				g_fAttackRotateTime		= 0.9f;
				g_fWaitTime				= 1.9f;
				g_Anim.CrossFade( _AttackName, 0.1f * g_fTimeScale, 0, 0f );
				g_Fighting = AIFighting.AttackRightBack;
				g_Move.SetDragRotation( g_fDragRotation );
				break;
		}

	}

	/// <summary>
	/// The ghost faces the player for the first 0.9 s. The &gt;= check lets the move timer fire
	/// SetActionMove exactly once, when it crosses below zero at 1.0 s; after that it stays
	/// negative and the block is skipped. After 1.4 s the combo chains to A02.
	/// </summary>
	void FAttackComboA01()
	{
		if ( g_fWaitTime > 0 )
		{
			if ( g_fAttackRotateTime > 0 )
			{
				g_Move.LookAt( g_v3PlayerDirection );
				g_fAttackRotateTime -= g_fDeltaTime;
			}

			if ( g_fAttackMoveTime >= 0 )
			{
				g_fAttackMoveTime -= g_fDeltaTime;
				if ( g_fAttackMoveTime < 0 )
				{
					g_Move.SetActionMove( g_This.transform.forward, 0, 0.15f, 4, g_This.transform.forward, false );
				}
			}
			g_fWaitTime -= g_fDeltaTime;
		}
		else
		{
			FAttackStart( "AttackComboA02" );
		}
	}

	void FAttackComboA02()
	{
		if ( g_fWaitTime > 0 )
		{
			if ( g_fAttackRotateTime > 0 )
			{
				g_Move.LookAt( g_v3PlayerDirection );
				g_fAttackRotateTime -= g_fDeltaTime;
			}

			if ( g_fAttackMoveTime >= 0 )
			{
				g_fAttackMoveTime -= g_fDeltaTime;
				if ( g_fAttackMoveTime < 0 )
				{
					g_Move.SetActionMove( g_This.transform.forward, 0, 0.15f, 4, g_This.transform.forward, false );
				}
			}

			// 再撥下
			if ( g_fWaitTime < (1 + 0.05f) && g_fWaitTime > (1 - 0.05f) )
			{
				if (g_fPlayerDistance < g_fAttackRadius )
				{
					FAttackStart( "AttackComboA03" );
				}
			}
			g_fWaitTime -= g_fDeltaTime;
		}
		else
		{
			FWatchStart();
		}
	}

	void FAttackComboA03()
	{
		if ( g_fWaitTime > 0 )
		{
			if ( g_fAttackRotateTime > 0 )
			{
				g_Move.LookAt( g_v3PlayerDirection );
				g_fAttackRotateTime -= g_fDeltaTime;
			}

			if ( g_fAttackMoveTime >= 0 )
			{
				g_fAttackMoveTime -= g_fDeltaTime;
				if ( g_fAttackMoveTime < 0 )
				{
					// The final lunge is shorter and slower than the earlier combo steps (0.1 and
					// 3 instead of 0.15 and 4).
					g_Move.SetActionMove( g_This.transform.forward, 0, 0.1f, 3, g_This.transform.forward, false );
				}
			}
			g_fWaitTime -= g_fDeltaTime;
		}
		else
		{
			FWatchStart();
		}
	}

	void FAttackRotate()
	{
		if( g_fWaitTime > 0 )
		{
            // Movement runs only between 1.5 s and 3 s into the attack, while the player is
            // farther than 1.5 units, at the average of walk and run speed; for example, walk 2
            // and run 6 give 4.
            if( g_fAttackMoveTime < 0 && g_fAttackRotateTime > 0 &&  g_fPlayerDistance > g_fAttackRadius * 0.5f )
            { g_Move.Move( g_v3PlayerDirection, ( g_fWalkSpeed + g_fRunSpeed ) * 0.5f, g_v3PlayerDirection ); }
			g_fAttackMoveTime		-= g_fDeltaTime;
			g_fAttackRotateTime		-= g_fDeltaTime;
			g_fWaitTime				-= g_fDeltaTime;
		}
		else
		{
			FWatchStart();
		}
	}

	void FAttackRunReady()
	{
		if( g_bSeePlayer ) { g_v3NavTarget	= g_Player.position; }
		// The distance is measured to the navigation target, which keeps following the player only
		// while they are visible.
		float	fPlayerDistance			= Vector3.Distance( g_v3NavTarget, g_This.transform.position );
		if( fPlayerDistance < g_fAttackRadius )
		{
			g_bNavigation			= false;
			g_fAttackMoveTime		= 0;
			g_fAttackRotateTime		= 0;
			g_fWaitTime				= 1.9f;
			g_bLookAtEnable			= false;
			g_Anim.CrossFade( "AttackRun", 0.025f * g_fTimeScale, 0, 0f );
			g_Fighting				= AIFighting.AttackRun;
		}
		else if( !g_bNavigationPath || g_fWaitTime <= 0 )
		{
			FightingStart( AIFighting.AttackSplash );
		}
		else { g_fWaitTime -= g_fDeltaTime; }
	}

	void FAttackBack()
	{
		if( g_fWaitTime > 0 )
		{
            // Back attacks hold their heading for the first 0.9 s and only then track the player,
            // the reverse of the front attacks.
            if( g_fAttackRotateTime <= 0 ) { g_Move.LookAt( g_v3PlayerDirection ); }
			g_fAttackMoveTime		-= g_fDeltaTime;
			g_fAttackRotateTime		-= g_fDeltaTime;
			g_fWaitTime				-= g_fDeltaTime;
		}
		else
		{
			FWatchStart();
		}
	}

	void FAttack()
	{
		if( g_fWaitTime > 0 )
		{
			// Out of range, the ghost chases during the move time, then turns during the rotate
			// time. In range, it only turns. AttackSplash has a move time of 0, so it never
			// chases.
			if( g_fPlayerDistance > g_fAttackRadius )
			{
				if( g_fAttackMoveTime > 0 ) { g_Move.Move( g_v3PlayerDirection, g_fRunSpeed, g_v3PlayerDirection );	}
				else if( g_fAttackRotateTime > 0 ) { g_Move.LookAt( g_v3PlayerDirection ); }
			}
			else
			{
				if( g_fAttackRotateTime > 0 ) { g_Move.LookAt( g_v3PlayerDirection ); }
			}


			g_fAttackRotateTime	-= g_fDeltaTime;
			g_fAttackMoveTime	-= g_fDeltaTime;
			g_fWaitTime			-= g_fDeltaTime;
		}
		else { FWatchStart(); }

	}

	//==================================================================

	public override void SetTimeScale( float fTimeScale )
	{
		base.SetTimeScale( fTimeScale );
		// A scale of 0 or below reaches the particle systems as 0.001, so they nearly freeze;
		// g_Effect receives the raw value.
		float fTmpTimeScale	= fTimeScale <= 0 ? 0.001f:fTimeScale;

		// main returns a module struct whose setters write straight into the particle system, so
		// reusing the variable for the second system is enough.
		var _MainModule = g_BodyEffect.main;
		_MainModule.simulationSpeed		= fTmpTimeScale;

		_MainModule	= g_DeathEffect.main;
		_MainModule.simulationSpeed		= fTmpTimeScale;

		g_Effect.SetTimeScale( fTimeScale );
	}

	/// <summary> 重生 </summary>
	public override void Resurrection()
	{
		base.Resurrection();

		g_CharData.ResetData();
		g_MeshRender01.enabled	= true;
		g_MeshRender02.enabled	= true;
		g_CC.enabled			= true;
		g_CC02.enabled			= true;
		g_CC03.enabled			= true;
		g_fRepulse				= 0;
		g_NPCM.SetLockPoint( true );

		// Body colour restarts at black, the opposite end of the fade to white used in Death.
		g_Mat.SetColor( "_Color", g_BodyColor = Color.black );

		//　移動
		g_bNavigation			= false;
		g_bLookAtEnable			= false;
		g_bFeelPlayer			= false;

		g_BodyEffect.Play( true );
		g_DeathEffect.Stop( false );
		g_Effect.PlayBirthEffect();

		g_Anim.Play( "IdleOrMove" );
		// The ghost is placed at its origin and g_v3PreForward is re-synced, so the first
		// animation angle is not a jump; IdleStart runs last, after the position is set.
		g_This.transform.position	= g_v3OriginPoint;
		g_v3PreForward				= g_This.transform.forward;
		g_fNavMoveSpeed				= g_fWalkSpeed;
		g_v3NavTarget				= g_v3OriginPoint;

		IdleStart();
	}

	/// <summary> 受到攻擊 </summary>
	public override void Hit( AttackData Data )
	{
		base.Hit( Data );

		// The white flash fades back in Update.
		g_Mat.SetColor( "_DefaultColor", Color.white );
		switch( Data.GetHit().name )
		{
			default:
			case "GhostA":
				g_ShakeFoot.SetShake( g_v3HitSourceDir, 0.2f, 6, 0.8f, 0, false );
				break;
			case "Bone_Spine2":
				g_ShakeSpine.SetShake( g_v3HitSourceDir, 0.3f, 6, 0.8f, 0, false );
				break;
			case "Bone_Head":
				// Head hits deal 1.5× damage, rounded up. Example: 7.2 × 1.5 = 10.8, which becomes
				// 11.
				g_fHitStr	*= 1.5f;
				g_ShakeHead.SetShake( g_v3HitSourceDir, 0.4f, 6, 0.8f, 0, false );
				break;
		}

		g_fHitStr	= Mathf.Ceil( g_fHitStr );
		g_CharData.HPLoss( g_fHitStr );

        g_SM.SetHitNumber((int)g_fHitStr, Data.GetHitPos(), Data.GetAttackElement());
        if (Data.GetIsSecond())
        {
            // The second strength is not rounded; its shown number is truncated by the int cast.
            g_CharData.HPLoss(Data.GetSecondStrength());
            g_SM.SetHitNumber((int)Data.GetSecondStrength(), Data.GetHitPos(), Data.GetSecondElement());
        }


		// An already dying ghost still takes the damage above but only reacts further to a certain
		// repulse hit, which falls through to the knockback below without restarting death.
		if( g_Status == AIStatus.Death || g_Status == AIStatus.Destroy )
		{
			g_NPCM.GetAttackCollision().CloseAttackCollision();// 關閉攻擊判定
			g_Effect.StopAttackEffect();
			if( !Data.g_bCertainlyRepulse ) { return; }
		}
		if( g_CharData.GetHP() <= 0 )	// 死亡
		{
			g_NPCM.GetAttackCollision().CloseAttackCollision();// 關閉攻擊判定
			g_Effect.StopAttackEffect();
			if( g_Status != AIStatus.Death && g_Status != AIStatus.Destroy ) { DeathStart(); }
			g_Move.SetActionMove( -g_v3HitSourceDir, 0, 0.15f, 5, g_v3HitSourceDir, false );
		}
		else
		{
			// A certain repulse adds the full threshold, so it always staggers. Head hits count
			// 1.5×. Example: threshold 100 with 80 stored plus a head hit of 20 gives 110, which
			// staggers and carries 10 over.
			if( Data.g_bCertainlyRepulse ) { g_fRepulse	+= g_NPCM.Repulse; }
			else if( Data.GetHit().name == "Bone_Head" ) { g_fRepulse += Data.g_fRepulse * 1.5f; }
			else { g_fRepulse	+= Data.g_fRepulse; }
			if( g_fRepulse >= g_NPCM.Repulse )	// -> 解除怪物防禦	// 多少傷害解除怪物防禦
			{
				g_fRepulse	-= g_NPCM.Repulse;
				g_NPCM.GetAttackCollision().CloseAttackCollision();// 關閉攻擊判定
				g_Effect.StopAttackEffect();
				DamagedDownStart();
				g_Move.SetActionMove( -g_v3HitSourceDir, 0, 0.15f, Data.g_fRepulseMoveSpeed, g_v3HitSourceDir, false );
			}
			else
			{
				// Below the threshold, calm or searching states switch to the chase; states such
				// as Track, Fighting and TurnPlayer keep running.
				switch( g_Status )
				{
					case AIStatus.Idle:
					case AIStatus.Patrol:
					case AIStatus.Confirming:
					case AIStatus.LookFor:
					case AIStatus.Hear:
					case AIStatus.HearCheck:
					case AIStatus.GoHome:
						TrackStart();
						break;
				}
			}
		}
	}

	public override void Create()
	{
		// A dead ghost is not rebuilt here; only Resurrection clears the death flag.
		if( g_bDeath ) { return; }
		base.Create();
		g_MeshRender01.enabled	= true;
		g_MeshRender02.enabled	= true;
		g_CC.enabled			= true;
		g_CC02.enabled			= true;
		g_CC03.enabled			= true;
		g_NPCM.SetLockPoint( true );
	}

	public override void Remove()
	{
		base.Remove();
		g_MeshRender01.enabled	= false;
		g_MeshRender02.enabled	= false;
		g_CC.enabled			= false;
		g_CC02.enabled			= false;
		g_CC03.enabled			= false;
		g_NPCM.SetLockPoint( false );
		
		g_DeathEffect.Stop( true );
		// Unlike Death, removal spawns no souls and runs no linked events.
		g_This.SetActive( false );
	}

	public override void ReceiveSound( Vector3 v3Source, float fSize, SceneManager.SoundWaveType SoundType )
	{
		// When hearing is disabled the sound is ignored entirely, including the base-class
		// handling.
		if( !g_bHearEnable ) { return; }
		base.ReceiveSound( v3Source, fSize, SoundType );
		// Calm states restart hearing on every sound, even when already in Hear. During a fight,
		// footsteps heard while the player is unseen update the last seen position that Track
		// chases.
		switch( g_Status )
		{
			case AIStatus.Hear:
			case AIStatus.HearCheck:
			case AIStatus.GoHome:
			case AIStatus.Idle:
			case AIStatus.Patrol:
				HearStart();
				break;
			case AIStatus.Fighting:
				if( SoundType == SceneManager.SoundWaveType.Footstep && !g_bSeePlayer ) { g_v3SeePlayerPos	= g_v3HearPoint; }
				break;
		}

	}

	/// <summary>
	/// Death and Fighting requests start those states; a dying or removed ghost is not pulled out of death.
	/// </summary>
	public override void SetAiStatus( AIStatus Status )
	{
		// Any requested status other than Death or Fighting is ignored.
		if( g_Status == AIStatus.Death || g_Status == AIStatus.Destroy ) { return; }
		if( Status == AIStatus.Death ) { DeathStart(); }
		else if( Status == AIStatus.Fighting ) { FightingStart(); }
	}
}
