/*
 * Drives a character's body Animator and a child face Animator from per-frame gameplay values.
 * Start must run before anything else, because it caches both animators, the SceneManager and a
 * PlayerController that every other method relies on. Update is called once per frame with the
 * player's delta time and raw targets. It eases each target into an animator parameter with
 * Mathf.Lerp, counts down several hold timers, and ends the battle stance once a timeout runs out.
 * The Play methods cross-fade named states, choosing the Battle variant while g_bBattleStatus is
 * set, and the setters change the targets and timers that the next Update reads.
 */
using UnityEngine;

public class AnimatorController {

	private SceneManager g_SM;
	private GameObject g_This;

	private Animator g_Ani;
	private Animator g_AniFace;

	private PlayerController g_Player;

	private float g_fAimWeight;
	private float g_fAimReadyWeight;
	private float g_fFireLayerWeight;
	/// <summary>
	/// Seconds that layer 1 stays at full weight after PlayFire or PlayNullFire; after that, Update
	/// starts easing the layer weight toward zero.
	/// </summary>
	private float g_fFireLayerStayTime;

	private float g_fMoveSpeed;
	private float g_fMoveAngle;
	private float g_fMoveH;		//橫向
	private float g_fMoveV;		//縱向

	private bool g_bBattleStatus;
	/// <summary>
	/// Countdown to leaving battle stance; SetBattleStatus(true) resets it to g_fBattleTimeMax and
	/// Update lowers it only while the character is idle.
	/// </summary>
	private float g_fBattleTime;

	private float g_fBattleTimeMax = 10.00f;

	private float g_fBattleFace;		//臉部表情戰鬥狀態


	//是否在空中
	private float g_fIsSkyStayTime;

	//一般射擊開啟上半身動畫的權重，Layer 2
	private float g_fNorFireWeight;
	/// <summary>
	/// While this is positive, Update raises the layer 2 weight; once it reaches zero, Update
	/// lowers the weight. SetNorFireWeight sets it.
	/// </summary>
	private float g_fNorFireStayTime;

	//蓄力動畫開啟上半身動畫的權重，Layer 3
	private float g_fCharge;
	/// <summary>
	/// Target is 0 or 1 from SetCharge; g_fCharge is the eased value written to both animators.
	/// </summary>
	private float g_fChargeVal;

	//用物品動畫開啟上半身動畫的權重，Layer 4
	private float g_fUseItem;
	/// <summary>
	/// Target is 0 or 1 from SetUseItem; g_fUseItem eases toward it in Update.
	/// </summary>
	private float g_fUseItemVal;


	//射擊動畫用的
	private float g_fNorFireAngle;
	private float g_fHoldShot;

	//時間速度的倍速
	private float g_fTimeScale = 1.0f;

	/// <summary>
	/// Empty constructor; Start does all the setup.
	/// </summary>
	public AnimatorController () {}

	/// <summary>
	/// Either null argument logs an error and returns before g_Ani is assigned, so Start must
	/// succeed before Update or any Play method is used.
	/// </summary>
	public void Start ( GameObject This, SceneManager SM ) {

		if ( null == ( g_This = This ) ) {
			Debug.LogError ( "玩家物件讀取錯誤" );
			return ;
		}

		if ( null == ( g_SM = SM ) ) {
			Debug.LogError ( "SceneManager讀取錯誤" );
			return ;
		}
		
		
		g_Ani = g_This.GetComponent<Animator> ();
		// The face Animator lives on the child named "WizardGirl_Face", found through
		// Common.FindChild.
		g_AniFace = Common.FindChild ( g_This.transform, "WizardGirl_Face" ).GetComponent<Animator> ();

		g_Player = g_This.GetComponent<WizardGirlManage> ().GetPlayerController ();
	}

