/*
 * Moves a straight-flying projectile that stops at the first thing it hits that is not tagged with
 * its owner's tag. SetTarget fixes the direction and SetLife the duration; SetRandomSpeed
 * optionally varies the speed per shot. Each frame Update moves the projectile on the player clock
 * and box-casts the swept segment against walls, floors, characters and special objects. With
 * owner tag "Enemy" it damages the player. Otherwise it damages enemies and attackable objects and
 * emits a sound wave. Once life runs out, the object is deactivated.
 */
using UnityEngine;

//沒有蓄力
public class TargetLine : MonoBehaviour
{
    private SceneManager g_SM;
    private ParticleSystem g_PS;
    private AttackData g_AData;
    private Vector3 g_Direction;
    private Vector3 g_PrePosition;
    private bool g_bCollision;
    private float g_fLife;

    private EffectPool g_CollisionPool;
    private EffectPool g_CollisionPoolEnemy;
    /// <summary>
    /// Offset added to g_fSpeed. It stays zero unless SetRandomSpeed is called.
    /// </summary>
    private float g_fRandomSpeed;
    public float g_fSpeed = 30.0f;
    public Vector3 g_v3Size = new Vector3(0.1f, 0.1f, 0.25f);
    public float g_fSoundRadius =10.0f;
    /// <summary>
    /// Colliders with this tag are passed through. The value "Enemy" also switches Update to
    /// damaging the player.
    /// </summary>
    public string g_OwnTag = "Player";

    // Use this for initialization
    public void Start()
    {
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
        g_bCollision = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Player clock: a zero or negative delta freezes both movement and the life countdown.
        float fDt = g_SM.GetPlayerDeltaTime();
        if (fDt <= 0)
        {
            return;
        }
        // After a collision the method returns here, before the life countdown, so the
        // deactivation below no longer runs until SetTarget clears the flag.
        if (g_Direction == Vector3.zero || g_bCollision || g_fLife <= 0)
        {
            return;
        }
        if (!g_PS.isStopped)
        {
            //射線準備
            g_PrePosition = transform.position - g_Direction * 0.5f;
            //移動
            transform.Translate(g_Direction * (g_fSpeed + g_fRandomSpeed) * fDt, Space.World);
            //射線檢測
            RaycastHit hitObj;
            // Wall and floor layers are in the same mask, so the nearest hit of any kind is
            // handled.
            LayerMask layerMask = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Floor")) | (1 << LayerMask.NameToLayer("Character")) | (1 << LayerMask.NameToLayer("SpecialObject"));
            // The cast starts half a unit behind and spans the frame's movement. Example: speed 30
            // with offset 6 at delta 0.02 moves 0.72, so the cast length is 1.22.
            bool bHit = Physics.BoxCast(g_PrePosition, g_v3Size, g_Direction, out hitObj, transform.rotation, (transform.position - g_PrePosition).magnitude, layerMask);
            if (bHit)
            {
                // A hit on an owner-tagged collider is ignored. Since BoxCast returns only the
                // nearest hit, anything behind it is not seen that frame.
                if (hitObj.collider.tag != g_OwnTag)
                {
                    // The particles stop for every non-owner hit, including the cases below that
                    // leave g_bCollision unset.
                    ParticleSystem hitPS = GetComponent<ParticleSystem>();
                    if (hitPS != null)
                    {
                        hitPS.Stop(true);
                    }
                    Transform hitTransform = hitObj.transform;
                    if (g_OwnTag == "Enemy")
                    {
                        NPCManage hitObjNPC = hitTransform.GetComponent<NPCManage>();
                        // An NPC hit leads to no action here apart from stopping the particles.
                        if ( hitObjNPC == null)
                        {
                             //針對玩家
                            WizardGirlManage wgm = hitTransform.GetComponent<WizardGirlManage>();
                            if (wgm != null)
                            {
                                g_AData.SetHit(hitObj.collider, transform.position);
                                g_AData.SetHitDirection(g_PrePosition - wgm.transform.position);
                                if (wgm.Hit(g_AData, true))
                                {
                                    g_CollisionPool.NewUse(hitObj.point, transform.rotation);
                                    g_SM.SetPlayerPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                                    g_SM.SetWorldPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                                    g_bCollision = true;
                                }
                                else
                                {
                                    // A refused hit gets a short fixed pause and leaves
                                    // g_bCollision false.
                                    g_SM.SetPlayerPauseTime(0.5f, 0.4f);
                                    g_SM.SetWorldPauseTime(0.5f, 0.4f);
                                }
                            }
                            else
                            {
                                g_CollisionPool.NewUse(hitObj.point, transform.rotation);
                                g_bCollision = true;
                            }

                        }

                    }
                    else
                    {
                        // The switch reads the tag of the hit's transform, while the owner check
                        // above read the collider's tag.
                        switch (hitTransform.tag)
                        {
                            case "Enemy":
                                NPCManage hitNPC = hitTransform.GetComponent<NPCManage>();
                                if (hitNPC != null)
                                {
                                    g_AData.SetHit(hitObj.collider, transform.position);
                                    g_AData.SetHitDirection(g_PrePosition - hitNPC.transform.position);
                                    hitNPC.Hit(g_AData);
                                }
                                // Without a dedicated enemy pool, the general collision effect is
                                // used.
                                if (g_CollisionPoolEnemy != null)
                                {
                                    g_CollisionPoolEnemy.NewUse(hitObj.point, transform.rotation);
                                }
                                else
                                {
                                    g_CollisionPool.NewUse(hitObj.point, transform.rotation);
                                }
                                break;
                            case "AttackableObject":
                                AttackableObject hitGO = hitTransform.GetComponent<AttackableObject>();
                                if (hitGO != null)
                                {
                                    hitGO.HitMagic(g_AData);
                                }
                                if (g_CollisionPoolEnemy != null)
                                {
                                    g_CollisionPoolEnemy.NewUse(hitObj.point, transform.rotation);
                                }
                                else
                                {
                                    g_CollisionPool.NewUse(hitObj.point, transform.rotation);
                                }
                                break;
                            default:
                                g_CollisionPool.NewUse(hitObj.point, transform.rotation);
                                break;
                        }
                        // These three outcomes emit a sound wave and end the flight, with no hit
                        // pause or camera shake.
                        g_SM.CreateSoundWave(hitObj.point, g_fSoundRadius, SceneManager.SoundWaveType.Battle);
                        g_bCollision = true;
                        
                    }
                    
                }
            }
        }
        //壽命
        g_fLife -= fDt;
        if (g_fLife <= 0.0f)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetCollisionEffect(EffectPool Effect)
    {
        g_CollisionPool = Effect;
    }
    public void SetCollisionEnemyEffect(EffectPool Effect)
    {
        g_CollisionPoolEnemy = Effect;
    }
    public void SetTarget(Vector3 v3Target)
    {
        // The direction is normalized from the current position, and LookAt makes the cast box and
        // effects follow it. Unlike SetLife, this clears the collision flag.
        g_Direction = v3Target - transform.position;
        g_Direction.Normalize();
        g_bCollision = false;
        transform.LookAt(v3Target);
    }
    public void SetLife(float fLife)
    {
        g_fLife = fLife;
    }
    public void SetRandomSpeed(float fSpeed)
    {
        // The offset is uniform in plus or minus half of fSpeed. Example: fSpeed 30 gives -15 to
        // 15, so with the default base of 30 the total ranges from 15 to 45.
        float fHalfSpeed = fSpeed * 0.5f;//在50%-150%變動
        g_fRandomSpeed = Random.Range(-fHalfSpeed, fHalfSpeed);
    }
}
