/*
 * Each LateUpdate first scales the frame delta and advances shake and flash. It then locates the
 * player if needed and smooths the focus point. It picks FOV and distance from the player's aim
 * status and computes a target pose for the current mode. Last, it eases from the pose captured at
 * the last SetMode toward that target. The public setters only store fields that the next
 * LateUpdate reads. PlayerController drives most of them: shake on shots, and focus, lightning
 * mode and FOV on charge.
 */
using UnityEngine;

/// <summary>
/// The player's camera rig, on the object tagged "PlayerCamera"; its child "Camera" carries the Unity
/// Camera. LateUpdate follows the player (tag "Player") behind and above, orbits with the camera input,
/// frames a lock target, and moves or cuts to a script camera. Shake offsets the child "Camera"; a flash
/// fades out, and a script light fades over its time. Every timer runs at the time scale from SetTimeScale.
/// </summary>
public class PlayerCamera : MonoBehaviour {
	//==============================================
	//攝影機模式
	public enum CameraMode {
		Normal,			//跟隨玩家(直接切回)
		Script,			//移動到劇本攝影機
		Dead,			//死亡
		PlayerFace,		//玩家臉部特寫
		ScriptNoLerp,	//直接切到劇本攝影機
		LerpNormal,		//慢慢回到跟隨玩家
		ReplyNormal,	//切換後回到跟隨玩家
	}
	//==============================================
	//[攝影機]
	Transform	g_tCamera;				//子物件"Camera"
	Camera		g_Camera;
	/// <summary>
	/// Shake is always added to this rest position and never accumulated, so the child returns
	/// exactly here once the shake ends.
	/// </summary>
	Vector3		g_v3CameraLocal;		//子物件原本的位置
	//[玩家]
	Transform			g_tPlayer;
	WizardGirlManage	g_WGM;
	//[模式]
	CameraMode	g_Mode = CameraMode.Normal;
	Transform	g_tScript;				//劇本攝影機
	Vector3		g_v3StartPos;			//切換模式時的位置
	Quaternion	g_qStartRot;
	/// <summary>
	/// At 1 the rig sits fully at the mode's target pose. SetMode resets it to 0 for blended modes,
	/// and LateUpdate raises it by fDT / g_fBlendTime, so a blend lasts one scaled second.
	/// </summary>
	float		g_fBlend = 1f;			//0~1 切換進度
	const float	g_fBlendTime = 1f;		//切換所需時間
	//[跟隨]
	Vector3		g_v3Focus;				//跟隨點
	float		g_fYaw;
	float		g_fPitch;
	float		g_fDistance;			//一般距離(負值，在後方)
	float		g_fCurDistance;
	const float	g_fHeight = 1.4f;		//跟隨點高度
	const float	g_fDefaultPitch = 15f;
	const float	g_fPitchMin = -30f;
	const float	g_fPitchMax = 60f;
	const float	g_fOrbitSpeed = 120f;	//每秒角度
	const float	g_fFollowSpeed = 15f;	//乘上Config.GetCameraMoveLerp()
	const float	g_fDeadPitch = 50f;
	const float	g_fFaceHeight = 1.3f;
	const float	g_fFaceDistance = 1f;
	const float	g_fRad2Deg = 57.29578f;
	//[鎖定]
	Transform	g_tLock;
	const float	g_fLockSpeed = 5f;
	const float	g_fLockPitch = 10f;		//往下看一點讓玩家入鏡
	//[瞄準]
	float		g_fAimFOV = 60f;
	float		g_fFOV = 60f;
	bool		g_bLightningMode;		//雷電滿充:瞄準時保持第三人稱
	bool		g_bAimMagic;			//聚焦
	const float	g_fNormalFOV = 60f;
	const float	g_fNormalAimFOV = 60f;
	const float	g_fLightningAimFOV = 30f;
	const float	g_fAimMagicScale = 0.75f;
	/// <summary>
	/// Negative like g_fDistance: while aiming, the camera pulls in to 1.5 units behind the focus,
	/// unless lightning mode keeps the normal distance.
	/// </summary>
	const float	g_fAimDistance = -1.5f;
	const float	g_fZoomSpeed = 8f;
	//[震動]
	Vector3		g_v3ShakeDirection;
	float		g_fShakeMagnitude;
	float		g_fShakeRoughness;
	float		g_fShakeSetFadeOut;
	float		g_fShakeFadeOut;
	float		g_fShakeSetFadeIn;
	float		g_fShakeFadeIn;
	float		g_fShakeTime;
	float		g_fShakeRandom;
	bool		g_bShakeRandom;
	bool		g_bShakeLoop;
	//[閃光] 顏色、強度、衰減速度
	Color		g_FlashColor;
	float		g_fFlash;
	float		g_fFlashSpeed;
	//[劇本打光] 顏色、強度、剩餘時間(強度在時間內淡出)
	Color		g_LightColor;
	float		g_fLightIntensity;
	float		g_fLightSetIntensity;
	float		g_fLightSetTime;
	float		g_fLightTime;
	//[時間]
	float		g_fTimeScale = 1f;
	//==============================================

