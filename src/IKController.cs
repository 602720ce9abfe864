/*
 * Drives three FinalIK solvers found on a child named IK: an AimIK, a LookAtIK for the head and a
 * CCDIK for the hair. Start must run first to find them. Update fades the aim weight in while the
 * stay time set by SetAimIKWeight lasts and out after it. It also eases a detached look object
 * toward the chosen look target or a default point, fades a weight shared by the look and hair
 * solvers, and places the hair target from the head angle. SetLookAtTarget and
 * SetScriptLookAtTarget choose the look target, and a script target returns after a pause.
 */
using UnityEngine;
using System;

public class IKController
{
	private Transform g_Transform;

	//Animator
	AnimatorController g_Ani;

	//AimIK
	private RootMotion.FinalIK.AimIK g_AimIK;
	float g_fAimIKWeight;
	float g_fAimIKStayTime;
	
	//看IK
	private RootMotion.FinalIK.LookAtIK g_LookAtIK;
	float g_fLookAtWeight;
	private Transform g_IKRoot;					//IK設定
	private Transform g_LookAtOriginal;			//預設看IK方向
	private Transform g_LookAtTarget;			//是否啟用看IK方向
	private Transform g_ScriptLookAtTarget;		//劇本高先權4
	private Transform g_LookAtObject;			//看IK目標
	
	//頭髮Ik
	private RootMotion.FinalIK.CCDIK g_HairIK;
	
	//看向的方向
	Transform g_HeadDirection;
	
	//頭髮方向
	Transform g_HairTarget;
	
	//暫停時間
	const float g_fScriptStopTime = 2f;
	/// <summary>
	/// Seconds left before the script target may replace an empty look target; Update counts it
	/// down only while no look target is set.
	/// </summary>
	float g_fScriptStopTimeVal;
	
	public IKController ()
	{}
		
	public void Start ( Transform trans, SceneManager SM, AnimatorController Ani )
	{
		g_Transform = trans;
		if ( g_Transform == null )
		{
			Debug.LogError ( "IKController.Start錯誤" );
			return;
		}
	
		g_Ani = Ani;
		
		g_IKRoot = Common.FindChild ( g_Transform, "IK" );
	
		// 假如找到IK
		if ( g_IKRoot != null )
		{
			//抓取IK相關物件
			g_AimIK = g_IKRoot.GetComponent <RootMotion.FinalIK.AimIK> ();
			// g_fAimIKWeight keeps its current value here, which is zero for a new instance.
			g_AimIK.solver.SetIKPositionWeight ( g_fAimIKWeight );

			g_LookAtIK = g_IKRoot.GetComponent <RootMotion.FinalIK.LookAtIK> ();
			g_LookAtIK.solver.SetLookAtWeight ( g_fLookAtWeight = 0 );

			//取得看向的
			g_LookAtOriginal = g_IKRoot.FindChild ("LookAtTarget");
			g_LookAtTarget = null;
			g_LookAtObject = g_LookAtOriginal.FindChild ( "Target" );
			// Detaching the look object puts it in world space, so it does not move with the
			// character and Update can ease it toward targets.
			g_LookAtObject.parent = null;

			//取得看的方向
			g_HeadDirection = Common.FindChild ( g_Transform, "HeadDirect" );
			
			//頭髮IK
			g_HairIK = g_IKRoot.GetComponent <RootMotion.FinalIK.CCDIK> ();
			g_HairIK.solver.SetIKPositionWeight ( 0 );

			g_HairTarget = g_IKRoot.FindChild ( "HairTarget" );
		}
		else
		{
			//找不到IK相關物件
			Debug.LogError ( "AimIK讀取失敗" );
		}
	}

