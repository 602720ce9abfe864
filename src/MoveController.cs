/*
 * Moves a transform that carries a CharacterController, using requests made between frames. Move
 * and LookAt set direction, speed and facing; SetActionMove queues a timed scripted move; Jump and
 * SetFloating set vertical velocity. Update turns all of this into one CharacterController.Move.
 * SetThis must come first, and Update returns early until a controller and transform exist, the
 * controller is enabled and delta time is positive. Each Update sphere-casts for the floor to
 * decide airborne state, parents the character to any "MoveFloor" it stands on, applies gravity,
 * probes ahead with Push, and then consumes the one-frame requested speed and force push.
 */
using UnityEngine;

public class MoveController
{
	private Transform CharacterPerent;
	/// <summary>
	/// Scaled by speed and delta time each frame; it keeps its last value when no new Move arrives.
	/// </summary>
	private Vector3 g_v3Direction = Vector3.zero;
	private Transform g_This;
	private CharacterController g_Ctrl;
	private Vector3 g_v3Move;

	private Vector3 g_v3ForcePush;
	private Vector3 g_v3Horizontal;

	/// <summary>
	/// Requested speed for one frame. Update zeroes it after use, so movement needs a Move every
	/// frame, while g_fSpeed eases back toward 0.
	/// </summary>
	private float g_fEnterSpeed;
	private float g_fDragMove = 5;
	private float g_fSpeed;
	private float g_fDragRotation = 0.1f;
	private float g_fAngle;

	/// <summary>
	/// Vertical velocity per second. Positive rises, gravity lowers it down to g_fFall, and it is
	/// reset to -3 whenever the character is grounded.
	/// </summary>
	private float g_fJump;
	private float g_fGravity = 10;
	private float g_fFall = -10;
	private bool g_bHeightLand;
	private float g_fFloating;

	private Vector3 g_ActionTrigger = Vector3.zero;

	private float g_fDeltaTime;

	private bool g_bActionMove;
	private Vector3 g_v3ActionDirection;
	private float g_fActionWaitTime;
	private float g_fActionMoveTime;
	private float g_fActionMoveSpeed;
	private bool g_bActionLerpRotation;

	private Vector3 g_v3FloorPoint;
	private bool g_bIsSky;
	private float g_fPreFloorY;
	private float g_fFloorYOffset;
	private float g_fFloorDis = 0.3f;

	private Transform g_BePush;

