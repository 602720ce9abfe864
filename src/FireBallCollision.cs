/*
 * Drives a two-phase area attack from an object that drifts toward an optional target. For the
 * first g_fDuration seconds of player time, it pulses a 2-unit sphere every g_fIntervals with the
 * first AttackData, striking enemies, the player and attackable objects on each pulse. Until
 * g_fDurationV2 it then widens the sphere and strikes each transform once with the second
 * AttackData. After that, only the hit effect pool keeps updating. ResetData restarts the
 * sequence, and SetTarget sets the drift target.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireBallCollision : MonoBehaviour {

    #region 變數

    public float g_fDuration = 2f;
    public float g_fDurationV2 = 3f;
    public float g_fIntervals = 0.2f;

    /// <summary>
    /// Elapsed player time since ResetData; it selects the phase.
    /// </summary>
    float g_fDurationVal;
    /// <summary>
    /// Time gathered toward the next pulse in the first phase.
    /// </summary>
    float g_fIntervalsVal;

    SceneManager g_SM;
    WizardGirlManage g_WM;
    AttackData[] g_AD;

    bool g_bShake01;
    bool g_bShake02;

    float g_fMoveSpeed = 5;
    /// <summary>
    /// Transforms already struck in the expanding phase; ResetData clears it.
    /// </summary>
    List<Transform> g_TargetList;
    Transform g_Track;

    public GameObject g_CollisionEffect;
    EffectPool g_CollisionPool;

    #endregion

    #region 主程式


    // Use this for initialization
    void Start () {

        g_SM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();
        if (g_SM == null)
        {
            Debug.LogError("找不到SceneManager");
        }
        // Index 0 serves the pulse phase and index 1 the expanding phase, so the order of the
        // components on the object matters.
        g_AD = gameObject.GetComponents<AttackData>();
        if(g_AD ==null || g_AD.Length != 2)
        {
            Debug.LogError("攻擊資料錯誤");
        }
        g_WM = g_SM.GetPlayerManage();
        if (g_WM == null)
        {
            Debug.LogError("Error");
        }

        g_TargetList = new List<Transform>();

        g_CollisionPool = new EffectPool();
        // Ten slots with a 3 s life and a 3 s close delay, parented under the scene manager's
        // Effect child; this component's own Update advances the pool.
        g_CollisionPool.Initail(g_CollisionEffect, g_SM.transform.FindChild("Effect"), 10, 3, 3);
        g_SM.AddEffect(g_CollisionPool);
       
    }
	
	// Update is called once per frame
	void Update () {
        // A zero player delta returns before the timers and the pool update, so the whole attack
        // pauses with the player clock.
        float deltaTime = g_SM.GetPlayerDeltaTime();
        if (deltaTime <= 0)
        {
            return;
        }
        //計算大小
        if (g_fDurationVal <= g_fDuration)
        {

            // Drifts toward the target at 5 units per second, and only in the pulse phase; with no
            // target it stays put.
            if (g_Track != null)
            {
                Vector3 Dir = g_Track.position - transform.position;
                Dir.Normalize();
                transform.position += Dir * deltaTime * g_fMoveSpeed;
            }


            // The opening shake, flash and sound wave fire once per ResetData.
            if (!g_bShake01)
            {
                g_bShake01 = true;
                g_WM.GetCamera().SetRandomShake(0.1f, 40, 3f, 0);

                g_SM.GetCameraController().SetFlash(new Color(105.0f / 255f, 87 / 255f, 43f / 255f), 10, 2f);
                g_SM.CreateSoundWave(transform.position, 10, SceneManager.SoundWaveType.Battle);

            }

            // Subtracting the interval instead of zeroing keeps the cadence; with 0.2 and a 0.25 s
            // frame, the code pulses and carries 0.05 over. The count starts at 0, so the first
            // pulse comes one interval in.
            if(g_fIntervalsVal >= g_fIntervals)
            {
                g_fIntervalsVal -= g_fIntervals;
                //取名
                Collider[] Target;
                //全部產生碰撞
                LayerMask Mask = 1 << LayerMask.NameToLayer("Character") | 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("SpecialObject") | 1 << LayerMask.NameToLayer("PlayerBlock");

                // Pulses keep no memory of past hits, so anything still inside is struck again on
                // every pulse.
                Target = Physics.OverlapSphere(transform.position, 2, Mask);
                for (int i = 0; i < Target.Length; ++i)
                {
                    if (Target[i].tag == "Enemy")
                    {
                        NPCManage NPC = Target[i].transform.GetComponent<NPCManage>();
                        if (NPC != null)
                        {
                            // The NPC's first lock position serves as both the hit point and the
                            // effect position.
                            g_AD[0].SetHit(Target[i], NPC.GetLockPosition()[0].GetTransform().position);
                            g_AD[0].SetHitDirection(transform.position - NPC.transform.position);
                            NPC.Hit(g_AD[0]);
                            //創建特效
                            g_CollisionPool.NewUse(NPC.GetLockPosition()[0].GetTransform().position, Target[i].transform.rotation);
                        }
                    }
                    else if (Target[i].tag == "Player")
                    {
                        if (g_WM)
                        {
                            // Strength is cut to a fifth for the player and restored after Hit, so
                            // the shared AttackData keeps its full value for enemies; for example,
                            // 50 becomes 10 for this call only.
                            float fStrength = g_AD[0].g_fStrength;
                            g_AD[0].g_fStrength *= 0.2f;
                            g_AD[0].SetHit(Target[i], g_WM.GetCenter());
                            g_AD[0].SetHitDirection(transform.position - g_WM.transform.position);
                            // In this phase a successful hit adds an effect and a camera shake,
                            // but no pause.
                            if (g_WM.Hit(g_AD[0], true))
                            {
                                //創建特效
                                g_CollisionPool.NewUse(g_WM.GetCenter(), Target[i].transform.rotation);
                                g_WM.GetCamera().SetShake(g_AD[0].g_v3CameraDriection, g_AD[0].g_fCameraMagnitude, g_AD[0].g_fCameraRoughness, g_AD[0].g_fCameraFadeOutTime);
                            }
                            g_AD[0].g_fStrength = fStrength;
                        }

                    }
                    else if (Target[i].tag == "AttackableObject")
                    {
                        AttackableObject Object = Target[i].transform.GetComponent<AttackableObject>();
                        if (Object != null)
                        {
                            Object.HitMagic(g_AD[0]);
                            //創建特效
                            g_CollisionPool.NewUse(Object.transform.position + new Vector3(0, 0.35f, 0), Target[i].transform.rotation);
                        }
                    }
                }
            }
           
            

            g_fIntervalsVal += deltaTime;
        }
        else if (g_fDurationVal <= g_fDurationV2)
        {
            // The larger shake, the pause on both clocks, the flash and the sound wave fire once,
            // on entering the second phase.
            if (!g_bShake02)
            {
                g_bShake02 = true;
                g_WM.GetCamera().SetRandomShake(0.4f, 20, 2f, 0);
                g_SM.SetPlayerPauseTime(0.6f, 0.5f);
                g_SM.SetWorldPauseTime(0.6f, 0.5f);
                g_SM.GetCameraController().SetFlash(new Color(0.5f, 87 / 255f, 43f / 255f), 2, 2f);
                g_SM.CreateSoundWave(transform.position, 30, SceneManager.SoundWaveType.Battle);
            }
            // The radius grows 5.5 units per second from 2; with the defaults of 2 and 3 it
            // reaches 7.5 at the end.
            float Radius = 2 + (g_fDurationVal - g_fDuration) * 5.5f;

            Collider[] Target;
            //全部產生碰撞
            LayerMask Mask = 1 << LayerMask.NameToLayer("Character") | 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("SpecialObject") | 1 << LayerMask.NameToLayer("PlayerBlock");
            Target = Physics.OverlapSphere(transform.position, Radius , Mask);
            for (int i = 0; i < Target.Length; ++i)
            {
                // Each transform is struck once in this phase, however many frames it stays
                // inside.
                if (!g_TargetList.Contains(Target[i].transform))
                {
                    g_TargetList.Add(Target[i].transform);
                    if (Target[i].tag == "Enemy")
                    {
                        NPCManage NPC = Target[i].transform.GetComponent<NPCManage>();
                        if (NPC != null)
                        {
                            g_AD[1].SetHit(Target[i], NPC.GetLockPosition()[0].GetTransform().position);
                            g_AD[1].SetHitDirection(transform.position - NPC.transform.position);
                            NPC.Hit(g_AD[1]);
                            //創建特效
                            g_CollisionPool.NewUse(NPC.GetLockPosition()[0].GetTransform().position, Target[i].transform.rotation);
                        }
                    }
                    else if (Target[i].tag == "Player")
                    {
                        if (g_WM)
                        {
                            float fStrength = g_AD[1].g_fStrength;
                            g_AD[1].g_fStrength *= 0.2f;
                            g_AD[1].SetHit(Target[i], g_WM.GetCenter());
                            g_AD[1].SetHitDirection(transform.position - g_WM.transform.position);

                            // Unlike the pulse phase, a player hit here sets a pause from the
                            // attack data, or the fixed 0.5/0.4 pause when Hit returns false.
                            if (g_WM.Hit(g_AD[1], true))
                            {
                                //創建特效
                                g_CollisionPool.NewUse(g_WM.GetCenter(), Target[i].transform.rotation);

                                //設定暫停
                                g_SM.SetPlayerPauseTime(g_AD[1].g_fPauseTime, g_AD[1].g_fPauseScaleTime);
                                g_SM.SetWorldPauseTime(g_AD[1].g_fPauseTime, g_AD[1].g_fPauseScaleTime);
                                g_WM.GetCamera().SetShake(g_AD[1].g_v3CameraDriection, g_AD[1].g_fCameraMagnitude, g_AD[1].g_fCameraRoughness, g_AD[1].g_fCameraFadeOutTime);
                            }
                            else
                            {
                                g_SM.SetPlayerPauseTime(0.5f, 0.4f);
                                g_SM.SetWorldPauseTime(0.5f, 0.4f);
                            }
                            g_AD[1].g_fStrength = fStrength;

                        }

                    }
                    else if (Target[i].tag == "AttackableObject")
                    {
                        AttackableObject Object = Target[i].transform.GetComponent<AttackableObject>();
                        if (Object != null)
                        {
                            Object.HitMagic(g_AD[1]);
                            //創建特效
                            g_CollisionPool.NewUse(Object.transform.position + new Vector3(0, 0.35f, 0), Target[i].transform.rotation);
                        }
                    }
                }
               
            }
        }
       
        // Keeps counting past g_fDurationV2, so both branches stay skipped until ResetData.
        g_fDurationVal += deltaTime;

        g_CollisionPool.Update();

    }

    /// <summary>
    /// g_TargetList is null until Start runs, so an earlier call only skips the clear. The drift
    /// target is cleared as well, so SetTarget has to follow this call.
    /// </summary>
    public void ResetData()
    {
        g_fDurationVal = 0;
        g_fIntervalsVal = 0;
        if(g_TargetList !=null)
        {
            g_TargetList.Clear();
        }
        g_bShake01 = false;
        g_bShake02 = false;
        g_Track = null;
    }

    public void SetTarget(Transform Target)
    {
        g_Track = Target;
    }
    #endregion

    #region 測試區



    #endregion


}
