/// <summary>
/// A ghost NPC's behaviour runs as a state machine on fields it shares with its base class.
/// InitStatus sets up each status once on entry, and the per-frame methods Confirming and Fighting
/// read those fields (g_bSeePlayer, g_fPlayerDistance, g_fWaitTime) to decide when to switch
/// status. Fighting hands off to four sub-states (watch, track, bite, spit) that pass control to
/// each other through InitFightingType. Hit applies damage and builds up repulse; when repulse
/// reaches its threshold the NPC is knocked back into Damaged or Death, otherwise it only moves
/// into Fighting.
/// </summary>
public class AI_GhostC_B : AI_GhostC {

	enum AIFighting
	{
		Watch,//看著玩家
		Track,//跟蹤並導航至玩家
		Bite,//撕咬
		Spit,//吐口水
	}

	/// <summary>
	/// Current combat sub-state. Only InitFightingType sets it, and Fighting reads it every frame.
	/// </summary>
	private AIFighting g_Fightting;

	/// <summary>
	/// Normal vision is set on entering Idle, Patrol, Confirming and LookFor, and fight vision on
	/// entering Track and Fighting; the other statuses keep whatever value was set before.
	/// </summary>
	private const float g_fNormailVision = 20f;
	private const float g_fFightVision = 30f;

	public override void Start (UnityEngine.GameObject This, SceneManager SM, NPCManage NPCM)
	{
		// The base setup runs first so the tuning values below overwrite its defaults. The attack
		// radius of 26 is below the fight vision of 30, so a player seen at 28 is tracked rather
		// than attacked.
		base.Start (This, SM, NPCM);
		g_fVisionDistance = g_fNormailVision;
		g_fAttackRadius = 26f;
		g_fWalkSpeed = 1.5f;
		g_fRunSpeed = 4f;
		g_fDashSpeed = 6f;
	}

	//初始化狀態 NPC專用
	public override void InitStatus (AI_NPC.AIStatus Status)
	{
		g_Status = Status;
		
		g_NPCM.SetShowCurrentlyStatus (g_Status);
		
		switch (g_Status) 
		{
		case AI_NPC.AIStatus.Idle :
			InitIdle();
			g_fVisionDistance = g_fNormailVision;
			// A null DeployScene skips this check; only a scene that is assigned but inactive
			// removes the NPC.
			if (g_NPCM.DeployScene != null && !g_NPCM.DeployScene.activeSelf)
			{
				Remove();
			}
			break;
		case AI_NPC.AIStatus.Patrol :
			InitPatrol();
			g_fVisionDistance = g_fNormailVision;
			break;
		case AI_NPC.AIStatus.Confirming :
			InitConfirming();
			g_fVisionDistance = g_fNormailVision;
			break;
		case AI_NPC.AIStatus.Track:
			g_fVisionDistance = g_fFightVision;
			InitTrack();
			// The target is the player's position at this moment; NPCNavigation starts the path
			// toward it.
			g_v3NavTarget = g_Player.position;
			NPCNavigation();
			break;
		case AI_NPC.AIStatus.TurnPlayer:
			InitTurnPlayer();
			break;
		case AI_NPC.AIStatus.LookFor:
			InitLookFor();
			g_fVisionDistance = g_fNormailVision;
			break;
		case AI_NPC.AIStatus.Fighting:
			g_fVisionDistance = g_fFightVision;
			g_bFeelPlayer = true;
			InitFightingType ( AIFighting.Watch );
			break;
		case AI_NPC.AIStatus.Damaged:
			// Stores the player's position at the moment of the hit and holds the NPC still for
			// one second.
			g_v3SeePlayerPos = g_Player.position;
			g_fWaitTime = 1;
			g_bNavigation = false;
			g_bLookAtEnable = false;
			break;
		case AI_NPC.AIStatus.Death:
			g_bNavigation = false;
			g_Anim.CrossFade("Dead",0,0,0.1f);
			g_fWaitTime = 3.5f;
			g_BodyEffect.Stop(true);
			g_bLookAtEnable = false;
			g_bDeath = true;
			g_NPCM.SetLockPoint(false);
			break;
		case AI_NPC.AIStatus.Destroy:
			g_bNavigation = false;
			g_fWaitTime = 4;
			g_MeshRender01.enabled = false;
			g_MeshRender02.enabled = false;
			g_CC.enabled = false;
			g_CC02.enabled = false;
			g_DeathEffect.Play(true);
			g_WM.GetCamera().SetRandomShake(0.1f,2f,1f,0f,false);
			// Souls spawn at the first lock position, so this needs GetLockPosition to return at
			// least one entry.
			UnityEngine.Vector3 pos = g_NPCM.GetLockPosition()[0].GetTransform().position;
			g_SM.CreateSoul(SoulSystem.SoulType.Money,pos,g_NPCM.DeathMoney);
			g_SM.CreateSoul(SoulSystem.SoulType.HP,pos,g_NPCM.DeathHP);
			g_SM.CreateSoul(SoulSystem.SoulType.MP,pos,g_NPCM.DeathMP);
			g_Effect.PlaySEDestroy();
			break;
		case AI_NPC.AIStatus.Hear:
			InitHear();
			break;
		case AI_NPC.AIStatus.HearCheck:
			InitHearCheck();
			break;
		}		
	}