	public void Update(float fDeltaTime)
	{
		if (g_Ctrl == false ||
			g_This == false)
		{
			return;
		}
		if (g_Ctrl.enabled == false)
		{
			return;
		}
		g_fDeltaTime = fDeltaTime;
		if (g_fDeltaTime <= 0)
		{
			return;
		}

		ActionMove();
		// In the moving phase of an action move, the requested speed applies at once. Otherwise
		// speed eases toward it: with drag 5 and delta 0.02 the lerp factor is 0.1, so speed goes
		// from 0 toward 10 reaching 1 in one frame.
		if (g_bActionMove == true && g_fActionWaitTime <= 0)
		{
			g_fSpeed = g_fEnterSpeed;
		}
		else
		{
			g_fSpeed = Mathf.Lerp(g_fSpeed, g_fEnterSpeed, g_fDeltaTime * g_fDragMove);
		}
		if (g_fSpeed < 0.01f)
		{
			g_fSpeed = 0;
		}

		//------------------------移動 設定------------------------//
		g_v3Move = g_v3Direction * g_fSpeed * g_fDeltaTime;
		g_fEnterSpeed = 0;

		LayerMask Mask = (1 << LayerMask.NameToLayer("Default")) | 
						 (1 << LayerMask.NameToLayer("Floor")) | 
						 (1 << LayerMask.NameToLayer("Character")) | 
						 (1 << LayerMask.NameToLayer("SpecialObject"));

		RaycastHit Hit;

		Vector3 v3Center = g_This.TransformPoint(g_Ctrl.center);
		// This sets v3Center.y equal to the transform's y, so probes start at foot height under
		// the controller's center.
		v3Center.y -= v3Center.y - g_This.transform.position.y;
		// The sphere starts radius+0.25 above the feet with radius+0.05, so its bottom sits 0.2
		// above the feet. Standing on flat floor therefore gives a hit distance of about 0.2, and
		// a miss within 100 counts as distance 100.
		bool bHit = Physics.SphereCast(v3Center + new Vector3(0, g_Ctrl.radius + 0.25f, 0), g_Ctrl.radius + 0.05f, -g_This.up, out Hit, 100, Mask);

		float fFloorDis = 0;
		if (bHit == false)
		{
			fFloorDis = 100;
		}
		else
		{
			fFloorDis = Hit.distance;
		}

		// Hysteresis: an airborne character lands at a floor distance of 0.3 or less, but a
		// grounded one only leaves above 0.42 (0.3 × 1.4). Any positive jump velocity counts as
		// airborne.
		if (g_bIsSky == true)
		{
			g_bIsSky = fFloorDis > g_fFloorDis || g_fJump > 0;
		}
		else
		{
			g_bIsSky = fFloorDis > g_fFloorDis * 1.4f || g_fJump > 0;
		}
		if (g_bIsSky == false)
		{
			g_v3FloorPoint = g_This.position;
		}
		else
		{
			if (bHit == true)
			{
				// While airborne the floor point is the position lowered by the hit distance minus
				// 0.3, or 20 units down when nothing was hit.
				g_v3FloorPoint = new Vector3(g_This.position.x, g_This.position.y - (fFloorDis - g_fFloorDis), g_This.position.z);
			}
			else
			{
				g_v3FloorPoint = new Vector3(g_This.position.x, g_This.position.y - 20, g_This.position.z);
			}
		}
		if (g_fJump < 0)	//角色下落
		{
			Ray Ray = new Ray(v3Center, -g_This.up);
			RaycastHit HitDis;
			bool bHitDis = Physics.Raycast(Ray, out HitDis, 20);
			// A straight ray finding nothing within 0.45 while the sphere still counts as grounded
			// means standing on an edge. Below speed 5 the character slides horizontally away from
			// the sphere hit point at (radius × 10 − offset) per second; during the player's
			// SkyAttack01 it is also treated as airborne.
			if ((bHitDis == false || HitDis.distance > g_fFloorDis * 1.5f) && g_bIsSky == false)	//角色下方為空，往下推
			{
				Vector3 v3Direction = v3Center - Hit.point;
				v3Direction.y = 0;
				float fDis = v3Direction.magnitude;
				v3Direction = v3Direction.normalized;
				if (g_fSpeed < 5)
				{
					g_v3Move += v3Direction * (g_Ctrl.radius * 10 - fDis) * g_fDeltaTime;
				}
				if (g_This.tag == "Player")
				{
					PlayerController.Status Status = g_This.GetComponent<WizardGirlManage>().GetPlayerStatus();
					if (Status == PlayerController.Status.SkyAttack01)
					{
						g_bIsSky = true;
					}
				}
			}
			if (bHit == true)	//角色下方有物體
			{
				CharacterController HitCC = Hit.transform.GetComponent<CharacterController>();
				if (HitCC != null)		//物體為角色
				{
					// When standing within 0.6 on another character, the character is pushed
					// horizontally away from that character's origin at (its radius × 20 − offset)
					// per second.
					if (fFloorDis < 0.6f)
					{
						Vector3 v3Direction = v3Center - Hit.transform.position;
						v3Direction.y = 0;
						float fDis = v3Direction.magnitude;
						v3Direction = v3Direction.normalized;
						g_v3Move += v3Direction * (HitCC.radius * 20 - fDis) * g_fDeltaTime;
						if (g_This.tag == "Player")
						{
							PlayerController.Status Status = g_This.GetComponent<WizardGirlManage>().GetPlayerStatus();
							if (Status == PlayerController.Status.SkyAttack01)
							{
								g_bIsSky = true;
							}
						}
					}
				}
			}
		}

		//------------------------地板處理------------------------//
		Transform PreParent = g_This.parent;
		// On a MoveFloor hit while grounded, the character becomes the platform's child. Otherwise
		// it returns to the "Character" object found in SetThis.
		if (bHit == true && g_bIsSky == false && Hit.transform.tag == "MoveFloor")
		{
			g_This.parent = Hit.transform;
		}
		else
		{
			g_This.parent = CharacterPerent;
		}
		if (g_This.parent != null)
		{
			float fNowFloorY = g_This.parent.position.y;
			// This is how far the parent rose since the last frame, counted only when the parent
			// is unchanged; a parent switch gives 0 that frame. Jump reads this value.
			g_fFloorYOffset = (g_This.parent == PreParent) ? fNowFloorY - g_fPreFloorY : 0;
			g_fPreFloorY = fNowFloorY;
		}
		else
		{
			g_fFloorYOffset = g_fPreFloorY = 0;
		}


		//------------------------重力設定------------------------//
		if (g_fFloating <= 0)
		{
			// Example: jump 5, gravity 10, delta 0.1 gives 4. If a step would pass g_fFall,
			// velocity is clamped there and g_bHeightLand turns true. It stays true until a later
			// step decrements without reaching the limit, such as after grounding resets velocity
			// to -3.
			if (g_fGravity > 0)
			{
				Vector3 v3Gra = new Vector3(0, g_fJump * g_fDeltaTime, 0);
				g_v3Move += v3Gra;

				if (g_fJump > g_fFall)
				{
					g_fJump -= g_fGravity * g_fDeltaTime;
					if (g_fJump < g_fFall)
					{
						g_fJump = g_fFall;
						g_bHeightLand = true;
					}
					else
					{
						g_bHeightLand = false;
					}
				}
			}
		}
		else
		{
			// While the floating time runs down, no vertical velocity is added and gravity does
			// not act.
			g_fFloating -= g_fDeltaTime;
		}

		//------------------------Character Controller 設定------------------------//
		Push();
		// Push already ran on g_v3Move without the force push, so it probes along this frame's own
		// horizontal motion.
		if (g_bIsSky == false)
		{
			g_fJump = -3;
		}

		//------------------------角色方向設定------------------------//
		g_v3Horizontal = g_v3Move;
		// The horizontal move is recorded before the external push, so GetHorizontalMove leaves it
		// out.
		g_v3Horizontal.y = 0;

		g_v3Move += g_v3ForcePush;

		g_Ctrl.Move(g_v3Move);
		// A force push lasts one Move; SetForcePush must be called each frame to keep pushing.
		g_v3ForcePush = Vector3.zero;
	}