	public void Update (	float PlayerDeltaTime, float fMoveSpeed, float fMoveAngle, float fMoveH, float fMoveV,
							float fAimReadyWeight, float fAimWeight, bool bIsSky, float fNorFireAngle, bool bIsChargeMax,
							float fHoldShot )
	{
		float _fDeltaTime = PlayerDeltaTime;

		// A zero or negative delta, such as when the player is paused, skips the whole frame and
		// leaves every parameter and timer unchanged.
		if ( _fDeltaTime <= 0.0f ) return ;

		//移動速度
		if ( fMoveSpeed < 0.20f )
			fMoveSpeed = 0.0f;

		// Inputs below 0.20 were snapped to 0 so the eased speed can settle at rest; with dt 0.02
		// the factor is 0.12, closing 12% of the gap each frame.
		g_fMoveSpeed = Mathf.Lerp ( g_fMoveSpeed, fMoveSpeed, _fDeltaTime * 6.0f );
		g_Ani.SetFloat( "fMoveSpeed", g_fMoveSpeed );


		//渲染戰鬥狀態
		if ( g_fMoveSpeed <= 0.001f &&
			 g_bBattleStatus &&
			 g_Player.GetStatus () == Defines.PLAYER_STATUS_IDLE &&
			 false == bIsChargeMax &&
			 g_SM.GetGameStatus () == Defines.GAME_STATUS_NORMAL ) {

			// The timeout counts down only while the eased speed is at most 0.001, battle is on,
			// the player is idle, charge is not full and the game is in normal status. If any of
			// these fails, the countdown pauses without resetting; when it reaches zero, battle
			// ends here.
			if ( g_fBattleTime <= 0.0f ) {
				//用 CrossFade(0.1f) 讓結束戰鬥強制切換 "AliveStatus.Idle"，會轉至Leg->Body->Arm layer的第一個動畫，其實是 IdleBattle
				g_Ani.CrossFade ( "SwitchIdle", 0.1f );
				g_bBattleStatus = false;

				//設定手臂的執行姿勢
				g_fAimReadyWeight = 0.0f;
			
			} else {
				g_fBattleTime -= _fDeltaTime;
			}
		}

		//移動方向指向
		g_fMoveAngle = Mathf.Lerp ( g_fMoveAngle, fMoveAngle, _fDeltaTime * 5.0f );
		g_Ani.SetFloat ( "fMoveAngle", g_fMoveAngle );
		
		g_fMoveH = Mathf.Lerp ( g_fMoveH, fMoveH, _fDeltaTime * 5.0f );
		g_Ani.SetFloat ( "fMoveH", g_fMoveH );

		g_fMoveV = Mathf.Lerp ( g_fMoveV, fMoveV, _fDeltaTime * 5.0f );
		g_Ani.SetFloat ( "fMoveV", g_fMoveV );


		//是否在空中
		if ( g_fIsSkyStayTime > 0.0f ) {
			// After PlayJump or PlaySkyJump sets bIsSky true and starts a 0.2 s timer, the
			// caller's bIsSky is ignored until that timer runs out.
			g_fIsSkyStayTime -= _fDeltaTime;
		} else {
			g_Ani.SetBool ( "bIsSky", bIsSky );
		}

		//射擊時的身體轉向幅度
		g_fAimReadyWeight = Mathf.Lerp ( g_fAimReadyWeight, fAimReadyWeight, _fDeltaTime * 5.0f );
		g_Ani.SetFloat ( "fAimReady", g_fAimReadyWeight );
		
		g_fAimWeight = Mathf.Lerp( g_fAimWeight, fAimWeight, _fDeltaTime * 8.0f );
		g_Ani.SetFloat( "fAim", g_fAimWeight );
		

		//射擊動畫權重Layer 開關
		//射擊時是上下半身切開，不射擊的時候則是用Layer 2 來做上下半身切開的功能
		if ( g_fFireLayerStayTime > 0.0f ) {
			g_fFireLayerStayTime	-= _fDeltaTime;
		} else {
			// The eased fade of layer 1 starts only after the fire hold time expires; PlayFire
			// sets the weight back to 1 and the hold back to 0.5 s.
			g_fFireLayerWeight = Mathf.Lerp( g_fFireLayerWeight, 0.0f, _fDeltaTime * 5.0f );
			g_Ani.SetLayerWeight( 1, g_fFireLayerWeight );
		}

		g_Ani.SetBool( "bIsBattle", g_bBattleStatus );
		//臉部表情的戰鬥狀態
		if ( g_bBattleStatus )
			g_fBattleFace = Mathf.Lerp ( g_fBattleFace, 1.0f, _fDeltaTime * 5.0f );
		else
			g_fBattleFace = Mathf.Lerp ( g_fBattleFace, 0.0f, _fDeltaTime * 5.0f );
		g_AniFace.SetFloat ( "fBattle", g_fBattleFace );
		
		
		//一般射擊上半身動畫判斷轉換用的參數
		//射擊時90度角在-180、180度時的轉換
		if ( g_Ani.GetFloat ( "fNorFireAngle" ) > 160.0f && fNorFireAngle < -160.0f ) {
			// Handles wrap at ±180 degrees: the current value is the previous frame's
			// g_fNorFireAngle. For example, current 170 and target -175 gives a target of 175, so
			// the lerp stays near 170 to 175 instead of sweeping through 0.
			fNorFireAngle = -fNorFireAngle;
		} else if ( g_Ani.GetFloat ( "fNorFireAngle" ) < -160.0f && fNorFireAngle > 160.0f ) {
			fNorFireAngle = -fNorFireAngle;
		}
		
		g_fNorFireAngle = Mathf.Lerp ( g_fNorFireAngle, fNorFireAngle, _fDeltaTime * 6.0f );
		g_Ani.SetFloat ( "fNorFireAngle", g_fNorFireAngle );

		//一般動畫要開啟上半身動畫的權重
		if ( g_fNorFireStayTime <= 0.0f ) {
			if ( g_fNorFireWeight > 0.0f ) {
				// Weight changes linearly rather than by lerp: down at 2 per second, so a full
				// weight takes about 0.5 s to fall.
				g_fNorFireWeight -= _fDeltaTime * 2.0f;
				g_Ani.SetLayerWeight ( 2, g_fNorFireWeight );
			}
		} else {
			if ( g_fNorFireWeight < 1.0f ) {
				// Rises at 10 per second, reaching full weight in about 0.1 s.
				g_fNorFireWeight += _fDeltaTime * 10.0f;
				g_Ani.SetLayerWeight ( 2, g_fNorFireWeight );
			}

			// The stay time decreases only in this branch, so the weight falls only once it has
			// expired.
			g_fNorFireStayTime -= _fDeltaTime;
		}

		//蓄力動畫要開的
		g_fCharge = Mathf.Lerp ( g_fCharge, g_fChargeVal, _fDeltaTime * 5.0f );
		g_Ani.SetFloat ( "fCharge", g_fCharge );

		// The face animator receives the same eased charge value as the body.
		g_AniFace.SetFloat ( "fCharge", g_fCharge );


		//使用物品動畫要開的
		g_fUseItem = Mathf.Lerp ( g_fUseItem, g_fUseItemVal, _fDeltaTime * 5.0f );
		g_Ani.SetFloat ( "fUseItem", g_fUseItem );

		// PlayPickUp and PlayDiscardItem later read this parameter back to decide the battle flag.
		g_Ani.SetBool ( "bIsChargeMax", bIsChargeMax );

		//射擊時的，半身蓄力射擊啟用用的參數
		g_fHoldShot = Mathf.Lerp ( g_fHoldShot, fHoldShot, _fDeltaTime * 10.0f );
		// SetHoldShot overwrites g_fHoldShot directly, so the value jumps and then eases from
		// there at a factor of 10.
		g_Ani.SetFloat ( "fHoldShot", g_fHoldShot );
	}

