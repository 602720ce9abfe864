/*
 * Start builds the helpers in dependency order and caches the camera rig and the AimTarget child.
 * Each Update reads input first, then ticks the dodge window, cancels the charge on a magic
 * change, checks death and landing, and runs the status machine and movement. Selection, charge,
 * events and recovery run next, but only while alive. Animation and helper updates come last.
 * SetStatus is the one place where g_Status changes: it resets the status timer, toggles aim mode,
 * and cancels a charge in progress. Charge values live in CharacterBaseData, and WizardGirlManage
 * releases a charged shot.
 */
using UnityEngine;

/// <summary>
/// Player state machine. A plain class: WizardGirlManage news it, calls Start once from InitPlayer,
/// Update with the player's delta time (only when above 0) and LateUpdate every frame. Start builds
/// every player helper; Update reads InputController and drives movement, attacks, aiming, shots,
/// charge, items, passive events, regeneration and death.
/// </summary>
public class PlayerController
{
	//==============================================
	//狀態
	public enum Status
	{
		Normal,			//地面與空中移動
		Aim,			//地面瞄準
		AimSky,			//空中瞄準
		Brake,			//衝刺煞車
		Dodge,			//迴避
		Attack01_01,	//連段攻擊
		Attack01_02,
		Attack01_03,
		DashAttack,		//衝刺攻擊
		SkyAttack01,	//空中攻擊
		UseItemStart,	//使用道具開始
		UseItemLoop,	//使用道具中
		PickUp,			//撿道具
		DiscardItem,	//丟道具
		Hit,			//受擊
		HitFly,			//受擊飛起
		Dead,			//死亡
	};
	//==============================================

	//==============================================
	//Script
	//[本體]
	Transform			g_This;
	SceneManager		g_SM;
	WizardGirlManage	g_WGM;
	//[角色數據]
	CharacterBaseData	g_CharData;
	PlayerMagicData		g_MagicData;
	CharacterData		g_Data;
	//[輔助]
	PlayerSound			g_Sound;
	MoveController		g_Move;
	AnimatorController	g_Ani;
	PlayerEffectPlay	g_Effect;
	PlayerMaterial		g_Mat;
	PlayerItem			g_PlayerItem;
	InputController		g_Input;
	IKController		g_IK;
	AutoLock			g_AutoLock;
	CheckPassiveEvent	g_PassiveEvent;
	//[攝影機]
	PlayerCamera		g_Camera;
	Transform			g_CameraView;			//攝影機的Camera子物件
	Transform			g_AimTarget;			//射擊目標點
	//==============================================

	//==============================================
	//狀態資料
	Status				g_Status = Status.Normal;
	/// <summary>
	/// SetStatus resets this to 0. A timed state ends once it reaches GetStatusTime for that state.
	/// </summary>
	float				g_fStatusTime;			//目前狀態經過時間
	float				g_fDeltaTime;
	bool				g_bDead;
	/// <summary>
	/// SetStatus clears this, so a buffered press carries only into the step started when the
	/// current step ends.
	/// </summary>
	bool				g_bNextAttack;			//連段預輸入
	Vector3				g_v3AttackDir;			//攻擊朝向
	//移動
	float				g_fMoveSpeed;
	/// <summary>
	/// This holds last frame's sky state. Comparing against it fires the fall and land handling
	/// once per change.
	/// </summary>
	bool				g_bPreSky;
	bool				g_bSkyJumped;			//二段跳已用
	bool				g_bSkyAttacked;			//空中攻擊已用
	/// <summary>
	/// The next UpdateMove consumes and clears this, so each MoveCharacter call moves her for one
	/// frame.
	/// </summary>
	bool				g_bScriptMove;			//劇本強制移動
	Vector3				g_v3ScriptMove;
	float				g_fScriptMoveSpeed;
	//迴避
	float				g_fDodgeTime;
	bool				g_bDodgeSoul;			//本次完美迴避已獎勵
	//射擊與蓄力
	float				g_fHoldShot;
	bool				g_bChargeEnable = true;
	bool				g_bBodyHard;
	/// <summary>
	/// A change from this value makes Update cancel the old magic's charge.
	/// </summary>
	PlayerEffectPlay.Magic g_PreMagic = PlayerEffectPlay.Magic.Null;
	//道具
	float				g_fUseItemTime;
	Transform			g_PassiveObject;		//附近被動事件物件
	//能力
	bool				g_bSkyJumpEnable;
	bool				g_bAbsorb;
	/// <summary>
	/// Multiplies the base MP recovery. 1 keeps the base rate, and 0 stops MP recovery.
	/// </summary>
	float				g_fMPRecoveryExternal = 1f;
	Transform			g_LockTarget;
	//==============================================

	//==============================================
	//常數
	const string		g_sCharacterDataPath = "CharacterData/WizardGirl";
	const float			g_fJumpSpeed = 5f;			//跳躍初速(MoveController重力10)
	const float			g_fDodgeMoveTime = 0.3f;
	const float			g_fDodgeSP = 20f;			//迴避消耗體力
	const float			g_fAttackNextTime = 0.15f;	//連段可預輸入時間
	//==============================================

	public PlayerController() {}