	#region 子狀態
	public override void Confirming ()
	{
		if( g_bSeePlayer )
		{
			g_Move.LookAt(g_v3PlayerDirection);
			// The check runs before the increment, so the switch to Track comes one frame after
			// the gauge reaches 1.
			if( g_fConfirming >= 1 )
			{
				InitStatus( AI_NPC.AIStatus.Track );
			}
			// Closer players fill the gauge faster. With vision 20 and distance 15 the ratio is 5;
			// at distance 19.5 it would be 0.5 and is raised to 1.
			float ratio = g_fVisionDistance - g_fPlayerDistance;
			if( ratio < 1f )
			{
				ratio = 1f;
			}
			g_fConfirming += (g_fConfirmAdd*ratio)*g_fDeltaTime;
		}
		else
		{
			// After the gauge has drained, g_fWaitTime has to run out as well before the NPC
			// returns to Patrol; the gauge keeps falling meanwhile.
			if( g_fConfirming <= 0 )
			{
				if( g_fWaitTime <= 0 )
				{
					InitStatus( AI_NPC.AIStatus.Patrol );
				}
				else
				{
					g_fWaitTime -= g_fDeltaTime;
				}
			}
			g_fConfirming -= g_fConfirmLess*g_fDeltaTime;
		}
	}

	//戰鬥
	public override void Fighting()
	{
		switch ( g_Fightting )
		{
			case AIFighting.Watch:
				FWatch();
				break;
			case AIFighting.Track:
				FTrack();
				break;
			case AIFighting.Bite:
				FBite();
				break;
			case AIFighting.Spit:
				FSpit();
				break;

		}
	}
	#region 戰鬥子狀態

	private void InitFightingType( AIFighting Type )
	{
		g_Fightting = Type;
		// Each sub-state gets its own timers: Watch 1s, Track 8s of navigation, Bite 3s with 1s of
		// turning before a lunge, Spit 3.5s with 2s of aiming and no lunge.
		switch ( Type )
		{
			case AIFighting.Watch :
				//看著玩家
				g_bNavigation = false;
				g_bLookAtEnable = true;
				g_fWaitTime = 1;
				g_fNavMoveSpeed = g_fRunSpeed;//移動速度
				break;
			case AIFighting.Track :
				//導航至玩家
				g_bNavigation = true;
				g_bLookAtEnable = true;
				g_fWaitTime = 8;
				g_fNavMoveSpeed = g_fRunSpeed;//移動速度
				g_v3NavTarget = g_Player.position;
				NPCNavigation();
				break;
			case AIFighting.Bite:
				//撕咬
				g_fAttackRotateTime = 1;//攻擊旋轉時間
				g_fAttackMoveTime = 1;//攻擊位移時間
				g_bNavigation = false;
				g_bLookAtEnable = false;
				g_Anim.CrossFade("AttackBite",0.025f*g_fTimeScale,0,0);
				g_fWaitTime = 3;
				break;
			case AIFighting.Spit:
				//吐口水
				g_fAttackRotateTime = 2;//攻擊旋轉時間
				g_fAttackMoveTime = 0;//攻擊位移時間
				g_bNavigation = false;
				g_bLookAtEnable = false;
				g_Anim.CrossFade("AttackSpit",0.025f*g_fTimeScale,0,0);
				g_fWaitTime = 3.5f;
				break;

		}
	}

	/// <summary>
	/// 看著玩家(看到玩家但是還不攻擊
	/// 看不到或太遠 切去導航
	/// </summary>
	private void FWatch()
	{
		// With the player in view at distance 10, the NPC first spends one second facing the last
		// seen position and then picks Spit; at distance 2 it picks Bite.
		if( !g_bSeePlayer || g_fPlayerDistance>g_fAttackRadius)
		{
			InitFightingType(AIFighting.Track);
		}
		else
		{
			if( g_fWaitTime > 0 )
			{
				g_Move.LookAt( (g_v3SeePlayerPos - g_This.transform.position).normalized);
				g_fWaitTime -= g_fDeltaTime;
				return;
			}
			if( g_fPlayerDistance < 3 )
			{
				InitFightingType(AIFighting.Bite);
			}
			else
			{
				InitFightingType(AIFighting.Spit);
			}
		}
	}