	/*==============================================================*/
	//執行Aim有關(找對手對準用)
	/*==============================================================*/
	public void Update ( float DeltaTime )
	{
		// A zero or negative step freezes all weights and positions for that call.
		if ( DeltaTime <= 0 )
		{
			return;
		}

		float AngleHeadAndTarget = 0f;

		if ( g_fAimIKStayTime <= 0 )
		{
			if ( g_fAimIKWeight > 0 )
			{
				// The aim weight falls at 2 per second and rises at 10, so it reaches full weight
				// in 0.1 seconds and releases in 0.5.
				g_fAimIKWeight -= DeltaTime*2;
				if ( g_fAimIKWeight < 0 )
				{
					g_fAimIKWeight = 0;
				}
				g_AimIK.solver.SetIKPositionWeight ( g_fAimIKWeight );
			}
		}
		else
		{
			if ( g_fAimIKWeight < 1 )
			{
				g_fAimIKWeight += DeltaTime*10;
				if ( g_fAimIKWeight > 1 )
				{
					g_fAimIKWeight = 1;
				}
				g_AimIK.solver.SetIKPositionWeight ( g_fAimIKWeight );
			}
			g_fAimIKStayTime -= DeltaTime;
		}

		AngleHeadAndTarget = Common.XAxisDegreeBetween2Vector ( g_Transform.forward, g_HeadDirection.forward );

		Vector3 direction = g_LookAtObject.position - g_HeadDirection.position;
		direction.Normalize ();
		float angleX = Common.XAxisDegreeBetween2Vector ( g_Transform.forward, direction );
		float angleY = Common.YAxisDegreeBetween2Vector ( g_Transform.forward, direction );
		//假如有指定注視目標
		if ( g_LookAtTarget != null )
		{
			//物件漸近到指定目標
			g_LookAtObject.position = Vector3.Lerp ( g_LookAtObject.position, g_LookAtTarget.position, DeltaTime ); 

			//檢查看目前目標的動畫是不是Battle
			if ( g_Ani.GetBattleStatus () )
			{
				g_Ani.SetBattleStatus ( true );
			}

			//檢查如果角度差不多就給予權
			if ( Mathf.Abs ( angleX ) < 150 && Mathf.Abs ( angleY ) < 150 )
			{
				if ( g_fLookAtWeight < 1 )
				{
					g_fLookAtWeight += DeltaTime*2;
					if ( g_fLookAtWeight > 1 )
					{
						g_fLookAtWeight = 1;
					}
				}
			}
			//太差就抽離
			else
			{
				g_fLookAtWeight = Mathf.Lerp ( g_fLookAtWeight, 0, DeltaTime*2 );
			}
			g_LookAtIK.solver.SetLookAtWeight ( g_fLookAtWeight );
			g_HairIK.solver.SetIKPositionWeight ( g_fLookAtWeight );
		}
		//取得預設的看目標
		else
		{
			//物件漸近到指定目標
			g_LookAtObject.position = Vector3.Lerp ( g_LookAtObject.position, g_LookAtOriginal.position, DeltaTime ); 
			
			//從角度問題就使用原始數值
			if ( g_fLookAtWeight > 0 )
			{
				g_fLookAtWeight -= DeltaTime*2;
				if ( g_fLookAtWeight < 0 )
				{
					g_fLookAtWeight = 0;
				}
				g_LookAtIK.solver.SetLookAtWeight ( g_fLookAtWeight );
				g_HairIK.solver.SetIKPositionWeight ( g_fLookAtWeight );
			}

			// 假如劇本備用目標不為空的
			if ( g_ScriptLookAtTarget != null )
			{
				// 假如停頓時間<= 0
				if ( g_fScriptStopTimeVal <= 0 )
				{
					// 設定看向目標為劇本備用
					g_LookAtTarget = g_ScriptLookAtTarget;
				}
				else
				{
					// 減少停聽時間
					g_fScriptStopTimeVal -= DeltaTime;
				}
			}
		}
		
		float tx = 0f;
		float ty = 0f;
		//戰鬥
		if ( g_Ani.GetBattleStatus () )
		{
			// Example in battle with an angle of 30: tx is 0.5 and ay is 40, so ty clamps to 1.
			// Out of battle the same angle gives tx 0 and ty 1, and an angle of -15 gives ty -0.5.
			tx = Mathf.Clamp01 ( AngleHeadAndTarget / 60 );
			float ay = AngleHeadAndTarget + 10;
			if ( ay > 0 )
			{
				ty = Mathf.Clamp01 ( ay/30 );
			}
			else
			{
				ty = -Mathf.Clamp01 ( Mathf.Abs ( ay )/30 );
			}
			g_HairTarget.localPosition = new Vector3(tx, ty, -0.75f);
		}
		//非戰鬥
		else
		{
			if ( AngleHeadAndTarget > 0)
			{
				ty = Mathf.Clamp01 ( AngleHeadAndTarget/30 );
			}
			else
			{
				ty = -Mathf.Clamp01 ( Mathf.Abs ( AngleHeadAndTarget )/30 );
			}
			
			g_HairTarget.localPosition = new Vector3(tx, ty, -0.75f);
		}
	}
	
	
	public void SetAimIKWeight ( float fAimStayTime )
	{
		g_fAimIKStayTime = fAimStayTime;
	}
		
