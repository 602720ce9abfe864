/*
 * Moves a lobbed projectile that arcs toward a point just above the player and damages the player
 * directly or with a small splash on landing. SetTarget computes a forward direction, speed and
 * initial upward velocity. SetLife arms the flight and shows the mesh. Update runs on the world
 * clock, applies gravity to the vertical velocity and moves the object. It then box-casts back
 * over the last movement. A direct player hit or any other non-enemy surface ends the flight, and
 * the surface impact also checks a 2-unit sphere for the player. Two effect pools are needed: one
 * at the impact point and one at the player's center.
 */
using UnityEngine;

//追擊弧線
public class TargetArc : MonoBehaviour
{
    public MeshRenderer g_MR;

    private SceneManager g_SM;
    private ParticleSystem g_PS;
    private AttackData g_AData;
    private Vector3 g_CollisionDirection;
    private Vector3 g_PrePosition;


    /// <summary>
    /// Downward acceleration in units per second squared, applied to g_fFall.
    /// </summary>
    private const float g_fGravity = 10.0f;
    private const float g_fFallMax = -10.0f;
    /// <summary>
    /// Vertical velocity, positive upward. SetTarget gives it an initial value, and Update lowers
    /// it each frame.
    /// </summary>
    private float g_fFall;
    private float g_fSpeed;
    private float g_fLife;
    Vector3 g_v3Target;
    /// <summary>
    /// Holds the normalized full direction to the aim point, including its vertical part.
    /// Multiplied by g_fSpeed, it is added to g_fFall.
    /// </summary>
    Vector3 g_v3Horizontal;

    private bool g_bCollision;

    private EffectPool g_CollisionPool;
    private EffectPool g_CollisionPool02;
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
        // Checked before reading the clock, so after an impact the life countdown stops too and
        // the object stays active until SetLife re-arms it.
        if (g_bCollision || g_fLife<=0)
        {
            return;
        }
        // Uses the world clock, unlike the straight projectiles, which use the player clock.
        float fDt = g_SM.GetWorldDeltaTime();
        if (fDt <= 0)
        {
            return;
        }
        