	public void PlayBraking () {

		if ( true == g_bBattleStatus ) {
			// Fade length scales with g_fTimeScale; the state starts at 20% of its normalized time
			// on layer 0.
			g_Ani.CrossFade ( "BrakingBattle", 0.1f * g_fTimeScale, 0, 0.2f );
		} else {
			g_Ani.CrossFade ( "Braking", 0.1f * g_fTimeScale, 0, 0.2f );
		}
	}
	
	public void PlayDodgeForward () {
		// CrossFadeInFixedTime uses seconds for both the fade and the 0.1 start offset, not
		// normalized time.
		g_Ani.CrossFadeInFixedTime ( "DodgeForward", 0.01f * g_fTimeScale, 0, 0.1f );
	}

	public void PlayDodgeBack () {
		g_Ani.CrossFadeInFixedTime ( "DodgeBack", 0.01f * g_fTimeScale, 0, 0.1f );
	}

	/// <summary>
	/// The caller supplies the fade and normalized start, which are not scaled by g_fTimeScale. The
	/// 0.2 s sky hold keeps bIsSky true against Update's input.
	/// </summary>
	public void PlayJump ( float fDuration, float fStartTime ) {
		
		g_fIsSkyStayTime = 0.2f;
		g_Ani.SetBool ( "bIsSky", true );
		
		if ( true == g_bBattleStatus ) {
			g_Ani.CrossFade ( "JumpBattle", fDuration, 0, fStartTime );
		} else {
			g_Ani.CrossFade ( "Jump", fDuration, 0, fStartTime );
		}
	}

