/*
 * Moves a straight-flying projectile that passes through characters and stops at the first wall or
 * floor. Start gathers the SceneManager, ParticleSystem and AttackData. The spawner supplies
 * effect pools with SetCollisionEffect and SetCollisionWallEffect, and starts a flight with
 * SetTarget and SetLife; until both have run, Update does nothing. Each frame Update moves the
 * projectile along its direction using the player clock. It box-casts the swept segment to damage
 * each character or attackable object once per flight, and raycasts the same segment against walls
 * and floors to end the flight. Once the remaining life reaches zero, the object is deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

//沒有蓄力
public class NullChargeTrack : MonoBehaviour
{
    private SceneManager g_SM;
    private ParticleSystem g_PS;
    private AttackData g_AData;
    private Vector3 g_Direction;
    private Vector3 g_PrePosition;
    private bool g_bCollision;
    private float g_fLife;
    /// <summary>
    /// Instance IDs of the hit transforms already struck since the last SetTarget. Each target gets
    /// effects, damage and hit pause only once, even though the projectile keeps overlapping it
    /// over several frames.
    /// </summary>
    private List<int> g_iExclude;


    private EffectPool g_CollisionPool;
    private EffectPool g_CollisionWallPoll;
    public float g_fSpeed = 30.0f;
    /// <summary>
    /// Passed to BoxCast as half extents, so by default the swept box is 0.2 x 0.2 x 0.5 units.
    /// </summary>
    public Vector3 g_v3Size = new Vector3(0.1f,0.1f,0.25f);

    // Use this for initialization
    public void Start()
    {
        // All three lookups happen in Start, so a spawner calling SetTarget before Start cannot
        // rely on them yet.
        g_SM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();
        if (g_SM == null)
        {
            Debug.LogError("找不到SceneManager");
        }
        g_PS = GetComponent<ParticleSystem>();
        if (g_PS == null)
        {
            Debug.LogError(transform.name + " 特效錯誤");
        }
        g_AData = GetComponent<AttackData>();
        if (g_AData == null)
        {
            Debug.LogError(transform.name + " 攻擊資料錯誤");
        }
        g_iExclude = new List<int>();
        g_bCollision = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Uses the player's clock. A zero or negative delta, as during a pause or hit stop,
        // freezes movement and also stops the life countdown.
        float fDt = g_SM.GetPlayerDeltaTime();
        if (fDt <= 0)
        {
            return;
        }
        // Direction stays zero until SetTarget and life stays zero until SetLife. After a wall hit
        // the method also returns here, before the life countdown, so the deactivation at the end
        // no longer runs for that flight.
        if (g_Direction == Vector3.zero || g_bCollision || g_fLife <= 0)
        {
            return;
        }
        // With the particles stopped, movement and casts are skipped, but the life countdown below
        // still runs.
        if (!g_PS.isStopped)
        {
            //射線準備
            g_PrePosition = transform.position - g_Direction * 0.5f;
            //移動
            transform.Translate(g_Direction * g_fSpeed * fDt, Space.World);
            //射線檢測
            RaycastHit hitObj;
            LayerMask layerMask = (1 << LayerMask.NameToLayer("SpecialObject")) | (1 << LayerMask.NameToLayer("Character"));
            // The cast starts half a unit behind the pre-move position and spans the frame's
            // movement plus that margin. Example: speed 30, delta 0.02 moves 0.6 units, so the
            // cast length is 0.5 + 0.6 = 1.1.
            bool bHit = Physics.BoxCast(g_PrePosition, g_v3Size, g_Direction, out hitObj, transform.rotation, (transform.position - g_PrePosition).magnitude, layerMask);
            // BoxCast reports only the nearest hit, so at most one target is handled per frame.
            // None of these branches sets g_bCollision, so the projectile pierces through.
            if (bHit)
            {
                // 造成NPC中招
                if (hitObj.collider.gameObject.layer == LayerMask.NameToLayer("Character"))
                {
                    // Linear scan of the exclusion list. It is empty right after SetTarget, so the
                    // first contact with any object always counts.
                    bool bExist = false;
                    if (g_iExclude.Count > 0)
                    {
                        foreach (int it in g_iExclude)
                        {
                            if (it == hitObj.transform.GetInstanceID())
                            {
                                bExist = true;
                            }
                        }
                    }
                    if (bExist == false)
                    {
                        // The collision pool is used without a null check, so SetCollisionEffect
                        // must be called before the first hit.
                        g_CollisionPool.NewUse(hitObj.point, transform.rotation);
                        g_SM.CreateSoundWave(hitObj.point, 20.0f, SceneManager.SoundWaveType.Battle);
                        // 有被命中
                        NPCManage hitNPC = hitObj.transform.GetComponent<NPCManage>();
                        if (hitNPC != null)
                        {
                            if (g_AData != null)
                            {
                                g_AData.SetHit(hitObj.collider, transform.position);
                                g_AData.SetHitDirection(g_PrePosition - hitNPC.transform.position);
                                hitNPC.Hit(g_AData);
                            }
                            else
                            {
                                Debug.Log(transform.name + " AttackData錯誤 ");
                            }
                        }
                        // Hit pause and camera shake apply only to non-boss NPCs. A boss, or a
                        // Character-layer object without NPCManage, gets only the effect and the
                        // sound wave.
                        if (hitNPC != null && hitNPC.GetAILevel() != NPCManage.AILevel.Boss)
                        {
                            g_SM.SetPlayerPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                            g_SM.SetWorldPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                            // A lighter shake than a wall impact: half the magnitude, with
                            // roughness and fade-out time doubled.
                            g_SM.GetCameraController().SetRandomShake(g_AData.g_fCameraMagnitude * 0.5f, g_AData.g_fCameraRoughness * 2.0f, g_AData.g_fCameraFadeOutTime * 2.0f, 0.0f, false);
                        }
                        // The ID is recorded even when no NPCManage was found, so such objects
                        // also trigger their effect only once.
                        g_iExclude.Add(hitObj.transform.GetInstanceID());
                    }
                }
                else if (hitObj.transform.tag == "AttackableObject")
                {
                    // Same once-per-flight rule for tagged attackable objects. Unlike characters,
                    // these always trigger the hit pause and shake.
                    bool bExist = false;
                    if (g_iExclude.Count > 0)
                    {
                        foreach (int it in g_iExclude)
                        {
                            if (it == hitObj.transform.GetInstanceID())
                            {
                                bExist = true;
                            }
                        }
                    }
                    if (bExist == false)
                    {
                        AttackableObject hitGO = hitObj.transform.GetComponent<AttackableObject>();
                        if (hitGO != null)
                        {
                            hitGO.HitMagic(g_AData);
                        }
                        g_CollisionPool.NewUse(hitObj.point, transform.rotation);
                        g_SM.CreateSoundWave(hitObj.point, 20.0f, SceneManager.SoundWaveType.Battle);
                        g_SM.SetPlayerPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                        g_SM.SetWorldPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                        g_SM.GetCameraController().SetRandomShake(g_AData.g_fCameraMagnitude * 0.5f, g_AData.g_fCameraRoughness * 2.0f, g_AData.g_fCameraFadeOutTime * 2.0f, 0.0f, false);
                        g_iExclude.Add(hitObj.transform.GetInstanceID());
                    }

                }
                else
                {
                    // Any other object on the two cast layers takes no damage, but still gets the
                    // effect, sound, pause and shake once.
                    bool bExist = false;
                    if (g_iExclude.Count > 0)
                    {
                        foreach (int it in g_iExclude)
                        {
                            if (it == hitObj.transform.GetInstanceID())
                            {
                                bExist = true;
                            }
                        }
                    }
                    if (bExist == false)
                    {
                        g_CollisionPool.NewUse(hitObj.point, transform.rotation);
                        g_SM.CreateSoundWave(hitObj.point, 20.0f, SceneManager.SoundWaveType.Battle);
                        g_SM.SetPlayerPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                        g_SM.SetWorldPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                        g_SM.GetCameraController().SetRandomShake(g_AData.g_fCameraMagnitude * 0.5f, g_AData.g_fCameraRoughness * 2.0f, g_AData.g_fCameraFadeOutTime * 2.0f, 0.0f, false);
                        g_iExclude.Add(hitObj.transform.GetInstanceID());
                    }
                }
                
            }
            //牆體檢測
            hitObj = new RaycastHit();
            // A separate thin raycast on the wall layers. Because the box cast above ignores these
            // layers, a character and a wall can both be struck in the same frame.
            LayerMask layerMask2 = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Floor"));
            bHit = Physics.Raycast(g_PrePosition, g_Direction, out hitObj, (transform.position - g_PrePosition).magnitude, layerMask2);
            if (bHit)
            {
                // 產生牆壁特效
                ParticleSystem hitPS = GetComponent<ParticleSystem>();
                if (hitPS != null)
                {
                    hitPS.Stop(true);
                }
                else
                {
                    Debug.LogError("錯誤");
                }
                // Without a dedicated wall pool, the regular collision effect is reused.
                if (g_CollisionWallPoll == null)
                {
                    g_CollisionPool.NewUse(hitObj.point, transform.rotation);
                }
                else
                {
                    g_CollisionWallPoll.NewUse(hitObj.point, transform.rotation);
                }
                g_SM.CreateSoundWave(hitObj.point, 20.0f, SceneManager.SoundWaveType.Battle);
                // Ends movement for this flight. Update then returns early until SetTarget clears
                // the flag.
                g_bCollision = true;
                // Full-strength shake for wall impacts, compared with the damped shake on
                // character hits.
                g_SM.GetCameraController().SetRandomShake(g_AData.g_fCameraMagnitude, g_AData.g_fCameraRoughness, g_AData.g_fCameraFadeOutTime, 0.0f, false);
            }
        }
        //壽命
        g_fLife -= fDt;
        // Life is measured in player-clock seconds, as set by SetLife.
        if (g_fLife <= 0.0f)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetCollisionEffect(EffectPool Effect)
    {
        g_CollisionPool = Effect;
    }
    public void SetCollisionWallEffect(EffectPool Effect)
    {
        g_CollisionWallPoll = Effect;
    }
    /// <summary>
    /// Re-arms the projectile: it aims a normalized direction from the current position and faces
    /// the target, so the cast box and spawned effects use that rotation. The list may be null if
    /// this runs before Start. A target at the projectile's own position gives a zero direction,
    /// and Update then idles.
    /// </summary>
    public void SetTarget(Vector3 v3Target)
    {
        g_Direction = v3Target - transform.position;
        g_Direction.Normalize();
        g_bCollision = false;
        transform.LookAt(v3Target);
        if (g_iExclude == null)
        {
            g_iExclude = new List<int>();
        }
        else
        {
            g_iExclude.Clear();
        }
    }
    /// <summary>
    /// Must be positive, or Update returns immediately and the object never deactivates by itself.
    /// </summary>
    public void SetLife(float fLife)
    {
        g_fLife = fLife;
    }
}