	/// <summary>
	/// 看不到->在看->攻擊
	/// </summary>
	private void FTrack()
	{
		if(g_fWaitTime > 0)
		{
			g_fWaitTime -= g_fDeltaTime;
			g_v3NavTarget = g_Player.position;
			// Having neither a path nor sight of the player ends the chase at once, without
			// waiting for the timer.
			if(!g_bNavigationPath && !g_bSeePlayer)
			{
				InitStatus(AI_NPC.AIStatus.Patrol);
				return;
			}
			if(g_bSeePlayer && g_fPlayerDistance<g_fAttackRadius)
			{
				if( g_fPlayerDistance < 3 )
				{
					InitFightingType(AIFighting.Bite);
				}
				else
				{
					InitFightingType(AIFighting.Spit);
				}
				return;
			}
		}
		else
		{
			// When the 8-second window runs out, the NPC watches again if the player is in view,
			// otherwise it returns to Patrol.
			if(g_bSeePlayer)
			{
				InitFightingType(AIFighting.Watch);
			}
			else
			{
				InitStatus(AI_NPC.AIStatus.Patrol);
			}
		}
	}

	/// <summary>
	/// 撕咬 結束後看著玩家
	/// </summary>
	private void FBite()
	{
		if(g_fWaitTime > 0)
		{
			if(g_fAttackRotateTime > 0)
			{
				g_Move.LookAt( g_v3PlayerDirection );
				g_fAttackRotateTime -= g_fDeltaTime;
			}
			// The >= 0 guard lets the forward lunge fire exactly once, on the frame the timer
			// first drops below zero.
			if(g_fAttackMoveTime >= 0)
			{
				g_fAttackMoveTime -= g_fDeltaTime;
				if(g_fAttackMoveTime < 0)
				{
					g_Move.SetActionMove(g_This.transform.forward,0f,0.15f,4f,g_This.transform.forward,false);
				}
			}
			g_fWaitTime -= g_fDeltaTime;
			return;
		}
		InitFightingType(AIFighting.Watch);

	}

	/// <summary>
	/// 吐口水 結束後看著玩家
	/// </summary>
	private void FSpit()
	{
		if(g_fWaitTime > 0)
		{
			if(g_fAttackRotateTime > 0)
			{
				// Spit aims at the stored sighting position rather than the live player, and keeps
				// the effect's target in step with it during the aiming window.
				g_Move.LookAt((g_v3SeePlayerPos - g_This.transform.position).normalized);
				g_fAttackRotateTime -= g_fDeltaTime;
				g_Effect.UpdateTarget( g_v3SeePlayerPos );
			}
			g_fWaitTime -= g_fDeltaTime;
			return;
		}
		InitFightingType(AIFighting.Watch);
	}
	#endregion
	#endregion

