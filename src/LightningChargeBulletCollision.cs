/*
 * Applies a two-phase area attack around this object, timed by player delta time from
 * SceneManager. For the first g_fDuration seconds it shakes the camera and flashes once, then
 * every g_fIntervals seconds it hits each Enemy, Player or AttackableObject collider in a radius-4
 * sphere with the first of two AttackData components, so targets can be hit repeatedly. Until
 * g_fDurationV2 it fires a stronger one-time shake, pause and flash, and hits each transform in
 * range once with the second AttackData. ResetData must run before reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightningChargeBulletCollision : MonoBehaviour
{
    private SceneManager g_SM;
    private WizardGirlManage g_WM;
    private AttackData[] g_AD;
    /// <summary>
    /// Time elapsed since the last ResetData. It selects the phase and keeps growing after both
    /// phases end.
    /// </summary>
    private float g_fDurationVal;
    /// <summary>
    /// Time since the last area check in the first phase.
    /// </summary>
    private float g_fIntervalsVal;
    private bool g_bShake01;
    private bool g_bShake02;
    /// <summary>
    /// Transforms already handled in the second phase. Every collider in range is added whatever
    /// its tag, so each is processed at most once per reset.
    /// </summary>
    private List<Transform> g_TargetList;
    public float g_fDuration = 0.6f;
    public float g_fDurationV2 = 0.8f;
    public float g_fIntervals = 0.1f;
    private float g_fRadius = 4f;

    public GameObject g_CollisionEffect;
    private EffectPool g_CollisionPool;

    void Start()
    {
        g_SM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();
        if (g_SM == null)
        {
            Debug.LogError("找不到SceneManager");
        }
        g_AD = this.gameObject.GetComponents<AttackData>();
        // Index 0 is used for the repeated first-phase hits and index 1 for the one-time
        // second-phase hits.
        if (g_AD == null || g_AD.Length != 2)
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
        g_CollisionPool.Initail(g_CollisionEffect, g_SM.transform.FindChild("Effect"), 10, 3f, 3f);
        // The pool is advanced from this component's Update and is also handed to SceneManager
        // through AddEffect.
        g_SM.AddEffect(g_CollisionPool);
    }

    void Update()
    {
        float fDeltaTime = g_SM.GetPlayerDeltaTime();

        if (fDeltaTime <= 0f)
        {
            return;
        }

        // With the defaults, the first phase covers 0 to 0.6 s and the second runs from just after
        // 0.6 s to 0.8 s. After that, only the timer and the pool update run.
        if (g_fDurationVal <= g_fDuration)
        {
            if (!g_bShake01)
            {
                g_bShake01 = true;
                g_WM.GetCamera().SetRandomShake(0.1f, 40f, 3f, 0f);
                g_SM.GetCameraController().SetFlash(new Color(0.2f, 0.4f, 0.4f), 10, 2f);
                g_SM.CreateSoundWave(this.transform.position, 10f, SceneManager.SoundWaveType.Battle);
            }

            // The interval counter starts at 0 and grows after this check, so the first area hit
            // comes on the first frame after 0.1 s has accumulated. Subtracting rather than
            // zeroing carries the remainder over to the next interval.
            if (g_fIntervalsVal >= g_fIntervals)
            {
                g_fIntervalsVal -= g_fIntervals;
                Collider[] hitColliders;
                LayerMask mask = ((1 << LayerMask.NameToLayer("Character")) | (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("SpecialObject")) | (1 << LayerMask.NameToLayer("PlayerBlock")));
                hitColliders = Physics.OverlapSphere(this.transform.position, g_fRadius, mask.value);
                for (int i = 0; i < hitColliders.Length; ++i)
                {
                    if (hitColliders[i].tag == "Enemy")
                    {
                        NPCManage hitNPC = hitColliders[i].transform.GetComponent<NPCManage>();
                        if (hitNPC != null)
                        {
                            // The hit position is the NPC's first lock position rather than the
                            // collider point.
                            Vector3 hitPos = hitNPC.GetLockPosition()[0].GetTransform().position;
                            g_AD[0].SetHit(hitColliders[i].GetComponent<Collider>(), hitPos);
                            g_AD[0].SetHitDirection(this.transform.position - hitNPC.transform.position);
                            hitNPC.Hit(g_AD[0]);
                            g_CollisionPool.NewUse(hitPos, hitColliders[i].transform.rotation);
                        }
                    }
                    else if (hitColliders[i].tag == "Player")
                    {
                        if (g_WM)
                        {
                            // The player takes one fifth of the strength. The original value is
                            // restored afterwards because the same AttackData is reused for every
                            // target and tick.
                            float fOriginalStrength = g_AD[0].g_fStrength;
                            g_AD[0].g_fStrength *= 0.2f;
                            g_AD[0].SetHit(hitColliders[i], g_WM.GetCenter());
                            g_AD[0].SetHitDirection(this.transform.position - g_WM.transform.position);
                            if (g_WM.Hit(g_AD[0], true))
                            {
                                g_CollisionPool.NewUse(g_WM.GetCenter(), hitColliders[i].transform.rotation);
                                g_WM.GetCamera().SetShake(g_AD[0].g_v3CameraDriection,
                                                          g_AD[0].g_fCameraMagnitude,
                                                          g_AD[0].g_fCameraRoughness,
                                                          g_AD[0].g_fCameraFadeOutTime,
                                                          0f);
                            }

                            g_AD[0].g_fStrength = fOriginalStrength;
                        }
                    }
                    else if (hitColliders[i].tag == "AttackableObject")
                    {
                        AttackableObject vEnergyStone = hitColliders[i].GetComponent<AttackableObject>();
                        if (vEnergyStone != null)
                        {
                            vEnergyStone.HitMagic(g_AD[0]);
                        }
                        g_CollisionPool.NewUse(vEnergyStone.transform.position + new Vector3(0f, 0.35f, 0f), hitColliders[i].transform.rotation);
                    }
                }
            }

            g_fIntervalsVal += fDeltaTime;
        }
        else if (g_fDurationVal <= g_fDurationV2)
        {
            // Runs on the first frame past g_fDuration and, like the first-phase block, only once
            // per ResetData.
            if (!g_bShake02)
            {
                g_bShake02 = true;
                g_WM.GetCamera().SetRandomShake(0.4f, 20f, 2f);
                g_SM.SetPlayerPauseTime(0.6f, 0.5f);
                g_SM.SetWorldPauseTime(0.6f, 0.5f);
                g_SM.GetCameraController().SetFlash(new Color(0.2f, 0.4f, 0.4f), 2f, 2f);
                g_WM.GetEffect().SetLightningFloorAimEnable(false);
                g_SM.CreateSoundWave(this.transform.position, 30f, SceneManager.SoundWaveType.Battle);
            }

            Collider[] hitColliders;
            LayerMask mask = ((1 << LayerMask.NameToLayer("Character")) | (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("SpecialObject")) | (1 << LayerMask.NameToLayer("PlayerBlock")));
            hitColliders = Physics.OverlapSphere(this.transform.position, g_fRadius, mask.value);
            for (int i = 0; i < hitColliders.Length; ++i)
            {
                // The sphere is checked on every frame of the second phase, so a target that
                // enters late in the phase is still hit once.
                if (!g_TargetList.Contains(hitColliders[i].transform))
                {
                    g_TargetList.Add(hitColliders[i].transform);
                    if (hitColliders[i].tag == "Enemy")
                    {
                        NPCManage hitNPC = hitColliders[i].transform.GetComponent<NPCManage>();
                        if (hitNPC != null)
                        {
                            Vector3 hitPos = hitNPC.GetLockPosition()[0].GetTransform().position;
                            g_AD[1].SetHit(hitColliders[i].GetComponent<Collider>(), hitPos);
                            g_AD[1].SetHitDirection(this.transform.position - hitNPC.transform.position);
                            hitNPC.Hit(g_AD[1]);
                            g_CollisionPool.NewUse(hitPos, hitColliders[i].transform.rotation);
                        }
                    }
                    else if (hitColliders[i].tag == "Player")
                    {
                        if (g_WM)
                        {
                            float fOriginalStrength = g_AD[1].g_fStrength;
                            g_AD[1].g_fStrength *= 0.2f;
                            g_AD[1].SetHit(hitColliders[i], g_WM.GetCenter());
                            g_AD[1].SetHitDirection(this.transform.position - g_WM.transform.position);

                            if (g_WM.Hit(g_AD[1], true))
                            {
                                g_CollisionPool.NewUse(g_WM.GetCenter(), hitColliders[i].transform.rotation);
                                g_SM.SetPlayerPauseTime(g_AD[1].g_fPauseTime, g_AD[1].g_fPauseScaleTime);
                                g_SM.SetWorldPauseTime(g_AD[1].g_fPauseTime, g_AD[1].g_fPauseScaleTime);
                                g_WM.GetCamera().SetShake(g_AD[1].g_v3CameraDriection,
                                                                       g_AD[1].g_fCameraMagnitude,
                                                                       g_AD[1].g_fCameraRoughness,
                                                                       g_AD[1].g_fCameraFadeOutTime,
                                                                       0f);
                            }
                            else
                            {
                                // In this phase, a player Hit that returns false still gets a
                                // fixed pause, whereas in the first phase nothing follows a false
                                // result.
                                g_SM.SetPlayerPauseTime(0.5f, 0.4f);
                                g_SM.SetWorldPauseTime(0.5f, 0.4f);
                            }

                            g_AD[1].g_fStrength = fOriginalStrength;
                        }
                    }
                    else if (hitColliders[i].tag == "AttackableObject")
                    {
                        AttackableObject vEnergyStone = hitColliders[i].GetComponent<AttackableObject>();
                        if (vEnergyStone != null)
                        {
                            vEnergyStone.HitMagic(g_AD[1]);
                        }
                        g_CollisionPool.NewUse(vEnergyStone.transform.position + new Vector3(0f, 0.35f, 0f), hitColliders[i].transform.rotation);
                    }
                }
            }
        }

        g_fDurationVal += fDeltaTime;
        // The pool advances only on frames with a positive delta time, because the early return
        // above skips this line.
        g_CollisionPool.Update();
    }

    public void ResetData()
    {
        g_fDurationVal = 0f;
        g_fIntervalsVal = 0f;
        // The null check lets ResetData run before Start has created the list.
        if (g_TargetList != null)
        {
            g_TargetList.Clear();
        }
        // Clearing both flags lets the one-time shakes fire again on the next use.
        g_bShake01 = false;
        g_bShake02 = false;
    }
}