	//==============================================
	//初始化: 順序由各輔助類別的參數決定
	//==============================================
	public void Start(GameObject This, SceneManager SM, WizardGirlManage WGM) {
		g_This = This.transform;
		if((g_SM = SM) == null) {
			Debug.LogError("找不到SceneManager");
		}
		g_WGM = WGM;

		//角色數據(InitData由WizardGirlManage之後呼叫)
		g_CharData = This.GetComponent<CharacterBaseData>();
		g_MagicData = This.GetComponent<PlayerMagicData>();
		//聲音
		g_Sound = This.GetComponent<PlayerSound>();
		g_Sound.InitData(SM, g_CharData);
		//速度表
		g_Data = new CharacterData();
		g_Data.Load(g_sCharacterDataPath);
		//移動
		g_Move = new MoveController();
		g_Move.SetThis(g_This);
		//動畫(Start內會取回本物件)
		g_Ani = new AnimatorController();
		g_Ani.Start(This, SM);
		//特效
		g_Effect = new PlayerEffectPlay();
		// Effect takes Move and Sound, so those are built first. Material, item and IK below take
		// Effect or Ani, which fixes this order.
		g_Effect.Start(g_This, g_CharData, g_MagicData, g_Move, SM, g_Sound);
		//材質
		g_Mat = new PlayerMaterial();
		g_Mat.Start(g_This, g_Effect);
		//道具
		g_PlayerItem = new PlayerItem();
		g_PlayerItem.Start(SM, g_This, g_Effect, g_Sound);
		//輸入
		g_Input = new InputController();
		// Input gets the speed table g_Data, which is loaded above.
		g_Input.Start(This, g_Data, g_CharData, this);
		//IK
		g_IK = new IKController();
		g_IK.Start(g_This, SM, g_Ani);
		//自動瞄準
		g_AutoLock = new AutoLock();
		g_AutoLock.Start(g_This);
		//被動事件
		g_PassiveEvent = new CheckPassiveEvent();
		g_PassiveEvent.InitData(g_This);

		//攝影機(自己在LateUpdate跟隨)
		GameObject CameraRig = GameObject.FindGameObjectWithTag("PlayerCamera");
		// The rig is found by tag. Its Camera child is the view that LateUpdate uses to place
		// AimTarget.
		g_Camera = CameraRig.GetComponent<PlayerCamera>();
		if(g_Camera == null) {
			Debug.LogError("找不到PlayerCamera");
		}
		g_CameraView = CameraRig.transform.FindChild("Camera");
		g_AimTarget = g_This.FindChild("AimTarget");

		g_Status = Status.Normal;
		// Seeding with the current magic keeps the first Update from seeing a change and
		// cancelling a charge.
		g_PreMagic = g_Effect.GetMagicType();
	}
	//==============================================

	//==============================================
	//每偵更新
	//==============================================
	public void Update(float fDeltaTime) {
		g_fDeltaTime = fDeltaTime;
		g_fStatusTime += fDeltaTime;
		UIController UI = g_SM.GetUIController();
		PlayerEffectPlay.Magic Magic = g_Effect.GetMagicType();

		//輸入計算
		g_Input.SetTimeScale(g_SM.GetPlayerTimeScale());
		// Input runs at the player's time scale, which ChargeMax raises to 1.1 for lightning.
		// MoveCal runs before any input getter this frame, so every step below reads this frame's
		// values.
		g_Input.MoveCal();

		//完美迴避倒數
		if(g_fDodgeTime > 0f) {
			// SetDodgeTime opens a perfect-dodge window. While it is above 0, Hit deals no damage.
			// It counts down in player time and stops at 0.
			g_fDodgeTime -= fDeltaTime;
			if(g_fDodgeTime < 0f) {
				g_fDodgeTime = 0f;
			}
		}

		//換魔法時取消原本的蓄力
		if(Magic != g_PreMagic) {
			if(g_CharData.GetCharge() > 0f) {
				CancelCharge(g_PreMagic);
			}
			g_PreMagic = Magic;
		}

		//死亡
		if(g_bDead == false && g_CharData.GetHP() <= 0f) {
			// HP can reach 0 outside Hit. g_bDead keeps Dead from running twice.
			Dead();
		}

		//離地與落地
		bool bSky = g_Move.GetIsSky();
		if(bSky != g_bPreSky) {
			if(bSky) {
				//走出平台
				if(g_Move.GetJump() <= 0f) {
					// Leaving the ground without jump speed means walking off an edge, so the fall
					// animation plays. A jump already played its own animation.
					g_Ani.PlayFall();
				}
			}
			else {
				g_Ani.PlayLand(g_Move.GetHeightLand());
				if(g_Move.GetHeightLand()) {
					g_Effect.PlayHighLandEffect();
				}
				// Landing restores the double jump and the single air attack.
				g_bSkyJumped = false;
				g_bSkyAttacked = false;
			}
			g_bPreSky = bSky;
		}

		//射擊按住
		g_fHoldShot = IsControl(g_Status) ? g_Input.HoldShot() : 0f;

		//狀態
		UpdateStatus(bSky, UI, Magic);

		//移動
		UpdateMove();

		// After death, only the status machine, movement, animation and helper updates run.
		if(g_bDead == false) {
			//魔法切換, 道具欄, 鎖定
			UpdateSelect(UI);
			//蓄力
			UpdateCharge(Magic, UI);
			//被動事件
			UpdatePassiveEvent(UI);
			//回復
			UpdateRecovery(UI);
		}

		//動畫
		bool bAim = IsAim(g_Status);
		// This is the signed angle from body facing to aim direction. Facing yaw 350 and aim yaw
		// 20 give +30.
		float fNorFireAngle = Mathf.DeltaAngle(GetYaw(g_This.forward), GetYaw(GetAimDirection()));
		g_Ani.Update(fDeltaTime, g_fMoveSpeed, g_Move.GetAngle(), g_Input.GetMoveH(), g_Input.GetMoveV(),
					(bAim || g_fHoldShot > 0f) ? 1f : 0f, bAim ? 1f : 0f, g_Move.GetIsSky(), fNorFireAngle,
					g_CharData.IsChargeMax(), g_fHoldShot);
		// Aiming or holding shot sets both weights to 0.2 every frame. Shot raises the IK weight
		// to 0.5 when it fires.
		if(bAim || g_fHoldShot > 0f) {
			g_IK.SetAimIKWeight(0.2f);
			g_Ani.SetNorFireWeight(0.2f);
		}

		//輔助更新
		g_Effect.Update(fDeltaTime);
		g_Mat.Update(fDeltaTime);
		g_IK.Update(fDeltaTime);
		g_AutoLock.Update();
	}
	/// <summary>
	/// Runs every frame, also while player time is 0. Places the AimTarget that the shots fly to:
	/// the perspective-lock target, or 50 units along the camera's view.
	/// </summary>
	public void LateUpdate() {
		if(g_AimTarget == null || g_CameraView == null) {
			return;
		}
		// With a perspective lock, shots fly at the target itself. SetLockTarget sets this field.
		if(g_LockTarget != null) {
			g_AimTarget.position = g_LockTarget.position;
		}
		else {
			g_AimTarget.position = g_CameraView.position + g_CameraView.forward * 50f;
		}
	}
	//==============================================