	//---------------------------------------移動-----------------------------------------//
	public void Move(Vector3 v3Direction, float fSpeed, Vector3 v3Trigger)
	{
		g_v3Direction = v3Direction;
		g_fEnterSpeed = fSpeed;
		LookAt(v3Trigger);
	}

	public void LookAt(Vector3 v3Trigger)
	{
		// Atan2(x, z) gives a yaw in degrees about Y, with 0 along +Z; a trigger of (1, 0, 0)
		// gives 90.
		float fMoveAn = Mathf.Atan2(v3Trigger.x, v3Trigger.z) / Mathf.PI * 180;
		float fAn = Mathf.Atan2(g_This.forward.x, g_This.forward.z) / Mathf.PI * 180;
		// Unwrapping keeps the gap at 180 or less: target 170 and current -170 differ by 340, so
		// fAn becomes 190 and the turn is 20 degrees.
		if (Mathf.Abs(fMoveAn - fAn) > 180)
		{
			if (fMoveAn < fAn)
			{
				fMoveAn += 360;
			}
			else
			{
				fAn += 360;
			}
		}
		float fdifferenceAn = Mathf.Abs(fMoveAn - fAn);
		if (fAn < fMoveAn)
		{
			// Each call closes delta / g_fDragRotation of the gap without overshooting. With drag
			// 0.1 and delta 0.02 that is 20%, using the delta stored by the last Update.
			fAn += Mathf.Abs(fdifferenceAn * g_fDeltaTime / g_fDragRotation);
			if (fAn > fMoveAn)
			{
				fAn = fMoveAn;
			}
		}
		else
		{
			fAn -= Mathf.Abs(fdifferenceAn * g_fDeltaTime / g_fDragRotation);
			if (fAn < fMoveAn)
			{
				fAn = fMoveAn;
			}
		}
		// The gap still left, divided by 180, so the result lies in -1..1 and its sign gives the
		// turning side.
		g_fAngle = (fMoveAn - fAn) / 180;
		g_This.rotation = Quaternion.Euler(0, fAn, 0);
	}

	public void SetActionMove(Vector3 Direction, float fActionWaitTime, float fActionMoveTime, float fActionMoveSpeed,
		Vector3 Trigger, bool bLerpRotate = false)
	{
		g_bActionMove = true;
		g_v3ActionDirection = Direction;
		g_fActionWaitTime = fActionWaitTime;
		g_fActionMoveTime = fActionMoveTime;
		g_fActionMoveSpeed = fActionMoveSpeed;
		g_ActionTrigger = Trigger;
		g_bActionLerpRotation = bLerpRotate;
	}

	public void CancelActionMove()
	{
		g_bActionMove = false;
	}

	/// <summary>
	/// During the wait, only the timer runs. During the move time, direction and requested speed
	/// are overridden each frame and facing snaps or lerps toward g_ActionTrigger. After that, the
	/// action move turns itself off.
	/// </summary>
	private void ActionMove()
	{
		if (g_bActionMove == false)
		{
			return;
		}
		if (g_fActionWaitTime > 0)
		{
			g_fActionWaitTime -= g_fDeltaTime;
		}
		else if (g_fActionMoveTime > 0)
		{
			g_v3Direction = g_v3ActionDirection;
			g_fEnterSpeed = g_fActionMoveSpeed;
			g_fActionMoveTime -= g_fDeltaTime;
			float fmoveAn = Mathf.Atan2(g_ActionTrigger.x, g_ActionTrigger.z) / Mathf.PI * 180;
			if (g_bActionLerpRotation == true)
			{
				Quaternion TP = Quaternion.Euler(0, fmoveAn, 0);
				g_This.rotation = Quaternion.Lerp(g_This.rotation, TP, g_fDeltaTime * 15);
			}
			else
			{
				g_This.rotation = Quaternion.Euler(0, fmoveAn, 0);
			}
		}
		else
		{
			g_bActionMove = false;
		}
	}