	//==============================================
	void Awake () {
		// g_fBlend starts at 1, so these captured values matter only after SetMode sets them
		// again.
		g_v3StartPos = transform.position;
		g_qStartRot = transform.rotation;
		// The resting and the current distance start equal, so the first frame has no zoom.
		g_fDistance = g_fCurDistance = Config.GetCameraDistance();
		g_tCamera = transform.FindChild("Camera");
		if(g_tCamera == null) {
			Debug.LogError(name + " : 找不到Camera子物件");
			// Returning here leaves g_tCamera and g_Camera null. UpdateShake and the FOV step test
			// for null, so the rig still moves without a camera child.
			return;
		}
		g_Camera = g_tCamera.GetComponent<Camera>();
		g_v3CameraLocal = g_tCamera.localPosition;
	}
	//==============================================

	//==============================================
	//每偵更新
	void LateUpdate () {
		// Every timer below uses this scaled delta, so SetTimeScale(0) freezes follow, orbit,
		// lock, blend, shake, flash and light together.
		float fDT = Time.deltaTime * g_fTimeScale;
		// Shake and flash update before the player check, so they keep running while no player
		// exists yet.
		UpdateShake(fDT);
		UpdateFlash(fDT);

		//玩家晚一點才建立
		if(g_tPlayer == null && FindPlayer() == false) {
			// FindPlayer is retried each frame until an object tagged Player exists. Until then
			// the rig keeps its pose.
			return;
		}
		Vector3 v3Point = g_tPlayer.position + Vector3.up * g_fHeight;
		// Exponential smoothing: with a config factor of 1, speed 15 and fDT 0.02, the focus
		// closes 30% of the gap each frame. Clamp01 stops overshoot at large deltas.
		g_v3Focus = Vector3.Lerp(g_v3Focus, v3Point, Mathf.Clamp01(Config.GetCameraMoveLerp() * g_fFollowSpeed * fDT));

		//瞄準
		bool bAim = false;
		// g_WGM comes from FindPlayer. Without a PlayerController the camera never uses aim
		// framing.
		if(g_WGM.GetPlayerController() != null) {
			PlayerController.Status St = g_WGM.GetPlayerStatus();
			bAim = (St == PlayerController.Status.Aim || St == PlayerController.Status.AimSky);
		}
		float fFOV = g_fNormalFOV;
		float fDistance = g_fDistance;
		if(bAim) {
			// Focus narrows the aim FOV by 0.75, so an aim FOV of 60 becomes 45 degrees.
			fFOV = g_bAimMagic ? g_fAimFOV * g_fAimMagicScale : g_fAimFOV;
			if(g_bLightningMode == false) {
				fDistance = g_fAimDistance;
			}
		}
		// FOV and distance share one factor, so both reach their targets together. At fDT 0.02
		// each closes 16% of its gap per frame.
		float fZoom = Mathf.Clamp01(g_fZoomSpeed * fDT);
		g_fFOV = Mathf.Lerp(g_fFOV, fFOV, fZoom);
		g_fCurDistance = Mathf.Lerp(g_fCurDistance, fDistance, fZoom);
		if(g_Camera != null) {
			g_Camera.fieldOfView = g_fFOV;
		}

		//目標位置
		Vector3 v3Pos = transform.position;
		Quaternion qRot = transform.rotation;
		switch(g_Mode) {
			// The three follow modes differ only in the g_fBlend that SetMode gives them. All of
			// them orbit the focus here.
			case CameraMode.Normal:
			case CameraMode.LerpNormal:
			case CameraMode.ReplyNormal:
				UpdateOrbit(fDT);
				qRot = Quaternion.Euler(g_fPitch, g_fYaw, 0f);
				// g_fCurDistance is negative, so rotating (0,0,d) puts the camera behind and, with
				// positive pitch, above the focus. For example, pitch 15 and distance -3 give
				// about 0.78 up and 2.9 back.
				v3Pos = g_v3Focus + qRot * new Vector3(0f, 0f, g_fCurDistance);
				break;
			case CameraMode.Dead:
				qRot = Quaternion.Euler(g_fDeadPitch, g_fYaw, 0f);
				// Dead ignores orbit input and lock. It looks down at 50 degrees from 1.5 times
				// the resting distance, using the last yaw.
				v3Pos = g_v3Focus + qRot * new Vector3(0f, 0f, g_fDistance * 1.5f);
				break;
			case CameraMode.PlayerFace:
				Vector3 v3Face = g_tPlayer.position + Vector3.up * g_fFaceHeight;
				// The camera sits 1 unit in front of the face and looks back at it, so it turns
				// with the player every frame.
				v3Pos = v3Face + g_tPlayer.forward * g_fFaceDistance;
				qRot = Quaternion.LookRotation(v3Face - v3Pos);
				break;
			case CameraMode.Script:
			case CameraMode.ScriptNoLerp:
				//跟著劇本攝影機(它自己的Animator在動)
				if(g_tScript != null) {
					// With a null script target the pose stays at the rig's current position, so
					// the blend only eases toward where the rig already is.
					v3Pos = g_tScript.position;
					qRot = g_tScript.rotation;
				}
				break;
		}

		//切換過渡
		if(g_fBlend < 1f) {
			// With a blend time of 1 and fDT 0.02, a switch takes 50 frames.
			g_fBlend += fDT / g_fBlendTime;
			if(g_fBlend > 1f) {
				g_fBlend = 1f;
			}
		}
		// Smoothstep 3t²-2t³ eases in and out. A blend of 0.25 gives 0.156, and 0.5 gives 0.5.
		float t = g_fBlend * g_fBlend * (3f - 2f * g_fBlend);
		// Once the blend is 1, t is 1 and the rig takes the target pose directly. The start pose
		// matters only during a switch.
		transform.position = Vector3.Lerp(g_v3StartPos, v3Pos, t);
		transform.rotation = Quaternion.Lerp(g_qStartRot, qRot, t);
	}
	//==============================================
	//找玩家
	bool FindPlayer () {
		GameObject Player = GameObject.FindGameObjectWithTag("Player");
		if(Player == null) {
			return false;
		}
		g_tPlayer = Player.transform;
		g_WGM = Player.GetComponent<WizardGirlManage>();
		// Snapping focus, yaw and pitch behind the player avoids a sweep from the origin on the
		// first followed frame.
		g_v3Focus = g_tPlayer.position + Vector3.up * g_fHeight;
		g_fYaw = g_tPlayer.eulerAngles.y;
		g_fPitch = g_fDefaultPitch;
		return true;
	}
	//==============================================
	//旋轉與鎖定
	void UpdateOrbit (float fDT) {
		// Full stick turns 120 degrees per second. X adds to yaw, and a positive Y input lowers
		// pitch.
		g_fYaw += GameInput.GetCameraX() * g_fOrbitSpeed * fDT;
		g_fPitch -= GameInput.GetCameraY() * g_fOrbitSpeed * fDT;

		if(g_tLock != null) {
			//轉向鎖定目標
			Vector3 v3Dir = g_tLock.position - g_v3Focus;
			// Atan2(x, z) measures yaw from +Z toward +X, matching Unity's Y rotation. A target at
			// (1,0,1) from the focus gives 45.
			float fYaw = Mathf.Atan2(v3Dir.x, v3Dir.z) * g_fRad2Deg;
			// The sign is negated because a positive X rotation looks down. Adding 10 tilts
			// further down to keep the player in frame, so a target level with the focus gives
			// pitch 10.
			float fPitch = -Mathf.Atan2(v3Dir.y, new Vector3(v3Dir.x, 0f, v3Dir.z).magnitude) * g_fRad2Deg + g_fLockPitch;
			float fLock = Mathf.Clamp01(g_fLockSpeed * fDT);
			// DeltaAngle takes the short way, so from yaw 350 toward 10 it turns +20, not -340. At
			// fDT 0.02 the lock closes 10% of the gap per frame.
			g_fYaw += Mathf.DeltaAngle(g_fYaw, fYaw) * fLock;
			g_fPitch = Mathf.Lerp(g_fPitch, fPitch, fLock);
		}
		// The clamp runs after the lock step, so even a target far above or below cannot push
		// pitch outside -30 to 60.
		if(g_fPitch < g_fPitchMin) {
			g_fPitch = g_fPitchMin;
		}
		if(g_fPitch > g_fPitchMax) {
			g_fPitch = g_fPitchMax;
		}
	}
	//==============================================
	//震動(同Shake的算法，時間用g_fTimeScale)
	void UpdateShake (float fDT) {
		if(g_tCamera == null) {
			return;
		}
		Vector3 v3Offset = Vector3.zero;
		// A one-shot shake lasts while its remaining fade time exceeds 0.001. A loop never reduces
		// that time, so after SetShakeLoopStop it fades from the full fade-out time.
		if(g_bShakeLoop || g_fShakeFadeOut > 0.001f) {
			g_fShakeTime += fDT;
			// Fade-in ramps the strength from 0 to 1 over g_fShakeSetFadeIn. A fade-in time of 0
			// gives full strength at once.
			float fFadeIn = g_fShakeSetFadeIn > 0f ? g_fShakeFadeIn / g_fShakeSetFadeIn : 1f;
			float f, fMagnitude;
			if(g_bShakeLoop) {
				f = g_fShakeTime;
				fMagnitude = g_fShakeMagnitude * fFadeIn;
			}
			else {
				// f is the remaining fraction, 1 at the start. It scales both the magnitude and
				// the oscillation phase.
				f = g_fShakeFadeOut / g_fShakeSetFadeOut;
				fMagnitude = g_fShakeMagnitude * f * fFadeIn;
				// The remaining time decays exponentially: with a 0.3 fade and fDT 0.02, each
				// frame removes about 27% of it.
				g_fShakeFadeOut = Mathf.Lerp(g_fShakeFadeOut, 0f, fDT / g_fShakeSetFadeOut * 4f);
			}
			// Cosine of f × roughness × π sets the swing. With roughness 8, f = 1 gives cos 8π = 1
			// and f = 0.9375 gives cos 7.5π = 0.
			fMagnitude *= Mathf.Cos(f * g_fShakeRoughness * Mathf.PI);
			if(g_bShakeRandom) {
				float fR = f * g_fShakeRoughness * g_fShakeRandom;
				// The random phase from SetRandomShake sets z and turns x and y as f changes.
				// Normalizing keeps length 1, so the magnitude alone sets the offset size.
				v3Offset = new Vector3(Mathf.Sin(fR), Mathf.Cos(fR), g_fShakeRandom).normalized * fMagnitude;
			}
			else {
				v3Offset = g_v3ShakeDirection * fMagnitude;
			}
			g_fShakeFadeIn = Mathf.Min(g_fShakeFadeIn + fDT, g_fShakeSetFadeIn);
		}
		//使用者設定的震動強度
		g_tCamera.localPosition = g_v3CameraLocal + v3Offset * Config.GetGameAttackShake();
	}
	//==============================================
	//閃光與劇本打光
	void UpdateFlash (float fDT) {
		// Exponential decay: speed 2 at fDT 0.02 keeps 96% each frame. Below 0.01 the flash snaps
		// to 0 so it ends.
		g_fFlash = Mathf.Lerp(g_fFlash, 0f, g_fFlashSpeed * fDT);
		if(g_fFlash < 0.01f) {
			g_fFlash = 0f;
		}
		//在時間內淡出，時間0:一直亮到下一次設定
		if(g_fLightTime > 0f) {
			// Only a positive time counts down. A time of 0 leaves the intensity where
			// SetScriptLight put it.
			g_fLightTime -= fDT;
			if(g_fLightTime < 0f) {
				g_fLightTime = 0f;
			}
			// The intensity falls linearly with the remaining time. For example, 2 over 1 second
			// gives 1 after 0.5 seconds and 0 at the end.
			g_fLightIntensity = g_fLightSetIntensity * g_fLightTime / g_fLightSetTime;
		}
	}
	//==============================================
	//外部呼叫
	//==============================================
	//模式切換，Target只有劇本模式使用
	public void SetMode (CameraMode Mode, Transform Target) {
		// The target is stored in every mode, but only the Script modes read it.
		g_Mode = Mode;
		g_tScript = Target;
		// Capturing the live pose here starts the next blend from where the rig really is, even in
		// the middle of a blend.
		g_v3StartPos = transform.position;
		g_qStartRot = transform.rotation;
		//Normal與ScriptNoLerp直接切換
		g_fBlend = (Mode == CameraMode.Normal || Mode == CameraMode.ScriptNoLerp) ? 1f : 0f;
	}
	//回到玩家背後並取消鎖定
	public void CameraReset () {
		g_tLock = null;
		if(g_tPlayer != null) {
			// Yaw returns to the player's facing. Without a player, only the lock is cleared.
			g_fYaw = g_tPlayer.eulerAngles.y;
			g_fPitch = g_fDefaultPitch;
		}
	}
	//遠視鎖定，null解除
	public void SetLockTarget (Transform Target) {
		g_tLock = Target;
	}
	//震動 (方向, 波幅大小, 粗糙度, 淡出時間, 淡入時間, 循環)
	public void SetShake (Vector3 v3Direction, float fMagnitude, float fRoughness, float fFadeOutTime, float fFadeInTime = 0f, bool bLoop = false) {
		// The direction is normalized so the magnitude alone sets the size. A zero vector gives no
		// motion.
		g_v3ShakeDirection = v3Direction.normalized;
		g_bShakeRandom = false;
		StartShake(fMagnitude, fRoughness, fFadeOutTime, fFadeInTime, bLoop);
	}
	//隨機方向震動
	public void SetRandomShake (float fMagnitude, float fRoughness, float fFadeOutTime, float fFadeInTime = 0f, bool bLoop = false) {
		g_bShakeRandom = true;
		// Each random shake gets one fixed phase in the range 0 to π.
		g_fShakeRandom = Random.Range(0f, Mathf.PI);
		StartShake(fMagnitude, fRoughness, fFadeOutTime, fFadeInTime, bLoop);
	}
	void StartShake (float fMagnitude, float fRoughness, float fFadeOutTime, float fFadeInTime, bool bLoop) {
		g_fShakeMagnitude = fMagnitude;
		g_fShakeRoughness = fRoughness;
		g_fShakeSetFadeOut = g_fShakeFadeOut = fFadeOutTime;
		g_fShakeSetFadeIn = fFadeInTime;
		// Fade-in and time restart, so a new shake replaces the running one, loops included.
		g_fShakeFadeIn = 0f;
		g_fShakeTime = 0f;
		g_bShakeLoop = bLoop;
	}
	//停止循環震動，之後照淡出時間消失
	public void SetShakeLoopStop () {
		g_bShakeLoop = false;
	}
	//閃光 (顏色, 強度, 衰減速度)
	public void SetFlash (Color Col, float fStrength, float fSpeed) {
		g_FlashColor = Col;
		g_fFlash = fStrength;
		g_fFlashSpeed = fSpeed;
	}
	//劇本打光 (顏色, 強度, 時間)
	public void SetScriptLight (Color Col, float fIntensity, float fTime) {
		g_LightColor = Col;
		g_fLightSetIntensity = g_fLightIntensity = fIntensity;
		g_fLightSetTime = g_fLightTime = fTime;
	}
	//瞄準視野
	public void SetAimFOV (float fFOV) {
		g_fAimFOV = fFOV;
	}
	public void SetLightningAimFOV () {
		g_fAimFOV = g_fLightningAimFOV;
	}
	public void SetNormalAimFOV () {
		g_fAimFOV = g_fNormalAimFOV;
	}
	//雷電滿充模式
	public void SetLightningMode (bool bEnable) {
		g_bLightningMode = bEnable;
	}
	//聚焦
	public void SetAimMagic (bool bEnable) {
		g_bAimMagic = bEnable;
	}
	//時間軸
	public void SetTimeScale (float fTimeScale) {
		// This scales every timer in LateUpdate. A value of 0 freezes them.
		g_fTimeScale = fTimeScale;
	}
	//重新讀取距離設定
	public void ResetCameraNormalDistance () {
		// Only the resting distance changes here. g_fCurDistance eases toward it at the zoom rate.
		g_fDistance = Config.GetCameraDistance();
	}
	//==============================================
}
