/*
 * Ties one player character's subsystems together behind a single MonoBehaviour that other scripts
 * call into. InitPlayer must run before the first Update. It builds the display, controller, face
 * and attack-collision helpers, initialises the CharacterBaseData component, and caches the move,
 * material, effect, item and sound objects taken from the PlayerController. Each frame, Update
 * drives those helpers with the player's own delta time from the SceneManager. Most public methods
 * forward to one helper. SetReceiveSoul and ChargeShot work as a pair: the first enters the
 * full-charge state and the second leaves it.
 */
using UnityEngine;

public class WizardGirlManage : MonoBehaviour {
	//==============================================
	//Script 
	//[場景]
	SceneManager	g_SM;
	//[玩家控制]
	PlayerController	g_Player;
	//[臉]
	Face_MaskMash	g_FaceMask;
	//[顯示]
	DisplayController	g_Display;
	//[移動]
	MoveController	g_Move;
	//[動畫附攻擊判定]
	AnimAttackCollision	g_AttackCollision;
	//[附加效果]
	PlayerEffectPlay	g_Effect;
	//[角色數據]
	CharacterBaseData	g_CharData;
	//[材質]
	PlayerMaterial	g_Mat;
	//[道具]
	PlayerItem	g_PlayerItem;
	//[聲音]
	PlayerSound	g_Sound;
	//[置心]
	private Transform					g_PlayerCenter;
	//[Delta]
	float								g_fDeltaTime;
	//==============================================

	//==============================================
	// Use this for initialization
	void Start () {}
	//==============================================

	//==============================================
	//初始化玩家資料
	public void InitPlayer(SceneManager SM) {
		// The check only logs and does not return, so setup goes on with this value; the later
		// g_SM.SetPlayerTimeScale call dereferences it.
		if((g_SM = SM) == null) {
			Debug.LogError("找不到SceneManager");
		}
		
		//顯示啟動
		g_Display = new DisplayController();
		g_Display.Start(transform);
		//玩家控制
		g_Player = new PlayerController();
		// The move, material, effect, item and sound references below are all read from this
		// controller after Start, so this call has to come before those getters.
		g_Player.Start(gameObject, g_SM, this);
		//臉
		g_FaceMask = new Face_MaskMash();
		g_FaceMask.Set(transform);
		//移動快取
		g_Move = g_Player.GetMove();
		//動畫附物件碰撞判定
		g_AttackCollision = new AnimAttackCollision();
		g_AttackCollision.Start(transform, g_SM);
		//角色基礎資料並初始化
		g_CharData = GetComponent<CharacterBaseData>();
		g_CharData.InitData(g_SM);
		//角色材質控制快取
		g_Mat = g_Player.GetMaterial();
		//特效
		g_Effect = g_Player.GetEffect();
		//道具
		g_PlayerItem = g_Player.GetPlayerItem();
		//聲音
		g_Sound = g_Player.GetSound();

		// Starts the player at normal speed; the Lightning path in SetReceiveSoul later sets 1.1
		// and ChargeShot sets it back to 1.
		g_SM.SetPlayerTimeScale(1f);

		//置心
		GameObject objCenter = new GameObject();
		objCenter.name = "PlayerCenter";
		g_PlayerCenter = objCenter.transform;
		// Assigning parent keeps the new object's world position, which starts at the origin.
		// Update moves it onto the CharacterController center, so GetCenter is only meaningful
		// after an Update has passed the delta check.
		g_PlayerCenter.parent = transform;
	}
	//==============================================

