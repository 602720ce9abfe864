/*
 * Moves a soul particle on a wobbling path that, after two seconds of free flight, homes in on a
 * goal; the soul is then collected and hidden. InitData and InitEventData reset the same motion
 * state. InitData also stores the player manager, while InitEventData stores a target point, an
 * optional lead transform and a switch device. Update is timed by the scene manager's world delta
 * and steers toward the player's center whenever g_WGM is set, otherwise toward the lead object or
 * the target point. On contact it stops its particles, spawns a pooled effect, and reports
 * SoulType and Quality to the player or opens the switch, then deactivates after the close time.
 */
using UnityEngine;

public class Soul : MonoBehaviour
{
    public SoulSystem.SoulType SoulType;
    public float Quality = 1.0f;

    SceneManager g_SM;
    WizardGirlManage g_WGM;
    /// <summary>
    /// Phases of the three sine wobbles, started at random angles between 0 and 2π.
    /// </summary>
    float g_fPiX;                //PI 值
    float g_fPiY;                //PI 值
    float g_fPiZ;                //PI 值
    /// <summary>
    /// Phase rates in radians per second, random between 0.5 and 2.
    /// </summary>
    float g_fSpeedX;             //速度
    float g_fSpeedY;             //速度
    float g_fSpeedZ;             //速度
    Vector3 g_v3CreateMoveDir;   //產生時的方向
    /// <summary>
    /// Remaining birth push. It starts at 2 and falls by the delta, so the push fades out over two
    /// seconds.
    /// </summary>
    float g_fCreateMoveSpeedVal; //產生移動速度緩衝
    const float g_fCreateMoveSpeed = 2.0f;  //產生移動速度
    /// <summary>
    /// Grows by 4 per second once homing starts, so reaching the cap of 50 takes about 12.5
    /// seconds.
    /// </summary>
    float g_fFollowSpeed;        //慢慢加快移動跟隨速度
    const float g_fFollowSpeedMax = 50f;   //跟隨速度最大
    /// <summary>
    /// Countdown of free flight before homing and collision checks begin.
    /// </summary>
    float g_fFreeTimeVal;        //移動時間
    const float g_fFreeTime = 2f;//自由移動時間

    const float g_fPI2 = Mathf.PI * 2;
    const float g_fSpeedMin = 0.5f;
    const float g_fSpeedMax = 2f;

    Vector3 g_PrePosition;          //上一幀的位置
    bool g_bCollision;              //是否碰撞(靈魂要消失了)
    EffectPool g_CollisionEffect;   //碰撞後的特效
    /// <summary>
    /// Seconds between collection and deactivation.
    /// </summary>
    float g_fCloseTime;             //關閉時間

    Vector3 g_v3Target;             //抵達目標
    SwitchDevice g_SD;              //開關機關物件

    Transform g_LeadObject;     //跟隨的目標物件

    float g_fDeltaTime;

	void Start ()
    {
	
	}

    /// <summary>
    /// 初始化靈魂
    /// </summary>
    /// <param name="SM">場景物件</param>
    /// <param name="WGM">主角物件</param>
    /// <param name="CollisionEffect">碰撞特效池</param>
    /// <param name="fCloseTime">關閉遊戲物件的時間</param>
    public void InitData(SceneManager SM,WizardGirlManage WGM,EffectPool CollisionEffect,float fCloseTime = 2f)
    {
        g_SM              = SM;
        g_WGM             = WGM;
        g_CollisionEffect = CollisionEffect;

        //產生移動方向
        g_v3CreateMoveDir = new Vector3(Random.Range(-1f, 1f), Random.Range(0.8f, 1f), Random.Range(-1f, 1f));
        g_v3CreateMoveDir.Normalize();
        g_fCreateMoveSpeedVal = g_fCreateMoveSpeed;
        g_fPiX            = Random.Range(0f, g_fPI2);
        g_fPiY            = Random.Range(0f, g_fPI2);
        g_fPiZ            = Random.Range(0f, g_fPI2);
        g_fSpeedX         = Random.Range(g_fSpeedMin, g_fSpeedMax);
        g_fSpeedY         = Random.Range(g_fSpeedMin, g_fSpeedMax);
        g_fSpeedZ         = Random.Range(g_fSpeedMin, g_fSpeedMax);
        g_fFollowSpeed    = 0;
        g_fFreeTimeVal    = g_fFreeTime;
        g_bCollision      = false;
        g_fCloseTime      = fCloseTime;
    }

    public void InitEventData(SceneManager SM, Vector3 v3Target, EffectPool CollisionEffect, SwitchDevice SD,Transform LeadObject = null, float fCloseTime = 2f)
    {
        g_SM = SM;
        g_CollisionEffect = CollisionEffect;
        g_SD = SD;
        g_LeadObject = LeadObject;

        //產生移動方向
        g_v3CreateMoveDir = new Vector3(Random.Range(-1f, 1f), Random.Range(0.8f, 1f), Random.Range(-1f, 1f));
        g_v3CreateMoveDir.Normalize();
        g_fCreateMoveSpeedVal = g_fCreateMoveSpeed;
        g_fPiX = Random.Range(0f, g_fPI2);
        g_fPiY = Random.Range(0f, g_fPI2);
        g_fPiZ = Random.Range(0f, g_fPI2);
        g_fSpeedX = Random.Range(g_fSpeedMin, g_fSpeedMax);
        g_fSpeedY = Random.Range(g_fSpeedMin, g_fSpeedMax);
        g_fSpeedZ = Random.Range(g_fSpeedMin, g_fSpeedMax);
        g_fFollowSpeed = 0;
        g_fFreeTimeVal = g_fFreeTime;
        g_bCollision = false;
        g_v3Target = v3Target;
        g_fCloseTime = fCloseTime;
    }