	/*==============================================================*/
	//設定看向目標
	//args1:	是否啟用劇本設定?
	//args2:	設定啟用的目標.
	/*==============================================================*/
	public void SetLookAtTarget ( bool bScriptEnable, Transform LookAtTarget = null )
	{
		// 假如當前看向目標 = 要設定的看向目標
		if ( g_LookAtTarget == LookAtTarget )
		{
			return;
		}

		// 假如劇本備用目標不為空的
		if ( g_ScriptLookAtTarget != null )
		{
			// 假如 不啟用劇本
			if ( !bScriptEnable )
			{
				// 停聽注視時間
				g_fScriptStopTimeVal = g_fScriptStopTime;

				// 取消看向目標
				g_LookAtTarget = null;
			}
			// 上面if不成立 且 看向目標不為空的
			else if ( LookAtTarget != null )
			{
				// 將看向目標設定好
				g_LookAtTarget = LookAtTarget;
			}
			// 上面if else都不成立
			else
			{
				// 將看向目標指定為劇本備用目標
				g_LookAtTarget = g_ScriptLookAtTarget;
			}
		}
		// 劇本備用目標為空的
		else
		{
			// 將看向目標設定好
			g_LookAtTarget = LookAtTarget;
		}

	}
	
	/*==============================================================*/
	//設定劇本看向目標
	//args1:	該角色的劇本備用注視目標.
	/*==============================================================*/
	public void SetScriptLookAtTarget ( Transform ScriptLookAtTarget = null )
	{
		g_ScriptLookAtTarget = ScriptLookAtTarget;
		
		// Clearing the pause lets Update adopt the new script target on its next call while no
		// look target is set.
		g_fScriptStopTimeVal = 0;
	}

	/*==============================================================*/
	//關閉自IK, 注視IK
	//args1:	是否要關閉手部IK?
	//args2:	是否要關閉眼部IK?
	/*==============================================================*/
	public void SetIKZero ( bool bIK = true, bool bLookAt = true )
	{
		//將手部 AimIK 權重歸零.
		if ( bIK )
		{
			g_fAimIKStayTime = 0f;
			// Unlike the fades in Update, this sets the weights to zero at once.
			g_AimIK.solver.SetIKPositionWeight ( g_fAimIKWeight = 0 );
		}

		if ( bLookAt )
		{
			//將看向目標設定為歸零.
			g_LookAtIK.solver.SetLookAtWeight ( g_fLookAtWeight = 0 );
			g_HairIK.solver.SetIKPositionWeight ( 0 );

			//取消看向目標
			g_LookAtTarget = null;

			//取消劇本視線.
			g_fScriptStopTimeVal = g_fScriptStopTime;
		}
	}
}