        if (!g_PS.isStopped)
        {
            //算法
            g_PrePosition = transform.position;
            // Gravity stops once the value is no longer above the cap, so it can overshoot by one
            // step. For example, -9.9 at delta 0.02 becomes -10.1 and then stays there.
            if (g_fFall > g_fFallMax)
            {
                g_fFall -= g_fGravity * fDt;
            }
            Vector3 v3Direction = g_v3Horizontal * g_fSpeed + new Vector3(0, g_fFall, 0);
            transform.Translate(v3Direction * fDt, Space.World);

            //射線準備 預防穿越
            g_PrePosition = g_PrePosition + (g_PrePosition - transform.position);
            g_CollisionDirection = transform.position - g_PrePosition;
            float fDis = g_CollisionDirection.magnitude;
            g_CollisionDirection.Normalize();

            RaycastHit hitObj;
            LayerMask layerMask = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Floor")) | (1 << LayerMask.NameToLayer("Character"));
            // Half extents of 0.25 give a 0.5-unit cube.
            bool bHit = Physics.BoxCast(g_PrePosition, new Vector3(0.25f,0.25f,0.25f), g_CollisionDirection, out hitObj, transform.rotation, fDis, layerMask);
            //射線檢測
            if (bHit )
            {
                // Enemy-tagged colliders are skipped. A hit on any NPC without that tag also leads
                // to no action below, and the projectile keeps flying.
                if (hitObj.collider.tag != "Enemy")
                {
                    
                    Transform hitTransform = hitObj.transform;
                    NPCManage hitObjNPC = hitTransform.GetComponent<NPCManage>();
                    if (hitObjNPC == null)
                    {
                        //針對玩家
                        WizardGirlManage wgm = hitTransform.GetComponent<WizardGirlManage>();
                        if (wgm != null)
                        {
                            g_AData.SetHit(hitObj.collider, transform.position);
                            g_AData.SetHitDirection(g_PrePosition - wgm.transform.position);
                            // If the player's Hit returns false, nothing happens and the
                            // projectile continues.
                            if (wgm.Hit(g_AData))
                            {
                                g_SM.GetCameraController().SetRandomShake(g_AData.g_fCameraMagnitude, g_AData.g_fCameraRoughness, g_AData.g_fCameraFadeOutTime, 0.0f, false);
                                g_CollisionPool.NewUse(hitObj.point, transform.rotation);
                                // The second pool plays at the player's center rather than at the
                                // contact point.
                                g_CollisionPool02.NewUse(wgm.GetCenter(), transform.rotation);
                                g_SM.SetPlayerPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                                g_SM.SetWorldPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                                g_PS.Stop(true);
                                g_bCollision = true;
                                g_MR.enabled = false;
                            }
                        }
                        else
                        {
                            // Any other surface, such as floor or wall, ends the flight and then
                            // checks for a splash hit on the player.
                            g_PS.Stop(true);
                            g_CollisionPool.NewUse(hitObj.point, transform.rotation);
                            g_SM.GetCameraController().SetRandomShake(g_AData.g_fCameraMagnitude, g_AData.g_fCameraRoughness, g_AData.g_fCameraFadeOutTime, 0.0f, false);
                            g_bCollision = true;
                            g_MR.enabled = false;


                            // 尋找玩家
                            Collider[] objHitColliders = Physics.OverlapSphere(transform.position,2.0f, layerMask.value);
                            for (int i = 0; i < objHitColliders.Length; i++)
                            {
                                if (objHitColliders[i].tag == "Player")
                                {
                                    WizardGirlManage wgmTarget = objHitColliders[i].GetComponent<WizardGirlManage>();
                                    // Hit data records the struck surface's collider but the
                                    // player's center as the hit position.
                                    g_AData.SetHit(hitObj.collider, wgmTarget.GetCenter());
                                    g_AData.SetHitDirection(g_PrePosition - wgmTarget.transform.position);
                                    if (wgmTarget.Hit(g_AData, true))
                                    {
                                        g_CollisionPool02.NewUse(wgmTarget.GetCenter(), transform.rotation);
                                        g_SM.SetPlayerPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                                        g_SM.SetWorldPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                                        wgmTarget.GetCamera().SetShake(g_AData.g_v3CameraDriection,g_AData.g_fCameraMagnitude, g_AData.g_fCameraRoughness, g_AData.g_fCameraFadeOutTime, 0.0f, false);
                                    }
                                    else
                                    {
                                        // When the splash Hit returns false, a short fixed pause
                                        // is still applied to both clocks.
                                        g_SM.SetPlayerPauseTime(0.5f, 0.4f);
                                        g_SM.SetWorldPauseTime(0.5f, 0.4f);
                                    }
                                }
                            }
                        }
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
    public void SetCollisionEffect02(EffectPool Effect)
    {
        g_CollisionPool02 = Effect;
    }


    //目標 扔到玩家身頂
    public void SetTarget(Vector3 v3Target,Vector3 v3ThisPos)
    {
        // Aims half a unit above the target. Example: a straight-line offset of about 10 units
        // with a vertical part of 0.5 gives speed 20. The lift starts at 0.5, is raised to the
        // minimum of 1, and gains 10 x 0.1, ending at 2.0.
        g_v3Target = v3Target + new Vector3(0, 0.5f, 0);
        Vector3 v3Direction = g_v3Target - transform.position;
        g_v3Horizontal = v3Direction;
        // Twice the distance, so the forward part alone would cover it in about half a second.
        g_fSpeed = g_v3Horizontal.magnitude * 2.0f;
        // Lower targets start with lift equal to the height difference, but at least 1. Targets
        // two or more units higher get a fixed 2.
        if (v3Direction.y < 2.0f)
        {
            g_fFall = v3Direction.y;
            if (g_fFall <= 1.0f)
            {
                g_fFall = 1.0f;
            }
        }
        else
        {
            g_fFall = 2.0f;
        }
        // Longer throws get more lift, 0.1 per unit of distance.
        g_fFall += g_v3Horizontal.magnitude * 0.1f;
        g_v3Horizontal.Normalize();
    }
    /// <summary>
    /// The only place that clears g_bCollision and re-shows the mesh, so each reused flight must
    /// call this.
    /// </summary>
    public void SetLife(float fLife)
    {
        g_fLife = fLife;
        g_bCollision = false;
        g_MR.enabled = true;
    }
}
