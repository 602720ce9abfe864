/*
 * Base NPC component that wraps Animator crossfades on layers 0 and 1, animation speed, and a
 * FinalIK LookAtIK whose target eases toward a chosen transform. InitData must run before Update,
 * which reads delta time from the SceneManager stored there.
 */
using UnityEngine;
using RootMotion.FinalIK;
//-------------------------------------NPC的動畫、舞台、IK--------------------------------------//
public class NPC : MonoBehaviour
{
	protected SceneManager g_SM;
	protected Animator g_Ani;
	private LookAtIK g_LookAt;
	private Transform g_LookAtTarget;
	private Transform g_LookAtTargetSet;
	protected bool g_bLookAtEnable;
	private float g_fLookAtWeight;
	protected float g_fDeltaTime;
	private float g_fTimeScale = 1;

	private void Start()
	{

	}

	public virtual void InitData(SceneManager SM)
	{
		g_SM = SM;
		g_Ani = GetComponent<Animator>();
		Transform ChildIK = transform.FindChild("IK");
		if (ChildIK != null)
		{
			g_LookAt = ChildIK.GetComponent<LookAtIK>();
			// The solver's own target transform; Update moves this object toward the one passed to
			// SetLookAtTarget.
			g_LookAtTarget = g_LookAt.solver.target;
			g_LookAtTargetSet = null;
		}
		g_bLookAtEnable = false;
		g_fLookAtWeight = 0;
	}

	protected virtual void Update()
	{
		g_fDeltaTime = g_SM.GetWorldDeltaTime();
		//--------------------IK--------------------//
		if (g_LookAt != null && g_LookAtTarget != null)
		{
			if (g_LookAtTargetSet != null)
			{
				// Each frame the target closes delta × 5 of its gap, and weight eases toward 1 or
				// 0 by a factor of delta. A disabled look-at whose weight falls below 0.001 clears
				// its set target.
				g_LookAtTarget.position = Vector3.Lerp(g_LookAtTarget.position, g_LookAtTargetSet.position, g_fDeltaTime * 5.0f);
			}
			if (g_bLookAtEnable == true)
			{
				g_fLookAtWeight = Mathf.Lerp(g_fLookAtWeight, 1, g_fDeltaTime);
			}
			else
			{
				g_fLookAtWeight = Mathf.Lerp(g_fLookAtWeight, 0, g_fDeltaTime);
				if (g_LookAtTargetSet != null && g_fLookAtWeight < 0.001f)
				{
					g_LookAtTargetSet = null;
				}
			}
			g_LookAt.solver.SetLookAtWeight(g_fLookAtWeight);
		}
	}

	public virtual void CrossFade(string AniName, float fBlenderTime = 0.05f)
	{
		if (g_Ani == null)
		{
			Debug.LogError("未初始化動畫");
			return;
		}
		// Blend time is multiplied by the time scale; FaceCrossFade does the same on layer 1.
		g_Ani.CrossFade(AniName, fBlenderTime * g_fTimeScale, 0);
	}

	public virtual void FaceCrossFade(string AniName, float fBlenderTime = 0.05f)
	{
		if (g_Ani == null)
		{
			Debug.LogError("未初始化動畫");
			return;
		}
		g_Ani.CrossFade(AniName, fBlenderTime * g_fTimeScale, 1);
	}


	//---------------------------------------IK設定---------------------------------------------//
	public virtual void SetLookAtTarget(Transform Target)
	{
		// Without a LookAtIK, every call only clears the look-at state.
		if (g_LookAt == null)
		{
			g_bLookAtEnable = false;
			g_LookAtTargetSet = null;
			return;
		}
		g_LookAtTargetSet = Target;
		if (Target != null)
		{
			g_bLookAtEnable = true;
		}
		else
		{
			g_bLookAtEnable = false;
		}
	}

	//---------------------------------------動畫播放速度---------------------------------------------//
	public virtual void SetTimeScale(float fTimeScale)
	{
		// The scale is kept even with no Animator, so later crossfades still use it.
		g_fTimeScale = fTimeScale;
		if (g_Ani != null)
		{
			g_Ani.speed = g_fTimeScale;
		}
	}

	public virtual void SetEnable(bool bEnable)
	{
		gameObject.SetActive(bEnable);
	}
}