	//==============================================
	//狀態機
	//==============================================
	void UpdateStatus(bool bSky, UIController UI, PlayerEffectPlay.Magic Magic) {
		// Control and item states have their own handlers. Every other state is a timed action
		// handled below.
		if(IsControl(g_Status)) {
			UpdateControl(bSky, UI, Magic);
			return;
		}
		if(IsUseItem(g_Status)) {
			UpdateUseItem(bSky);
			return;
		}
		//攻擊中預輸入下一段
		if(IsAttack(g_Status) && g_fStatusTime > g_fAttackNextTime && g_Input.GetAttack1KeyDown()) {
			// An attack press only buffers after 0.15 seconds in the step.
			g_bNextAttack = true;
		}
		// Dead never times out. Only SetResurrection and ResetCharacter leave it.
		if(g_Status == Status.Dead || g_fStatusTime < GetStatusTime(g_Status)) {
			return;
		}
		//時間到: 連段下一段或回到一般
		if(g_bNextAttack && g_Status == Status.Attack01_01) {
			// Only steps 1 and 2 chain onward. Step 3, dash and air attacks return to Normal.
			StartAttack(Status.Attack01_02);
		}
		else if(g_bNextAttack && g_Status == Status.Attack01_02) {
			StartAttack(Status.Attack01_03);
		}
		else {
			SetStatus(Status.Normal);
		}
	}

	//各動作狀態的持續時間
	float GetStatusTime(Status S) {
		// Durations are in player-time seconds. A fully buffered three-hit combo lasts 0.5 + 0.5 +
		// 0.7 = 1.7 seconds.
		switch(S) {
			case Status.Brake:
			case Status.Dodge:
			case Status.Hit:
				return 0.4f;
			case Status.PickUp:
			case Status.DiscardItem:
			case Status.DashAttack:
				return 0.6f;
			case Status.Attack01_03:
				return 0.7f;
			case Status.HitFly:
				return 1.2f;
			default:
				return 0.5f;	//Attack01_01, Attack01_02, SkyAttack01
		}
	}

	//一般與瞄準狀態下的操作
	void UpdateControl(bool bSky, UIController UI, PlayerEffectPlay.Magic Magic) {
		//瞄準
		Status AimStatus = Status.Normal;
		// Aim follows the held button every frame, choosing ground or air aim from bSky. Releasing
		// it sets Normal again.
		if(g_Input.HoldAim()) {
			AimStatus = bSky ? Status.AimSky : Status.Aim;
		}
		if(g_Status != AimStatus) {
			SetStatus(AimStatus);
		}

		//衝刺煞車(GetIsBraking一偵只能讀一次)
		if(g_Status == Status.Normal && bSky == false && g_Input.GetIsBraking()) {
			// Braking is checked only in Normal on the ground, so aiming skips it.
			g_Ani.PlayBraking();
			SetStatus(Status.Brake);
			g_Sound.PlayBrakes();
			return;
		}

		//射擊按住時顯示準心, 放開發射
		if(g_Status == Status.Normal) {
			if(g_fHoldShot > 0f) {
				UI.ShowShotAim(true);
			}
			else {
				UI.CloseShowAim();
			}
		}
		// Fire is read in aim states too, and before jump or dodge, so a shot and a jump can
		// happen in the same frame.
		if(g_Input.GetFire()) {
			Shot(Magic, UI);
		}

		//跳躍
		if(g_Input.GetIsJump()) {
			// Jump and dodge return here, so no attack or item starts in that frame.
			Jump(bSky);
			return;
		}
		//迴避
		if(bSky == false && g_Input.GetIsDodge()) {
			Dodge();
			return;
		}
		// Attacks and items need Normal, so aiming blocks them.
		if(g_Status != Status.Normal) {
			return;
		}
		//攻擊
		if(g_Input.GetAttack1KeyDown()) {
			if(bSky) {
				// One air attack per airtime. The flag resets on landing.
				if(g_bSkyAttacked == false) {
					g_bSkyAttacked = true;
					g_Move.SetFloating(0.4f);
					StartAttack(Status.SkyAttack01);
				}
			}
			else if(g_Input.GetMoveSpeed() > g_Data.GetDashAttackSpeed()) {
				// Moving faster than the dash-attack threshold makes a dash attack that keeps the
				// current speed for 0.3.
				float fSpeed = g_Input.GetMoveSpeed();
				StartAttack(Status.DashAttack);
				g_Input.DodgeResetDash();
				g_Move.SetActionMove(g_v3AttackDir, 0f, 0.3f, fSpeed, g_v3AttackDir, false);
			}
			else {
				StartAttack(Status.Attack01_01);
			}
			return;
		}
		// Items work only on the ground.
		if(bSky) {
			return;
		}
		//道具
		if(g_Input.GetIsUseItem()) {
			UseItem(UI.GetItemSelectPos(), UI);
		}
		else if(g_Input.GetIsDiscardItem()) {
			if(g_PlayerItem.DiscardItem(UI.GetItemSelectPos())) {
				g_Ani.PlayDiscardItem();
				SetStatus(Status.DiscardItem);
				g_Sound.PlayItemDiscard();
			}
			else {
				UI.SetPromptMessage(g_SM.GetSystemUI().GetSystemUILanguage().GetPromptDiscardItemNull());
			}
		}
		else {
			int iFast = GetFastItem();
			// The fast-key index must exist in the item bar. The UI selection moves to it before
			// use.
			if(iFast >= 0 && iFast < g_PlayerItem.GetItemSize()) {
				UI.SetItemSelectMove(iFast);
				UseItem(iFast, UI);
			}
		}
	}