	//==============================================
	//每偵更新
	void Update () {
		//獲得玩家角色個體時間
		g_fDeltaTime = g_SM.GetPlayerDeltaTime();
		// A zero or negative player delta skips the player, face, attack-collision and center
		// updates for this frame; LateUpdate below still runs.
		if(g_fDeltaTime <= 0f) {
			return;
		}
		
		//玩家更新
		g_Player.Update(g_fDeltaTime);
		//臉
		g_FaceMask.Run();
		//附加攻擊判定
		g_AttackCollision.Update(g_fDeltaTime);
		//置心
		g_PlayerCenter.localPosition = g_Move.GetCharacterController().center;
	}
	void LateUpdate() {
		g_Player.LateUpdate();
	}
	//==============================================
	//玩家特殊函式
	//==============================================
	//設定影子陰影開關
	public void SetShadowSwitch(float fSwitch) {
		g_Mat.SetShadowSwitch(fSwitch);
	}
	//==============================================
	//開啟光刃
	public void OpenWTrail(float fActiveTime) {
		// A full charge turns the trail on for fActiveTime; otherwise it is switched off, passing
		// 0.5f.
		if(g_CharData.IsChargeMax()) {
			g_Effect.SetWTrailActive(true, fActiveTime);
		}
		else {
			g_Effect.SetWTrailActive(false, 0.5f);
		}
	}
	//開啟武器碰撞
	public void OpenAttackCollision(string sRangeName) {
		g_AttackCollision.OpenAttackCollision(sRangeName);
		g_Sound.PlaySwing();

		// The plain swing sound always plays; the charged swing is added only at full charge and
		// depends on the current magic type.
		if(g_CharData.IsChargeMax()) {
			g_Sound.PlayChargeSwing(g_Effect.GetMagicType());
		}
	}
	//死前飛行
	public void Fly(float fFly) {
		g_Move.Jump(fFly);
	}
	//第二種子彈攻擊
	public void ChargeShot() {
		Vector3 MoveVelocity;

		//轉向角度判斷
		MoveVelocity = transform.forward;

		// Null and Fire push the character opposite its facing, and Ice does nothing extra.
		// Lightning undoes the slowdown and lightning camera mode set in SetReceiveSoul, returning
		// world and player time scales from 0.3 and 1.1 to 1.
		switch(g_Effect.GetMagicType()) {
			case PlayerEffectPlay.Magic.Null:
				g_Move.SetActionMove(-MoveVelocity, 0.0f, 0.4f, 3f, MoveVelocity, false);
				break;
			case PlayerEffectPlay.Magic.Ice:
				break;
			case PlayerEffectPlay.Magic.Fire:
				g_Move.SetActionMove(-MoveVelocity, 0.0f, 0.4f, 3f, MoveVelocity, false);
				break;
			case PlayerEffectPlay.Magic.Lightning:
				GetCamera().SetLightningAimFOV();
				g_SM.SetWorldTimeScale(1f);

				g_SM.SetPlayerTimeScale(1f);
				g_Player.GetCamera().SetLightningMode(false);
				break;
			default:
				Debug.Log("錯誤");
				break;
		}

		//音波
		g_SM.CreateSoundWave(GetCenter(), 50f, SceneManager.SoundWaveType.Battle);

		//抖動
		GetCamera().SetShake(new Vector3(0f, 1f, 0f), 0.3f, 8f, 1f, 0f, false);

		//釋放
		g_Effect.Shot();
		
		//材質
		g_Mat.SetExposure(5f);
		
		//歸零
		g_CharData.ChargeZero();
		// After the shot the charge, cooldown and charge fade are cleared, so a new charge starts
		// from zero.
		g_CharData.SetCDZero();
		//充電淡出歸零
		g_CharData.SetChargeFadeZero();
		//取消鎖定
		g_SM.GetUIController().CancelLock();
		//地板的光圈歸零
		g_Mat.SetGlow(0f);
		
		// Clears the body-hard state that SetReceiveSoul sets for Ice and Fire at full charge.
		g_Player.SetBodyHard(false);
		//允許再次蓄力, 關閉聚焦攝影機(SetReceiveSoul充滿時設定)
		g_Player.SetChargeEnable(true);
		// Re-enables charging and the aim camera state that SetReceiveSoul disabled and enabled
		// when the charge filled.
		g_Player.GetCamera().SetAimMagic(false);
	}
	//雷電攻擊
	public void LightningChargeShot() {
		// Unlike ChargeShot, this plays only exposure, shake and effect, and leaves the charge and
		// time scales untouched.
		g_Mat.SetExposure(4f);
		GetCamera().SetShake(new Vector3(0f, 1f, 0f), 0.15f, 4f, 0.5f, 0f, false);
		g_Effect.LightningChargeShot();
	}
	//==============================================
	//角色遭受的迴避與迴避成功
	public bool Hit(AttackData Data, bool bDodgeSoul = true) {
		// The hit is always passed to the controller first. The result is false when dodge time is
		// still positive afterwards (a perfect dodge, with its sound), and true otherwise.
		g_Player.Hit(Data, bDodgeSoul);
		if(g_Player.GetDodgeTime() > 0f) {
			//完美迴避
			g_Sound.PlayPerfectDodge();
			return false;
		}
		return true;
	}
	//==============================================
	//時間壓縮控制
	public void SetTimeScale(float fTimeScale, bool bEffect = true) {
		//角色本體與攝影機
		g_Player.GetAnimatorController().SetTimeScale(fTimeScale);
		g_Player.GetCamera().SetTimeScale(fTimeScale);
		// The animator and camera are always rescaled; effects and sound follow only when bEffect
		// is true.
		if(bEffect == false) {
			return;
		}
		g_Effect.SetTimeScale(fTimeScale);
		g_Sound.SetTimeScale(fTimeScale);
	}
	//==============================================
	//取得玩家控制
	public PlayerController GetPlayerController() {
		return g_Player;
	}
	//取得玩家顯示
	public DisplayController GetDisplayController() {
		return g_Display;
	}
	public GameObject GetThis() {
		return gameObject;
	}
	//==============================================
	//迴避判定
	//==============================================
	//設定迴避
	public void SetDodgeTime() {
		// Opens a 0.275f dodge window that GetIsDodgeTime and Hit read back while it stays above
		// zero.
		g_Player.SetDodgeTime(0.275f);
	}
	//是否迴避判定中
	public bool GetIsDodgeTime() {
		if(g_Player.GetDodgeTime() > 0f) {
			return true;
		}
		return false;
	}
	//取得該角色攝影機
	public PlayerCamera GetCamera() {
		return g_Player.GetCamera();
	}
	//==============================================
	//與玩家有關的資料
	public Vector3 GetCenter() {
		return g_PlayerCenter.position;
	}
	public Vector3 GetOriginalCenter() {
		// A fixed offset, independent of the CharacterController center that GetCenter tracks.
		return new Vector3(0, 0.7f, 0);
	}
	public float GetRadius() {
		CharacterController v = GetComponent<CharacterController>();
		if(v != null) {
			return v.radius;
		}
		// With no CharacterController on the object, the radius is reported as 0.
		return 0;
	}
	public bool IsChargeMax() {
		return g_Player.IsChargeMax();
	}
	//是否吸收模式
	public bool IsAbsorb() {
		return g_Player.GetIsAbsorb();
	}
	//取得魔法種類
	public PlayerEffectPlay.Magic GetMagicType() {
		return g_Effect.GetMagicType();
	}
	public PlayerEffectPlay GetEffect() {
		return g_Effect;
	}
	//取得角色基礎資料指標
	public CharacterBaseData GetCharacterBaseData() {
		return g_CharData;
	}
	//是否升天中
	public bool IsSky() {
		return g_Move.GetIsSky();
	}
	//==============================================
	//道具相關
	//==============================================
	//拾取道具
	public void AniPickUp() {
		if(g_PlayerItem.PickUp() == true) {
			// Japanese places the item name before the "got" prompt; every other language places
			// the prompt first. The failure message below is a fixed literal rather than taken
			// from the language table.
			if(Config.iSystemLanguage == (int)SystemLanguage.Japanese) {
				g_SM.GetUIController().SetPromptMessage(g_SM.GetItemManager().GetItemName(g_PlayerItem.GetItemData().GetItemType()) + g_SM.GetSystemUI().GetSystemUILanguage().GetPromptGot());
			}
			else {
				g_SM.GetUIController().SetPromptMessage(g_SM.GetSystemUI().GetSystemUILanguage().GetPromptGot() + g_SM.GetItemManager().GetItemName(g_PlayerItem.GetItemData().GetItemType()));
			}

		}
		else {
			g_SM.GetUIController().SetPromptMessage("沒撿到任何道具");
		}
	}
	//顯示手持道具
	public void ShowHandItem() {
		g_PlayerItem.ShowHandItem();
	}
	//丟掉道具
	public void DiscardItem() {
		g_PlayerItem.DiscardItemSuccess();
	}
	//==============================================
	//行走相關
	//==============================================
	public void LDashSmoke() {
		g_Effect.PlayDashSmoke(false);
		// Both dash-smoke sides also play a footstep at full volume.
		g_Sound.PlayFootsteps(1f);
	}
	public void RDashSmoke() {
		g_Effect.PlayDashSmoke(true);
		g_Sound.PlayFootsteps(1f);
	}
	public void SoundFootsteps(float fVolume = 1f) {
		// Footsteps play only above a move speed of 0.01, so a call while standing still is
		// silent.
		if(g_Player.GetMoveSpeed() > 0.01f) {
			g_Sound.PlayFootsteps(fVolume);
		}
	}
	public void SoundHitDown() {
		g_Sound.PlayHitDown();
	}
	//==============================================
	//衝刺與煞車動畫使用
	//==============================================
	public void BrakeSmoke() {
		g_Effect.PlayBrakeSmoke();
	}
	public void DashAttackSmoke() {
		g_Effect.PlayDashAttackSmoke();
	}
	//==============================================
	//本身附加攻擊碰撞
	//==============================================
	public void Attack01_03Collision() {
		g_Effect.PlayAttack01_03Collision();
		g_Sound.PlayHit(PlayerSound.HitSoundType.Wall);
	}
	//==============================================
	//滑行
	//==============================================
	public void SlipDropItem() {
		// Slipping drops the held item: it is treated as hit, the animator stops using it, and the
		// hand model is hidden.
		g_PlayerItem.BeHit();
		g_Player.GetAnimatorController().SetUseItem(false);
		g_PlayerItem.CloseHandItem();
	}
	public void SlipSmoke() {
		g_Effect.PlayHighLandEffect();
		// Emits a radius-10 footstep wave, smaller than the radius-50 battle wave from ChargeShot.
		g_SM.CreateSoundWave(GetCenter(), 10, SceneManager.SoundWaveType.Footstep);
	}
	//==============================================
	//數據更新
	//==============================================
	//回血
	public void SetHPRecovery(float iRecovery) {
		// Recovery updates the HP bar with true, while the max-increase methods below call the
		// same UI update without that flag.
		g_CharData.HPRecovery(iRecovery);
		g_SM.GetUIController().UpdatePlayerHP(true);
	}
	//回魔
	public void SetMPRecovery(float iRecovery) {
		g_CharData.MPRecovery(iRecovery);
		g_SM.GetUIController().UpdatePlayerMP(true);
	}
	//回體
	public void SetSPRecovery(float iRecovery) {
		g_CharData.SPRecovery(iRecovery);
		g_SM.GetUIController().UpdatePlayerSP(true);
	}
	//HP最大值增加
	public void SetHPMaxAdd(float fAdd) {
		g_CharData.HPMaxAdd(fAdd);
		g_SM.GetUIController().UpdatePlayerHP();
	}
	//MP最大值增加
	public void SetMPMaxAdd(float fAdd) {
		g_CharData.MPMaxAdd(fAdd);
		g_SM.GetUIController().UpdatePlayerMP();
	}
	//SP最大值增加
	public void SetSPMaxAdd(float fAdd) {
		g_CharData.SPMaxAdd(fAdd);
		g_SM.GetUIController().UpdatePlayerSP();
	}
	//==============================================
	//吃靈魂
	//==============================================
	public void SetReceiveSoul(SoulSystem.SoulType SoulType, float Quality) {
		// Soul types other than HP, MP and Money fall through with no effect.
		switch(SoulType) {
			case SoulSystem.SoulType.HP:
				g_Mat.SetReceiveSoul();
				// The soul glow plays even when the player is dead, but HP is restored only while
				// alive with HP above zero.
				if(GetIsDead() == false && g_CharData.GetHP() > 0f) {
					g_CharData.HPRecoveryVal(Quality);
					g_SM.GetUIController().UpdatePlayerHP(true);
				}
			break;
			case SoulSystem.SoulType.MP:
				// While charging, MP souls feed the charge instead of MP, scaled by 1.2; for
				// example, Quality 10 adds 12. The full-charge block is outside the alive check,
				// so it can fire even when dead.
				if(g_CharData.IsChargeing()) {
					if(GetIsDead() == false) {
						g_CharData.SetChargeAdd(Quality * 1.2f);
						g_Mat.SetGlow(g_CharData.GetChargeScale());
					}
					//蓄力增加
					if(g_CharData.IsChargeMax()) {
						//充滿發光
						g_Mat.SetExposure(10f);
						//禁止充電
						g_Player.GetAnimatorController().SetCharge(false);
						// Charging stays disabled until ChargeShot sets it back to true.
						g_Player.SetChargeEnable(false);

						//禁止充電時魔法陣的特效
						g_Effect.CohesionSuccess();
						
						//移動吸附
						if(g_Effect.GetMagicType() == PlayerEffectPlay.Magic.Ice || g_Effect.GetMagicType() ==PlayerEffectPlay.Magic.Fire) {
							// Only Ice and Fire set body-hard; ChargeShot clears it.
							g_Player.SetBodyHard(true);
						}
					
						//雷電切換第三人稱
						if(g_Effect.GetMagicType() == PlayerEffectPlay.Magic.Lightning) {
							g_Player.GetCamera().SetNormalAimFOV();
							g_Player.GetCamera().SetLightningMode(true);
							g_SM.GetCameraController().SetFlash(new Color(0.35f, 0.35f, 0.25f), 10f, 2f);
							// The lightning floor aim is enabled only when the status is Aim or
							// AimSky at the moment the charge fills.
							if(g_Player.GetStatus() == PlayerController.Status.Aim || g_Player.GetStatus() == PlayerController.Status.AimSky) {
								g_Effect.SetLightningFloorAimEnable(true);
							}
							// Slows the world to 0.3 while the player runs at 1.1; ChargeShot's
							// Lightning case restores both to 1.
							g_SM.SetWorldTimeScale(0.3f);
							g_SM.SetPlayerTimeScale(1.1f);
						}
						//聚焦攝影機
						else {
							if(g_Player.GetStatus() == PlayerController.Status.Aim || g_Player.GetStatus() == PlayerController.Status.AimSky) {
								g_Player.GetCamera().SetAimMagic(true);
							}
						}
					}
				}
				else {
					if(GetIsDead() == false) {
						g_CharData.MPRecoveryVal(Quality);
						g_SM.GetUIController().UpdatePlayerMP(true);
					}
				}
				// The glow plays once per MP soul, whichever branch ran.
				g_Mat.SetReceiveSoul();
			break;
			case SoulSystem.SoulType.Money:
				g_Mat.SetReceiveSoul();
				// The cast truncates toward zero, so a Quality of 2.9 changes money by 2.
				g_PlayerItem.SetChangeMoney((int)Quality);
				g_SM.GetUIController().SetMoney(g_PlayerItem.GetMoney());
				break;
		}
	}
	//==============================================
	//==============================================
	//取回基礎操作資訊
	//==============================================
	//取回玩家道具物件
	public PlayerItem GetPlayerItem() {
		return g_PlayerItem;
	}
	//材質物件取回
	public PlayerMaterial GetPlayerMaterial() {
		return g_Mat;
	}
	//玩家狀態
	public PlayerController.Status GetPlayerStatus() {
		return g_Player.GetStatus();
	}
	//輸入控制
	public InputController GetInput() {
		return g_Player.GetInput();
	}
	//是否充電中
	public bool GetIsChangeing() {
		return g_CharData.IsChargeing();
	}
	//設置MP外部回復
	public void SetMPRecoveryExternal(float fMPRecovery) {
		g_Player.SetMPRecoveryExternal(fMPRecovery);
	}
	//按鈕輸入設定開關
	public void SetPlayerInput(bool bPlayerInput) {
		g_Player.SetPlayerInput(bPlayerInput);
	}
	//取回動態控制
	public AnimatorController GetPlayerAnimCon() {
		return g_Player.GetAnimatorController();
	}
	public MoveController GetMoveController() {
		return g_Move;
	}
	//強制移動
	public void MoveCharacter(Vector3 v3Direction, int iMoveSpeedID) {
		g_Player.MoveCharacter(v3Direction, iMoveSpeedID);
	}
	public void ResetCharacter() {
		g_Player.ResetCharacter();
	}
	