	public void PlaySkyJump ( float fDuration, float fStartTime ) {
		g_fIsSkyStayTime = 0.2f;
		g_Ani.SetBool ( "bIsSky", true );
		
		if ( true == g_bBattleStatus ) {
			g_Ani.CrossFade ( "SkyJumpBattle", fDuration, 0, fStartTime );
		} else {
			g_Ani.CrossFade ( "SkyJump", fDuration, 0, fStartTime );
		}
	}

	public void PlayFall () {

		if ( true == g_bBattleStatus ) {
			g_Ani.CrossFade ( "FallBattle", 0.05f * g_fTimeScale, 0, 0.0f );
		} else {
			g_Ani.CrossFade ( "Fall", 0.05f * g_fTimeScale, 0, 0.0f );
		}
	}

	/// <summary>
	/// A high landing fades in 0.01 s scaled, versus 0.1 for a normal landing.
	/// </summary>
	public void PlayLand ( bool bHeightLand ) {
		if ( true == bHeightLand ) {
			if ( true == g_bBattleStatus ) {
				g_Ani.CrossFade ( "HeightLandBattle", 0.01f * g_fTimeScale, 0, 0.0f );
			} else {
				g_Ani.CrossFade ( "HeightLand", 0.01f * g_fTimeScale, 0, 0.0f );
			}
		} else {
			if ( true == g_bBattleStatus ) {
				g_Ani.CrossFade ( "LandBattle", 0.1f * g_fTimeScale, 0, 0.0f );
			} else {
				g_Ani.CrossFade ( "Land", 0.1f * g_fTimeScale, 0, 0.0f );
			}
		}
	}

	/// <summary>
	/// Clears the battle timer and aim-ready weight, then sets battle from the last bIsChargeMax
	/// written by Update. If charge is full, battle stays on with a zero timer, and Update ends it
	/// on the first idle frame once charge is no longer full.
	/// </summary>
	public void PlayPickUp () {
		g_Ani.CrossFade ( "PickUp", 0.05f * g_fTimeScale, 0, 0.0f );

		g_fBattleTime = 0.0f;
		g_Ani.SetFloat ( "fAimReady", g_fAimReadyWeight = 0.0f );

		//判斷蓄力是否最滿
		if ( false == g_Ani.GetBool ( "bIsChargeMax" ) ) {
			g_Ani.SetBool ( "bIsBattle", g_bBattleStatus = false );
		} else {
			g_Ani.SetBool ( "bIsBattle", g_bBattleStatus = true );//蓄力最滿就會是戰鬥狀態
		}
	}