	//狀態切換
	void SetStatus(Status NewStatus) {
		// Both aim flags are read before g_Status changes, so SetAimMode runs only when entering
		// or leaving aim.
		bool bAim = IsAim(g_Status);
		bool bNewAim = IsAim(NewStatus);
		g_Status = NewStatus;
		g_fStatusTime = 0f;
		g_bNextAttack = false;
		//進出瞄準
		if(bAim != bNewAim) {
			SetAimMode(bNewAim);
		}
		//非操作狀態中斷未滿的蓄力
		if(IsControl(NewStatus) == false && g_CharData.IsChargeing()) {
			CancelCharge(g_Effect.GetMagicType());
		}
	}

	//進出瞄準模式
	void SetAimMode(bool bAim) {
		UIController UI = g_SM.GetUIController();
		if(UI != null) {
			UI.SetAimStatus(bAim);
		}
		if(bAim) {
			g_Ani.SetBattleStatus(true);
		}
		//蓄力已滿: 雷電地板瞄準, 其他聚焦攝影機
		if(g_CharData.IsChargeMax()) {
			// Entering or leaving aim with a full charge toggles the lightning floor aim or the
			// camera focus, matching what ChargeMax set.
			if(g_Effect.GetMagicType() == PlayerEffectPlay.Magic.Lightning) {
				g_Effect.SetLightningFloorAimEnable(bAim);
			}
			else {
				g_Camera.SetAimMagic(bAim);
			}
		}
	}

	//可操作的狀態
	bool IsControl(Status S) {
		return S == Status.Normal || S == Status.Aim || S == Status.AimSky;
	}
	bool IsAim(Status S) {
		return S == Status.Aim || S == Status.AimSky;
	}
	bool IsUseItem(Status S) {
		return S == Status.UseItemStart || S == Status.UseItemLoop;
	}
	//==============================================

	//==============================================
	//移動
	//==============================================
	void UpdateMove() {
		Vector3 v3Direction = Vector3.zero;
		float fSpeed = 0f;
		Vector3 v3Face = g_This.forward;

		if(g_bScriptMove) {
			//劇本強制移動(輸入關閉中)
			v3Direction = g_v3ScriptMove;
			fSpeed = g_fScriptMoveSpeed;
			v3Face = v3Direction;
			g_bScriptMove = false;
		}
		else if(IsControl(g_Status) || IsUseItem(g_Status)) {
			// Item states still take movement input, so she can walk while using an item.
			v3Direction = g_Input.GetMoveDirection();
			fSpeed = g_Input.GetMoveSpeed();
			// Facing updates only with real movement, so she keeps her last facing when the stick
			// is released.
			if(fSpeed > 0.01f) {
				v3Face = v3Direction;
			}
		}

		//瞄準或按住射擊時面向瞄準方向, 攻擊時面向攻擊方向
		if(IsAim(g_Status) || g_fHoldShot > 0f) {
			v3Face = GetAimDirection();
		}
		else if(IsAttack(g_Status)) {
			v3Face = g_v3AttackDir;
		}
		// A zero facing would turn her to yaw 0 in MoveController.LookAt.
		if(v3Face == Vector3.zero) {
			v3Face = g_This.forward;
		}

		g_fMoveSpeed = fSpeed;
		// Move stores the request and Update applies it with the player delta. Dodge, hit and
		// recoil moves go to g_Move separately as action moves.
		g_Move.Move(v3Direction, fSpeed, v3Face);
		g_Move.Update(g_fDeltaTime);
	}

	//跳躍與二段跳
	void Jump(bool bSky) {
		if(bSky == false) {
			g_Move.Jump(g_fJumpSpeed);
			g_Ani.PlayJump(0.05f, 0f);
			g_Sound.PlayJump();
			g_Sound.PlayVoiceJump01();
		}
		else if(g_bSkyJumpEnable && g_bSkyJumped == false) {
			// The double jump needs SetSkyJumpEnable and can be used once per airtime.
			g_bSkyJumped = true;
			g_Move.Jump(g_fJumpSpeed);
			g_Ani.PlaySkyJump(0.05f, 0f);
			g_Effect.PlaySkyJumpEffect();
			g_Sound.PlayVoiceJump02();
		}
	}

	//迴避: 有方向往前, 無方向後跳
	void Dodge() {
		// When tired, the dodge is blocked and no stamina is spent.
		if(g_CharData.GetIsTired()) {
			return;
		}
		g_CharData.SPLoss(g_fDodgeSP);
		g_Input.DodgeResetDash();
		Vector3 v3Direction = g_Input.GetMoveDirection();
		// With stick input she dodges along it. Otherwise she hops back along -forward while still
		// facing forward.
		if(g_Input.GetMoveSpeed() > 0.01f && v3Direction != Vector3.zero) {
			g_Move.SetActionMove(v3Direction, 0f, g_fDodgeMoveTime, g_Data.GetDodgeSpeedF(), v3Direction, false);
			g_Ani.PlayDodgeForward();
		}
		else {
			g_Move.SetActionMove(-g_This.forward, 0f, g_fDodgeMoveTime, g_Data.GetDodgeSpeedB(), g_This.forward, false);
			g_Ani.PlayDodgeBack();
		}
		SetStatus(Status.Dodge);
		g_Sound.PlayDodge();
	}

	//瞄準方向: 鎖定目標或攝影機前方
	Vector3 GetAimDirection() {
		Vector3 v3Direction = Vector3.zero;
		// The lock direction is used only while a lock target is set. A zero result falls back to
		// the camera forward.
		if(g_LockTarget != null) {
			v3Direction = g_AutoLock.GetTargetDirection();
		}
		if(v3Direction == Vector3.zero) {
			v3Direction = g_Input.GetForward();
		}
		return v3Direction;
	}

	float GetYaw(Vector3 v3Direction) {
		// Returns yaw in degrees from +Z toward +X. For example, (1,0,0) gives 90.
		return Mathf.Atan2(v3Direction.x, v3Direction.z) / Mathf.PI * 180f;
	}
	//==============================================

	//==============================================
	//攻擊
	//==============================================
	bool IsAttack(Status S) {
		return S == Status.Attack01_01 || S == Status.Attack01_02 || S == Status.Attack01_03 ||
			S == Status.DashAttack || S == Status.SkyAttack01;
	}