	//受傷 攻擊判斷
	public override void Hit(AttackData Data)
	{
		#region 計算
		g_fHitStr = Data.g_fStrength;
		// Strength varies by up to 10% either way; strength 50 gives a value between 45 and 55.
		float Frange = g_fHitStr*0.1f;
		g_fHitStr += UnityEngine.Random.Range(-Frange,Frange);
		g_AttackDirection = Data.GetAttackDirection();
		g_v3HitSourceDir = Data.GetHitDirection();
		g_v3HitSourceDir.y = 0;
		g_v3HitSourceDir.Normalize();
		g_bHearCheck = false;
		g_fSoundSize = 0;
		g_Mat.SetColor("_DefaultColor",UnityEngine.Color.white);
		switch (Data.GetHit().name)
		{
			case "Bone003":
			//HIT Point
			g_fHitStr *= 2;
			// A head hit from the front gets a random Left, Right or Down reaction; any
			// direction other than Up is forced to Down.
			if(g_AttackDirection == AttackData.AttackDirection.Front)
			{
				// The integer overload returns 0, 1 or 2, and the result is stored in the float
				// Frange.
				Frange = UnityEngine.Random.Range(0,3);
				if( Frange == 0 )
				{
					g_AttackDirection = AttackData.AttackDirection.Left;
				}else if( Frange == 1 )
				{
					g_AttackDirection = AttackData.AttackDirection.Right;
				}else{
					g_AttackDirection = AttackData.AttackDirection.Down;
				}
			}else if( g_AttackDirection != AttackData.AttackDirection.Up)
			{
				g_AttackDirection = AttackData.AttackDirection.Down;
			}

			//震動
			g_ShakeHead.SetShake(g_v3HitSourceDir,0.4f,6,0.8f,0,false);

				break;
			default:
				g_ShakeBody.SetShake(g_v3HitSourceDir,0.2f,6,0.8f,0,false);
				break;
		}
		// The main hit is rounded up (47.2 becomes 48). The second strength is applied unrounded
		// and cast to int only for the displayed number.
		g_fHitStr = UnityEngine.Mathf.Ceil( g_fHitStr );
		g_CharData.HPLoss( g_fHitStr );
		g_SM.SetHitNumber((int)g_fHitStr,Data.GetHitPos(),Data.GetAttackElement());
		if( Data.GetIsSecond() )
		{
			g_CharData.HPLoss(Data.GetSecondStrength());
			g_SM.SetHitNumber((int)Data.GetSecondStrength(),Data.GetHitPos(),Data.GetSecondElement());
		}

		// A dead or destroyed NPC still loses HP and closes its attack collision, but gets pushed
		// back only by a hit marked certain repulse.
		if( g_Status == AI_NPC.AIStatus.Death || g_Status == AI_NPC.AIStatus.Destroy )
		{
			g_NPCM.GetAttackCollision().CloseAttackCollision();
			if( !Data.g_bCertainlyRepulse )
			{
				return;
			}
		}

		bool death = false;
		if (g_CharData.GetHP() <= 0)
		{
			// On reaching zero HP, a full threshold of repulse is added, so the knockback branch
			// below always runs and enters Death.
			g_NPCM.GetAttackCollision().CloseAttackCollision();
			g_fRepulse += g_NPCM.Repulse;
			death = true;
		}
			
		if( Data.g_bCertainlyRepulse )
		{
			g_fRepulse += g_NPCM.Repulse;
		}
		else
		{
			if( Data.GetHit().name == "Bone003" )
			{
				// Head hits build up repulse three times as fast.
				g_fRepulse += Data.g_fRepulse*3;
			}
			else
			{
				g_fRepulse += Data.g_fRepulse;
			}
		}
		#endregion
		#region 動作
		//受傷動作 位移
		if( g_fRepulse >= g_NPCM.Repulse)
		{
			// Only the excess over the threshold carries over: with threshold 10 and 13 built up,
			// 3 remains for the next hit.
			g_fRepulse -= g_NPCM.Repulse;
			g_Move.SetActionMove(-g_v3HitSourceDir,0f,0.15f,Data.g_fRepulseMoveSpeed,g_v3HitSourceDir,false);
			if(death)
			{
				if( g_Status != AI_NPC.AIStatus.Death && g_Status != AI_NPC.AIStatus.Destroy )
				{
					InitStatus(AI_NPC.AIStatus.Death );
				}
			}
			else
			{
				// A dot product above -0.2 plays the reaction chosen by g_AttackDirection;
				// otherwise a second action move facing the other way and DamagedBack are used.
				float DirCross = UnityEngine.Vector3.Dot( g_This.transform.forward,g_v3HitSourceDir );
				if( DirCross > -0.2f )
				{	
					switch( g_AttackDirection )
					{
						case AttackData.AttackDirection.Front:
						case AttackData.AttackDirection.Up :
							g_Anim.CrossFade("DamagedUp",0f,0,0.05f);
						break;
							case AttackData.AttackDirection.Down:
							g_Anim.CrossFade("DamagedFront",0f,0,0.1f);
						break;
						case AttackData.AttackDirection.Left:
							g_Anim.CrossFade("DamagedLeft",0f,0,0.1f);
						break;
						case AttackData.AttackDirection.Right:
							g_Anim.CrossFade("DamagedRight",0f,0,0.1f);
						break;
					}
				}
				else
				{
					g_Move.SetActionMove(-g_v3HitSourceDir,0f,0.15f,Data.g_fRepulseMoveSpeed,-g_v3HitSourceDir,false);
					g_Anim.CrossFade("DamagedBack",0f,0,0.1f);
				}
				InitStatus(AI_NPC.AIStatus.Damaged );
			}
		}
		else
		{
			// A hit below the threshold causes no stagger; it only pulls a non-fighting NPC into
			// combat.
			if(g_Status != AI_NPC.AIStatus.Fighting)
			{
				InitStatus(AI_NPC.AIStatus.Fighting );
				g_Anim.CrossFade("IdleOrMove",0.25f,0);
			}
		}
		#endregion
	}
}