	//設定復活
	public void SetResurrection(Vector3 Position, Quaternion Rotation) {
		g_Player.SetResurrection(Position, Rotation);
	}
	//設定天空跳躍開關
	public void SetSkyJumpEnable(bool bEnable) {
		g_Player.SetSkyJumpEnable(bEnable);
	}
	//吸收模式
	public void SetAbsorbEnable(bool bEnable) {
		g_Player.SetAbsorbEnable(bEnable);
	}
	//切換膚色
	public void SetSkin(int i) {
		// 0 shows accessories and 1 hides them; any other value leaves them unchanged.
		switch(i) {
			case 0:
				g_Display.SetAccessoriesEnable(true);
				break;
			case 1:
				g_Display.SetAccessoriesEnable(false);
				break;
		}
	}
	//設定瞳孔大小
	public void SetPupilSmallWeight(float fWeight) {
		g_Player.SetPupilSmallWeight(fWeight);
	}
	//設定劇本看向目標
	public void SetScriptLookAtTarget(Transform ScriptLookAtTarget) {
		g_Player.SetScriptLookAtTarget(ScriptLookAtTarget);
	}
	//設定劇本取消蓄力
	public void SetScriptCancelCharge() {
		g_Player.SetScriptCancelCharge();
	}
	//玩家GG與否
	public bool GetIsDead() {
		// Either the controller's own dead flag or HP at or below zero counts as dead.
		return g_Player.GetIsDead() || g_CharData.GetHP() <= 0;
	}
	//設定鎖定目標
	public void SetLockTarget(Transform Target) {
		g_Player.SetLockTarget(Target);
	}
	//==============================================
	//==============================================
	//動畫事件
	//==============================================
	public void NewEvent() {
		// Any call logs an error.
		Debug.LogError("NewEvent");
	}
}