	void StartAttack(Status AttackStatus) {
		//朝輸入方向附近的敵人攻擊
		Vector3 v3Direction = g_Input.GetMoveSpeed() > 0.01f ? g_Input.GetMoveDirection() : g_This.forward;
		// AutoLock searches near the input direction. If it finds no target, the attack goes
		// straight along that direction.
		g_AutoLock.FindNear(v3Direction);
		g_v3AttackDir = g_AutoLock.GetTargetDirection();
		if(g_v3AttackDir == Vector3.zero) {
			g_v3AttackDir = v3Direction;
		}

		// SetStatus must come before PlayStatusAnimation, which plays the animation named after
		// g_Status.
		SetStatus(AttackStatus);
		PlayStatusAnimation();
		g_Ani.SetBattleStatus(true);
		switch(AttackStatus) {
			case Status.Attack01_01:
				g_Sound.PlayVoiceAttack01();
				break;
			case Status.Attack01_02:
				g_Sound.PlayVoiceAttack02();
				break;
			case Status.Attack01_03:
				g_Sound.PlayVoiceAttack03();
				break;
			// DashAttack and SkyAttack01 share the fourth voice.
			default:
				g_Sound.PlayVoiceAttack04();
				break;
		}
	}

	//攻擊與受擊動畫, 狀態名即動畫名
	void PlayStatusAnimation() {
		// Animator states must carry the Status names, such as Attack01_02 or HitFly. The clip
		// crossfades in 0.05 on layer 0 from its start.
		g_Ani.GetAnimator().CrossFade(g_Status.ToString(), 0.05f, 0, 0f);
	}
	//==============================================

	//==============================================
	//射擊
	//==============================================
	void Shot(PlayerEffectPlay.Magic Magic, UIController UI) {
		g_Ani.SetBattleStatus(true);
		g_IK.SetAimIKWeight(0.5f);
		// A full charge takes the charged branch whatever the MP. Otherwise a normal shot needs MP
		// of at least the magic's cost: cost 10 with MP 10 fires and leaves 0.
		if(g_CharData.IsChargeMax()) {
			//蓄力射擊: 目標先設定, WizardGirlManage.ChargeShot釋放並歸零
			switch(Magic) {
				case PlayerEffectPlay.Magic.Null:
					g_Effect.SetNullChargeTaeger();
					break;
				case PlayerEffectPlay.Magic.Fire:
					Transform[] Lock = UI.GetLockTarget();
					// The UI's first lock entry wins. Without a UI lock list, the perspective-lock
					// target is used.
					g_Effect.SetFireChargeTarget(Lock != null ? Lock[0] : g_LockTarget);
					break;
				case PlayerEffectPlay.Magic.Lightning:
					g_Effect.GetLightningFloorAim();
					g_WGM.LightningChargeShot();
					break;
			}
			// Ice has no case above, so it goes straight to ChargeShot.
			g_WGM.ChargeShot();
			if(Magic == PlayerEffectPlay.Magic.Lightning) {
				g_Effect.SetLightningFloorAimEnable(false);
			}
			g_Sound.PlayVoiceChargeShot(Magic);
		}
		else if(g_CharData.GetMP() >= g_MagicData.GetNormalExp(Magic)) {
			//一般射擊
			g_CharData.MPLoss(g_MagicData.GetNormalExp(Magic));
			UI.UpdatePlayerMP();
			g_Effect.Shot();
			//後座力(GetRecoil為負值)
			g_Move.SetActionMove(-g_This.forward, 0f, 0.1f, -g_Effect.GetRecoil() * 10f, g_This.forward, false);
			// This is a vertical shake with roughness 8 over 0.3, sized by the current magic.
			g_Camera.SetShake(Vector3.up, g_Effect.GetShotShake(), 8f, 0.3f);
			UI.SetAimShotSizeAdd();
			g_Sound.PlayShot(Magic);
		}
		else {
			//魔力不足
			g_Effect.NotShot();
			// With too little MP it returns before any fire animation.
			return;
		}

		if(IsAim(g_Status)) {
			if(Magic == PlayerEffectPlay.Magic.Null) {
				g_Ani.PlayNullFire();
			}
			else {
				g_Ani.PlayFire();
			}
		}
		else {
			g_Ani.PlayNormalFire();
		}
	}
	//==============================================

	//==============================================
	//蓄力
	//==============================================
	void UpdateCharge(PlayerEffectPlay.Magic Magic, UIController UI) {
		//冷卻條恢復
		g_CharData.SetCDAdd(g_MagicData.GetCDSpeed(Magic) * g_fDeltaTime);

		//蓄力鍵: 開始或取消
		if(g_Input.GetIsCharge() && IsControl(g_Status)) {
			// The cooldown bar refills every frame at the magic's rate, charging included. One key
			// both starts and cancels a charge. Starting needs charge enabled, a full cooldown,
			// some MP, and no full charge.
			if(g_CharData.IsChargeing()) {
				CancelCharge(Magic);
			}
			else if(g_bChargeEnable && g_CharData.GetCDScale() >= 1f && g_CharData.GetMP() > 0f && g_CharData.IsChargeMax() == false) {
				g_CharData.SetChargeing();
			}
		}

		if(g_CharData.IsChargeing()) {
			//蓄力中消耗MP
			if(g_bChargeEnable == false || g_CharData.GetMP() <= 0f) {
				CancelCharge(Magic);
				return;
			}
			// SetChargeing runs every frame while charging, and the glow follows GetChargeScale.
			g_CharData.SetChargeing();
			g_Effect.Cohesion();
			g_Ani.SetCharge(true);
			g_Mat.SetGlow(g_CharData.GetChargeScale());
			UI.UpdatePlayerMP();
			if(g_CharData.IsChargeMax()) {
				ChargeMax(Magic);
			}
		}
		else if(g_CharData.IsChargeMax()) {
			//充滿後不瞄準會慢慢淡出, 淡完則失去蓄力
			g_CharData.SetChargeFadeStop(IsAim(g_Status));
			// The fade stops while aiming. Otherwise it grows at the magic's rate until it reaches
			// the charge scale. For example, scale 1 and rate 0.2 per second lose the charge in 5
			// seconds.
			g_CharData.ChargeFadeAdd(g_MagicData.GetChargeFade(Magic) * g_fDeltaTime);
			if(g_CharData.GetChargeScale() - g_CharData.GetChargeFade() <= 0f) {
				CancelCharge(Magic);
			}
		}
	}