	void Update ()
    {

        g_fDeltaTime = g_SM.GetWorldDeltaTime();

        if (g_fDeltaTime <= 0) { return; }

        //有碰撞，關閉靈魂遊戲物件
        if (g_bCollision)
        {
            // Once the soul is collected, only this countdown runs; the object then deactivates
            // itself.
            if (g_fCloseTime <= 0)
                gameObject.SetActive(false);
            else
                g_fCloseTime -= g_fDeltaTime;
            return;
        }

        Vector3 v3MoveVal = Vector3.zero;

        //主軌道
        float fTmpX = Mathf.Sin(g_fPiX) * g_fDeltaTime;
        // The delta scaling cancels out when normalized, so the wobble adds a unit-length
        // velocity, or zero if all three sines are zero.
        float fTmpY = Mathf.Sin(g_fPiY) * g_fDeltaTime;
        float fTmpZ = Mathf.Sin(g_fPiZ) * g_fDeltaTime;
        g_fPiX += g_fSpeedX * g_fDeltaTime;
        g_fPiY += g_fSpeedY * g_fDeltaTime;
        g_fPiZ += g_fSpeedZ * g_fDeltaTime;
        Vector3 v3Tmp = new Vector3(fTmpX, fTmpY, fTmpZ);
        v3Tmp.Normalize();
        v3MoveVal += v3Tmp;

        //出生緩衝方向
        if (g_fCreateMoveSpeedVal > 0)
        {
            g_fCreateMoveSpeedVal -= g_fDeltaTime;

            if (g_fCreateMoveSpeedVal < 0)
                g_fCreateMoveSpeedVal = 0;

            // The birth direction leans upward, with y between 0.8 and 1 before normalizing, and
            // its speed equals the remaining push time.
            v3MoveVal += g_v3CreateMoveDir * g_fCreateMoveSpeedVal;
        }

        //飛向主角
        if (g_fFreeTimeVal <= 0)
        {
            if (g_WGM != null)
            {
                Vector3 v3FollowTmp = g_WGM.GetCenter() - transform.position;
                v3FollowTmp.Normalize();
                v3MoveVal += v3FollowTmp * g_fFollowSpeed;
            }
            else
            {
                Vector3 v3FollowTmp;
                // A lead object, when given, is followed instead of the target point, but arrival
                // is still measured against g_v3Target.
                if (g_LeadObject == null)
                    v3FollowTmp = g_v3Target - transform.position;
                else
                    v3FollowTmp = g_LeadObject.position - transform.position;
                v3FollowTmp.Normalize();
                v3MoveVal += v3FollowTmp * g_fFollowSpeed;
            }
            // Raised after use, so the speed can pass 50 by one step.
            if (g_fFollowSpeed < g_fFollowSpeedMax)
                g_fFollowSpeed += g_fDeltaTime * 4;
        }
        else
            g_fFreeTimeVal -= g_fDeltaTime;

        g_PrePosition = transform.position;
        // The velocity sums the wobble, the birth push and the homing pull, and is applied in
        // world space.
        transform.Translate(v3MoveVal * g_fDeltaTime, Space.World);

        //判斷是否碰撞到目標
        if (g_fFreeTimeVal <= 0)
        {
            if (g_WGM != null)
            {
                RaycastHit hit;
                // Layer 9 only, a mask of 512.
                LayerMask lmPlayer = (LayerMask)(1 << 9);

                v3MoveVal.Normalize();
                // The ray starts one unit behind the previous position and reaches 1.2 times the
                // distance to the current position, covering the whole frame's travel with a
                // margin.
                g_PrePosition -= v3MoveVal;

                if (Physics.Raycast(g_PrePosition, v3MoveVal, out hit, (transform.position - g_PrePosition).magnitude * 1.2f, (int)lmPlayer))
                {
                    // Besides being on the layer, the hit must carry the Player tag.
                    if (hit.transform.tag == "Player")
                    {
                        // Stop(true) also stops child systems. Setting g_bCollision makes later
                        // Updates run only the close countdown.
                        ParticleSystem Ps = GetComponent<ParticleSystem>();
                        if (Ps != null)
                            Ps.Stop(true);

                        g_bCollision = true;

                        g_CollisionEffect.NewUse(transform.position, transform.rotation);

                        g_WGM.SetReceiveSoul(SoulType, Quality);
                    }
                }
            }
            else
            {
                // Event souls are collected within 0.35 units of the target point.
                if (Vector3.Distance(transform.position, g_v3Target) < 0.35f)
                {
                    ParticleSystem Ps = GetComponent<ParticleSystem>();
                    if (Ps != null)
                        Ps.Stop(true);

                    g_bCollision = true;

                    g_CollisionEffect.NewUse(transform.position, transform.rotation);

                    // The switch is activated and opened only when it is inactive, so a later soul
                    // does not open it again.
                    if (!g_SD.gameObject.activeSelf)
                    {
                        g_SD.gameObject.SetActive(true);
                        g_SD.Open();
                    }
                }
            }
        }
    }
}