	/// <summary>
	/// Same as PlayPickUp, with the charge test written the other way round.
	/// </summary>
	public void PlayDiscardItem () {
		g_Ani.CrossFade ( "DiscardItem", 0.05f * g_fTimeScale, 0, 0.0f );

		g_fBattleTime = 0.0f;
		g_Ani.SetFloat ( "fAimReady", g_fAimReadyWeight = 0.0f );

		//判斷蓄力是否最滿
		if ( g_Ani.GetBool ( "bIsChargeMax" ) ) {
			g_Ani.SetBool ( "bIsBattle", g_bBattleStatus = true );//蓄力最滿就會是戰鬥狀態
		} else {
			g_Ani.SetBool ( "bIsBattle", g_bBattleStatus = false );
		}
	}

	/// <summary>
	/// Forces layer 1 to full weight and starts a 0.5 s hold before Update fades it.
	/// </summary>
	public void PlayFire () {
		g_Ani.SetLayerWeight ( 1, g_fFireLayerWeight = 1.0f );
		g_Ani.CrossFade ( "AimShot", 0.01f * g_fTimeScale, 1, 0.0f );
		g_fFireLayerStayTime = 0.5f;
	}
	
	public void PlayNullFire () {
		g_Ani.SetLayerWeight ( 1, g_fFireLayerWeight = 1.0f );
		g_Ani.CrossFade ( "AimNullShot", 0.01f * g_fTimeScale, 1, 0.0f );
		g_fFireLayerStayTime = 0.5f;
	}

	//射擊時，半身有開啟時的射擊，不會切上半身動畫
	public void PlayNormalFire () {
		// Plays on layer 2 without touching any layer weight; its visibility depends on the
		// current layer 2 weight.
		g_Ani.CrossFade ( "AimShot", 0.01f * g_fTimeScale, 2, 0.0f );
	}

	//要強行把Fire Layer
	public void SetFireWeightZero () {
		g_Ani.SetLayerWeight ( 1, g_fFireLayerWeight = 0.0f );
		g_fFireLayerStayTime = 0.0f;
	}
	
	/// <summary>
	/// The smoothed path uses Time.deltaTime scaled by g_fTimeScale, not the player delta, and
	/// applies the 0.20 cutoff. With bSmooth false, the speed snaps to the value with no cutoff.
	/// </summary>
	public void SetMoveSpeed ( float fMoveSpeed, bool bSmooth = true ) {

		if ( true == bSmooth ) {
			if ( fMoveSpeed < 0.20f )
				fMoveSpeed = 0.0f;
			
			g_fMoveSpeed = Mathf.Lerp ( g_fMoveSpeed, fMoveSpeed, ( Time.deltaTime * g_fTimeScale ) * 6.0f );
			g_Ani.SetFloat ( "fMoveSpeed", g_fMoveSpeed );
		} else {
			g_fMoveSpeed = fMoveSpeed;
			g_Ani.SetFloat ( "fMoveSpeed", g_fMoveSpeed );
		}
	}

	/// <summary>
	/// True only restarts the 10 s timer; the animator's bIsBattle changes on the next Update.
	/// False resets the timer, the face value, the pose and the aim at once.
	/// </summary>
	public void SetBattleStatus ( bool bBattleStatus ) {
		if ( true == ( g_bBattleStatus = bBattleStatus ) ) {
			g_fBattleTime = g_fBattleTimeMax;
		} else {
			g_fBattleTime = 0.0f;
			g_Ani.SetBool ( "bIsBattle", false );
			
			g_AniFace.SetFloat ( "fBattle", g_fBattleFace = 0.0f );
			
			//用 CrossFade(0.1f) 讓結束戰鬥強制切換 "AliveStatus.Idle"，會轉至Leg->Body->Arm layer的第一個動畫，其實是 IdleBattle
			g_Ani.CrossFade ( "SwitchIdle", 0.1f );
			
			//設定手臂的執行姿勢
			g_fAimReadyWeight = 0.0f;
		}
	}