	//蓄力充滿(與WizardGirlManage.SetReceiveSoul相同)
	void ChargeMax(PlayerEffectPlay.Magic Magic) {
		g_Mat.SetExposure(10f);
		g_Ani.SetCharge(false);
		// Charging stays disabled until CancelCharge enables it again.
		SetChargeEnable(false);
		g_Effect.CohesionSuccess();
		if(Magic == PlayerEffectPlay.Magic.Ice || Magic == PlayerEffectPlay.Magic.Fire) {
			// Ice and Fire grant body hardness, so hits still take HP but don't interrupt.
			SetBodyHard(true);
		}
		if(Magic == PlayerEffectPlay.Magic.Lightning) {
			g_Camera.SetNormalAimFOV();
			g_Camera.SetLightningMode(true);
			g_Camera.SetFlash(new Color(0.35f, 0.35f, 0.25f), 10f, 2f);
			if(IsAim(g_Status)) {
				g_Effect.SetLightningFloorAimEnable(true);
			}
			// Lightning slows the world to 0.3 while the player runs at 1.1. CancelCharge restores
			// both to 1.
			g_SM.SetWorldTimeScale(0.3f);
			g_SM.SetPlayerTimeScale(1.1f);
		}
		else if(IsAim(g_Status)) {
			g_Camera.SetAimMagic(true);
		}
	}

	//取消蓄力, 並還原充滿時的設定
	void CancelCharge(PlayerEffectPlay.Magic Magic) {
		// This is read before ChargeZero, because the lightning check needs the full-charge state
		// that zeroing clears.
		bool bLightningMode = Magic == PlayerEffectPlay.Magic.Lightning && g_CharData.IsChargeMax();
		g_CharData.ChargeZero();
		g_CharData.SetChargeFadeZero();
		g_Effect.StopCohesion();
		g_Effect.StopCohesionSuccess();
		g_Ani.SetCharge(false);
		g_Mat.SetGlow(0f);
		SetBodyHard(false);
		SetChargeEnable(true);
		g_Camera.SetAimMagic(false);
		if(bLightningMode) {
			g_Effect.SetLightningFloorAimEnable(false);
			g_Camera.SetLightningMode(false);
			g_Camera.SetLightningAimFOV();
			g_SM.SetWorldTimeScale(1f);
			g_SM.SetPlayerTimeScale(1f);
		}
	}
	//==============================================

	//==============================================
	//魔法切換, 道具欄, 鎖定
	//==============================================
	void UpdateSelect(UIController UI) {
		//魔法選單(按住開啟, 放開套用)
		UI.SetMagicSelectEnable(g_Input.HoldSelect());
		//快捷魔法
		if(g_Input.GetSwitchNull()) {
			UI.SwitchMagic(PlayerEffectPlay.Magic.Null);
		}
		else if(g_Input.GetSwitchIce()) {
			UI.SwitchMagic(PlayerEffectPlay.Magic.Ice);
		}
		else if(g_Input.GetSwitchFire()) {
			UI.SwitchMagic(PlayerEffectPlay.Magic.Fire);
		}
		else if(g_Input.GetSwitchLightning()) {
			UI.SwitchMagic(PlayerEffectPlay.Magic.Lightning);
		}

		//道具欄選擇
		int iPos = UI.GetItemSelectPos();
		// A changed selection refreshes the instructions for the newly selected item type.
		if(g_Input.GetIsItemSelectL()) {
			UI.SetItemSelectMove(iPos - 1);
		}
		else if(g_Input.GetIsItemSelectR()) {
			UI.SetItemSelectMove(iPos + 1);
		}
		if(iPos != UI.GetItemSelectPos()) {
			UI.UpdateInstructions(g_PlayerItem.GetSelectItemType(UI.GetItemSelectPos()));
		}

		//遠視鎖定, 沒有目標時UI會重置攝影機
		if(g_Input.GetIsResetCamera()) {
			UI.SetPerspectiveLock(!UI.GetPerspectiveLockEnable());
		}
	}

	//快捷道具鍵, 沒按為-1
	int GetFastItem() {
		// The first pressed key wins, checked in order from 0 to 7.
		if(g_Input.GetFastItem00()) return 0;
		if(g_Input.GetFastItem01()) return 1;
		if(g_Input.GetFastItem02()) return 2;
		if(g_Input.GetFastItem03()) return 3;
		if(g_Input.GetFastItem04()) return 4;
		if(g_Input.GetFastItem05()) return 5;
		if(g_Input.GetFastItem06()) return 6;
		if(g_Input.GetFastItem07()) return 7;
		return -1;
	}
	//==============================================

	//==============================================
	//道具
	//==============================================
	void UseItem(int iIndex, UIController UI) {
		// On failure the status stays unchanged and a prompt shows.
		if(g_PlayerItem.UseItem(iIndex)) {
			// The use time comes from the item now in use, read after PlayerItem.UseItem succeeds.
			g_fUseItemTime = g_SM.GetItemManager().GetUseTime(g_PlayerItem.GetUsingItem());
			g_Ani.SetUseItem(true);
			SetStatus(Status.UseItemStart);
			g_Sound.PlayVoiceItemUse();
		}
		else {
			UI.SetPromptMessage(g_SM.GetSystemUI().GetSystemUILanguage().GetPromptUseItemNull());
		}
	}

	//使用道具: 開始後拿出道具, 持續使用時間後生效
	void UpdateUseItem(bool bSky) {
		// A dodge on the ground breaks off the item use before the item takes effect.
		if(bSky == false && g_Input.GetIsDodge()) {
			StopUseItem();
			Dodge();
			return;
		}
		if(g_Status == Status.UseItemStart) {
			// The start phase lasts 0.3 seconds. SetStatus resets the timer, so the use time
			// counts from the start of the loop.
			if(g_fStatusTime >= 0.3f) {
				SetStatus(Status.UseItemLoop);
			}
			return;
		}
		// Progress from 0 to 1 for the use sound. A use time of 0 counts as done.
		g_Sound.SetItemUseingScale(g_fUseItemTime > 0f ? g_fStatusTime / g_fUseItemTime : 1f);
		if(g_fStatusTime >= g_fUseItemTime) {
			g_PlayerItem.UseItemSuccess();
			g_PlayerItem.CloseHandItem();
			g_Ani.SetUseItem(false);
			SetStatus(Status.Normal);
		}
	}