	public void Jump(float fJump)
	{
		g_fJump = fJump;
		// On a rising platform, an upward jump gains the platform's last-frame rise times 60; a
		// rise of 0.05 adds 3.
		if (g_fFloorYOffset > 0 && g_fJump > 0)
		{
			g_fJump += g_fFloorYOffset * 60;
		}
	}

	public void Stop()
	{
		g_fSpeed = g_fEnterSpeed = 0;
	}

	public void SetDragMove(float fDragMove)
	{
		// Clamped to at least 0.05; SetDragRotation does the same, which keeps the LookAt divisor
		// above zero.
		g_fDragMove = fDragMove;
		if (g_fDragMove < 0.05f)
		{
			g_fDragMove = 0.05f;
		}
	}

	public void SetDragRotation(float fDragRotation)
	{
		g_fDragRotation = fDragRotation;
		if (g_fDragRotation < 0.05f)
		{
			g_fDragRotation = 0.05f;
		}
	}

	public void SetThis(Transform This)
	{
		g_This = This;
		g_Ctrl = g_This.GetComponent<CharacterController>();
		// Requires an object tagged "SceneManager" with a child named "Character".
		CharacterPerent = GameObject.FindGameObjectWithTag("SceneManager").transform.FindChild("Character");
	}

	public void Push()
	{
		RaycastHit Hit;
		CharacterController CharacterColliderSetting = g_Ctrl;

		// The capsule's lower point is the center lowered by a full height, and the upper point is
		// that plus one height.
		Vector3 v3LowCenter = g_This.position + CharacterColliderSetting.center + (Vector3.up * -CharacterColliderSetting.height);
		Vector3 v3UpCenter = v3LowCenter + (Vector3.up * CharacterColliderSetting.height);
		LayerMask Mask = (1 << LayerMask.NameToLayer("Character")) | 
						 (1 << LayerMask.NameToLayer("Default")) | 
						 (1 << LayerMask.NameToLayer("SpecialObject"));

		Vector3 moveDire = g_v3Move;
		moveDire.y = 0;
		float fDis = moveDire.magnitude;
		moveDire.Normalize();

		// Casts 0.3 ahead along the horizontal move. A hit enemy is pushed away from this
		// character by this frame's horizontal move length, and any hit object is recorded in
		// g_BePush.
		bool bHitNPC = Physics.CapsuleCast(v3LowCenter, v3UpCenter, CharacterColliderSetting.radius, moveDire, out Hit, 0.3f, Mask);
		if (bHitNPC == true)
		{
			if (Hit.transform.tag == "Enemy")
			{
				NPCManage NM = Hit.collider.GetComponent<NPCManage>();
				if (NM != null)
				{
					NM.SetForcePush((NM.transform.position - g_This.position).normalized, fDis);
				}
			}

			g_BePush = Hit.transform;
		}
		else
		{
			g_BePush = null;
		}
	}

	//---------------------------------------屬性設定-------------------------------------//
	public float GetAngle()
	{
		return g_fAngle;
	}

	public void SetGravity(float fGravity)
	{
		g_fGravity = fGravity;
	}

	public void SetFall(float fFall)
	{
		g_fFall = fFall;
	}

	public float GetFloorYOffset()
	{
		return g_fFloorYOffset;
	}

	public bool GetIsSky()
	{
		return g_bIsSky;
	}

	public float GetJump()
	{
		return g_fJump;
	}

	public float GetMaxFall()
	{
		return g_fFall;
	}

	public bool GetHeightLand()
	{
		return g_bHeightLand;
	}

	public Vector3 GetFloorPoint()
	{
		return g_v3FloorPoint;
	}

	public void SetFloating(float fFloating)
	{
		// A positive jump velocity also marks the character airborne on the next Update.
		g_fFloating = fFloating;
		g_fJump = 1;
	}

	public float GetFloating()
	{
		return g_fFloating;
	}

	public Vector3 GetMove()
	{
		return g_v3Move;
	}

	public Vector3 GetHorizontalMove()
	{
		return g_v3Horizontal;
	}

	public CharacterController GetCharacterController()
	{
		return g_Ctrl;
	}

	public void SetForcePush(Vector3 v3Push)
	{
		g_v3ForcePush = v3Push;
	}

	public Transform GetBePush()
	{
		return g_BePush;
	}
}