	public bool GetBattleStatus () {
		return g_bBattleStatus;
	}

	public void SetCharge ( bool bCharge ) {
		if ( true == bCharge ) {
			g_fChargeVal = 1.0f;
		} else {
			g_fChargeVal = 0.0f;
		}
	}

	/// <summary>
	/// Tests the target value, not the eased one, so it turns false as soon as SetCharge(false) is
	/// called.
	/// </summary>
	public bool GetCharge () {
		if ( g_fChargeVal > 0.01f )
			return true;
		else
			return false;
	}

	public void SetUseItem ( bool bUseItem ) {
		if ( true == bUseItem ) {
			g_fUseItemVal = 1.0f;
		} else {
			g_fUseItemVal = 0.0f;
		}
	}

	public bool GetUseItem () {
		if ( g_fUseItemVal > 0.01f )
			return true;
		else
			return false;
	}

	/// <summary>
	/// Scales both animators' playback and the fade lengths in the Play methods that multiply by
	/// g_fTimeScale.
	/// </summary>
	public void SetTimeScale ( float fTimeScale ) {
		g_fTimeScale = fTimeScale;
		g_Ani.speed = fTimeScale;
		g_AniFace.speed = fTimeScale;
	}

	public Animator GetAnimator () {
		return g_Ani;
	}

	public Animator GetFaceAnimator () {
		return g_AniFace;
	}

	/// <summary>
	/// Overwrites the eased aim value; Update then eases from it toward its own fAimWeight
	/// argument.
	/// </summary>
	public void SetAimWeight ( float Weight ) {
		g_fAimWeight = Weight;
	}

	/// <summary>
	/// Despite its name, this takes a hold time in seconds for layer 2.
	/// </summary>
	public void SetNorFireWeight ( float StayTime ) {
		g_fNorFireStayTime = StayTime;
	}

	public void SetHoldShot ( float fHoldShot ) {
		g_fHoldShot = fHoldShot;
	}

	public float GetNorFireWeight () {
		return g_fNorFireWeight;
	}

	public void SetNorFireWeightZero () {
		g_fNorFireStayTime = 0.0f;
		g_Ani.SetLayerWeight ( 2, g_fNorFireWeight = 0.0f );
	}

	/// <summary>
	/// Fear is set directly on both animators, with no easing.
	/// </summary>
	public void SetFear ( bool bFear ) {
		if ( true == bFear ) {
			g_Ani.SetFloat ( "fFear", 1.0f );
			g_AniFace.SetFloat ( "fFear", 1.0f );
		} else {
			g_Ani.SetFloat ( "fFear", 0.0f );
			g_AniFace.SetFloat ( "fFear", 0.0f );
		}
	}

	/// <summary>
	/// Unknown IDs fall into the default branch and play Speak_Normal on face layer 1; disabling
	/// only zeroes that layer's weight.
	/// </summary>
	public void SetSpeakLayerWeight ( bool bEnable, int ID = Defines.AC_SPEAK_NORMAL ) {
		if ( true == bEnable ) {

			g_AniFace.SetLayerWeight ( 1, 1.0f );

			switch ( ID ) {
			case Defines.AC_SPEAK_NORMAL:
			default:

				g_AniFace.CrossFade ( "Speak_Normal", 0.05f, 1, 0.0f );
				break;

			case Defines.AC_SPEAK_HAPPY:

				g_AniFace.CrossFade ( "Speak_Happy", 0.05f, 1, 0.0f );
				break;
			}

		} else {
			g_AniFace.SetLayerWeight ( 1, 0.0f );
		}

	}

}