	//中斷使用道具(道具留在身上)
	void StopUseItem() {
		if(IsUseItem(g_Status) == false) {
			return;
		}
		g_PlayerItem.CloseHandItem();
		g_Effect.StopItemEffect();
		g_Sound.StopItemUseing();
		g_Ani.SetUseItem(false);
	}
	//==============================================

	//==============================================
	//被動事件: 道具、存檔點、提示
	//==============================================
	void UpdatePassiveEvent(UIController UI) {
		PassiveEvent.PassiveEventType Type = PassiveEvent.PassiveEventType.Null;
		Transform EventObject = null;
		// Events are searched only when idle on the ground in normal game status. Otherwise the
		// search stops and the UI gets Null.
		if(g_Status == Status.Normal && g_Move.GetIsSky() == false && g_SM.GetGameStatus() == SceneManager.GameStatus.Normal) {
			g_PassiveEvent.FindPassiveEvent();
			Type = g_PassiveEvent.GetEventType();
			if(Type != PassiveEvent.PassiveEventType.Null) {
				EventObject = g_PassiveEvent.GetEventObject();
			}
		}
		else {
			g_PassiveEvent.StopFind();
		}
		UI.SetPassiveEvent(Type, EventObject);

		//附近道具的選取特效
		if(EventObject != g_PassiveObject) {
			// The item highlight changes only when the nearby object changes, so it isn't replayed
			// every frame.
			g_Effect.CloseItemSelect();
			if(Type == PassiveEvent.PassiveEventType.Item) {
				g_Effect.PlayItemSelect(EventObject);
			}
			g_PassiveObject = EventObject;
		}

		if(EventObject == null || g_Input.GetIsCheck() == false) {
			return;
		}
		SystemUILanguage Language = g_SM.GetSystemUI().GetSystemUILanguage();
		switch(Type) {
			case PassiveEvent.PassiveEventType.Item:
				if(g_PlayerItem.IsVacancy(EventObject.GetComponent<Item>())) {
					g_Ani.PlayPickUp();
					SetStatus(Status.PickUp);
				}
				else {
					UI.SetPromptMessage(Language.GetPromptItemFull());
				}
				break;
			case PassiveEvent.PassiveEventType.SavePoint:
				// The prompt shows only when GameSave reports success.
				if(g_SM.GameSave(EventObject.GetComponent<SavePoint>())) {
					UI.SetPromptMessage(Language.GetPromptSaved());
				}
				break;
			case PassiveEvent.PassiveEventType.Prompt:
				PassiveEventPrompt Prompt = EventObject.GetComponent<PassiveEventPrompt>();
				if(Prompt != null) {
					g_SM.GetSystemUI().SetPassiveEventPrompt(true, Prompt.PromptType);
				}
				break;
		}
	}
	//==============================================

	//==============================================
	//HP/MP/SP每秒回復(%)
	//==============================================
	void UpdateRecovery(UIController UI) {
		// Each stat recovers only while below its maximum. HP and MP gain rate × delta. SP
		// recovers only once its stay time is over.
		if(g_CharData.g_fHPRecovery > 0f && g_CharData.GetHP() < g_CharData.g_fHealthPoints) {
			g_CharData.HPRecovery(g_CharData.g_fHPRecovery * g_fDeltaTime);
			UI.UpdatePlayerHP();
		}
		// The external scale multiplies the base: base 2 with scale 0.5 gives 1 per second.
		float fMPRecovery = g_CharData.g_fMPRecovery * g_fMPRecoveryExternal;
		if(fMPRecovery > 0f && g_CharData.GetMP() < g_CharData.g_fManaPoints) {
			g_CharData.MPRecovery(fMPRecovery * g_fDeltaTime);
			UI.UpdatePlayerMP();
		}
		if(g_CharData.GetIsSPRecoveryStayTime() == false && g_CharData.GetSP() < g_CharData.g_fStaminaPoints) {
			g_CharData.SPRecovery(g_CharData.g_fSPRecovery * g_fDeltaTime);
		}
	}
	//==============================================

	//==============================================
	//受擊與死亡
	//==============================================
	public void Hit(AttackData Data, bool bDodgeSoul) {
		if(g_bDead) {
			return;
		}
		//完美迴避: 不受傷, 迴避時間保留給WizardGirlManage判斷
		if(g_fDodgeTime > 0f) {
			// While the window is open, the hit deals nothing. The MP soul is awarded once per
			// window, because SetDodgeTime clears g_bDodgeSoul.
			if(bDodgeSoul && g_bDodgeSoul == false) {
				g_bDodgeSoul = true;
				// The soul amount is 20% of the strength, rounded up: strength 12 gives 3.
				g_SM.CreateSoul(SoulSystem.SoulType.MP, Data.GetHitPos(), (int)Mathf.Ceil(Data.g_fStrength * 0.2f));
				if(g_bAbsorb) {
					g_Effect.PlayAbsorb();
				}
			}
			return;
		}

		//扣血
		g_CharData.HPLoss(Data.g_fStrength);
		if(Data.GetIsSecond()) {
			g_CharData.HPLoss(Data.GetSecondStrength());
		}
		UIController UI = g_SM.GetUIController();
		UI.UpdatePlayerHP();
		// Death is checked before body hardness, so hardness never prevents dying.
		if(g_CharData.GetHP() <= 0f) {
			Dead();
			return;
		}
		//霸體: 扣血但不中斷
		if(g_bBodyHard) {
			return;
		}

		//手上道具掉落
		if(IsUseItem(g_Status)) {
			g_PlayerItem.BeHit();
			g_Ani.SetUseItem(false);
			g_PlayerItem.CloseHandItem();
		}
		// Any interrupting hit cancels the charge, a full one included.
		CancelCharge(g_Effect.GetMagicType());

		//擊退, 面向攻擊者
		Vector3 v3Direction = Data.GetHitDirection();
		// The direction is flattened onto the ground. A purely vertical hit direction normalizes
		// to zero and falls back to her forward.
		v3Direction.y = 0f;
		v3Direction.Normalize();
		if(v3Direction == Vector3.zero) {
			v3Direction = g_This.forward;
		}
		bool bFly = Data.GetAttackType() == AttackData.AttackType.Fly;
		SetStatus(bFly ? Status.HitFly : Status.Hit);
		PlayStatusAnimation();
		g_Ani.SetBattleStatus(true);
		// She moves along the negated direction for 0.15 at the attack's repulse speed, facing the
		// direction itself.
		g_Move.SetActionMove(-v3Direction, 0f, 0.15f, Data.g_fRepulseMoveSpeed, v3Direction, false);
		if(bFly) {
			g_Sound.PlayVoiceDamagedFly();
		}
		else {
			g_Sound.PlayVoiceDamaged();
		}
	}

	//死亡: 死亡攝影機並開啟死亡選單
	void Dead() {
		// Set first, so the check in Update and any later Hit ignore further damage.
		g_bDead = true;
		if(IsUseItem(g_Status)) {
			StopUseItem();
		}
		CancelCharge(g_Effect.GetMagicType());
		SetStatus(Status.Dead);
		PlayStatusAnimation();
		g_Camera.SetMode(PlayerCamera.CameraMode.Dead, null);
		g_SM.GetUIController().SetPassiveEvent(PassiveEvent.PassiveEventType.Null, null);
		g_SM.DeadReLoad();
		// With int arguments Random.Range excludes the maximum, so the index is 0 or 1.
		g_Sound.PlayDead(Random.Range(0, 2));
	}
	//==============================================

	//==============================================
	//外部呼叫
	//==============================================
	public MoveController GetMove() { return g_Move; }
	public PlayerMaterial GetMaterial() { return g_Mat; }
	public PlayerEffectPlay GetEffect() { return g_Effect; }
	public PlayerItem GetPlayerItem() { return g_PlayerItem; }
	public PlayerSound GetSound() { return g_Sound; }
	public AnimatorController GetAnimatorController() { return g_Ani; }
	public PlayerCamera GetCamera() { return g_Camera; }
	public InputController GetInput() { return g_Input; }
	public Status GetStatus() { return g_Status; }
	//射擊鍵按住(0或1)
	public float GetHoldShot() { return g_fHoldShot; }
	public float GetMoveSpeed() { return g_fMoveSpeed; }
	public bool GetIsDead() { return g_bDead; }
	public bool GetIsAbsorb() { return g_bAbsorb; }
	public bool IsChargeMax() { return g_CharData.IsChargeMax(); }

	//完美迴避
	public float GetDodgeTime() { return g_fDodgeTime; }
	public void SetDodgeTime(float fTime) {
		g_fDodgeTime = fTime;
		// Each new window allows one more soul reward.
		g_bDodgeSoul = false;
	}

	public void SetChargeEnable(bool bEnable) { g_bChargeEnable = bEnable; }
	//霸體
	public void SetBodyHard(bool bBodyHard) { g_bBodyHard = bBodyHard; }
	public void SetMPRecoveryExternal(float fScale) { g_fMPRecoveryExternal = fScale; }
	public void SetPlayerInput(bool bPlayerInput) { g_Input.SetEnable(bPlayerInput); }
	public void SetSkyJumpEnable(bool bEnable) { g_bSkyJumpEnable = bEnable; }
	public void SetAbsorbEnable(bool bEnable) { g_bAbsorb = bEnable; }

	//劇本移動: 0走 1跑 2衝刺, 下次Update執行
	public void MoveCharacter(Vector3 v3Direction, int iMoveSpeedID) {
		g_bScriptMove = true;
		g_v3ScriptMove = v3Direction;
		// Speed IDs: 1 is run, 2 is run plus dash, and any other value walks.
		switch(iMoveSpeedID) {
			case 1:
				g_fScriptMoveSpeed = g_Data.GetRunSpeed();
				break;
			case 2:
				g_fScriptMoveSpeed = g_Data.GetRunSpeed() + g_Data.GetDashSpeed();
				break;
			default:
				g_fScriptMoveSpeed = g_Data.GetWalkSpeed();
				break;
		}
	}

	//回到一般狀態
	public void ResetCharacter() {
		// StopUseItem checks the current status, so it must run before SetStatus(Normal).
		StopUseItem();
		CancelCharge(g_Effect.GetMagicType());
		g_fDodgeTime = 0f;
		g_Move.CancelActionMove();
		g_Move.Stop();
		SetStatus(Status.Normal);
	}

	//復活: 移動時關閉CharacterController
	public void SetResurrection(Vector3 Position, Quaternion Rotation) {
		CharacterController CC = g_Move.GetCharacterController();
		// A CharacterController would override a direct position write, so it is disabled during
		// the teleport.
		CC.enabled = false;
		g_This.position = Position;
		g_This.rotation = Rotation;
		CC.enabled = true;
		// Dead is cleared before ResetCharacter, which sets Normal and so leaves the Dead state.
		g_bDead = false;
		ResetCharacter();
	}

	public void SetPupilSmallWeight(float fWeight) { g_Ani.GetFaceAnimator().SetFloat("fPupilSmall", fWeight); }
	public void SetScriptLookAtTarget(Transform ScriptLookAtTarget) { g_IK.SetScriptLookAtTarget(ScriptLookAtTarget); }
	//劇本開始時取消蓄力(含雷電慢動作)
	public void SetScriptCancelCharge() { CancelCharge(g_Effect.GetMagicType()); }
	//遠視鎖定目標(UI已通知攝影機), null取消
	public void SetLockTarget(Transform Target) {
		// AimTarget, AutoLock and IK all get the same target, and null is passed to all three.
		g_LockTarget = Target;
		g_AutoLock.SetLockTarget(Target);
		g_IK.SetLookAtTarget(false, Target);
	}
	//==============================================
}
