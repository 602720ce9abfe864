/*
 * Runs a timed box sweep for a stationary attack area and applies its attack data to the player it
 * catches. InitData must be called before the first Update. It binds the scene manager, builds a
 * one-slot hit effect pool and reads the AttackData only once, but on every call it re-captures
 * the position and restarts both timers. Time runs on the world clock, so a zero world delta
 * freezes the window.
 */
using UnityEngine;

public class BoxRangeCollision : MonoBehaviour {

    #region 變數

    public Vector3 BoxCollisionCenter;
    public Vector3 BoxCollisionSize;
    public Vector3 MoveDirection;
    public float CollisionWait;
    public float CollisionLength = 1f;
    public float CollisionTime = 0.1f;
    public float CollisionInterval = 0.3f;
    public GameObject CollisionEffect;

    SceneManager g_SM;
    float g_fTime;
    float g_fInterval;

    Vector3 g_Pos;

    EffectPool g_EffCollision;

    AttackData g_AD;


    #endregion

    #region 主程式
    // Use this for initialization
    void Start () {
    }

    public void InitData(SceneManager SM)
    {
        if(g_SM ==null)
        {
            g_SM = SM;
        }
        
        if(g_EffCollision == null)
        {
            //新增攻擊碰撞
            g_EffCollision = new EffectPool();
            // One slot with a 2 s life and a 3 s close delay, so every new hit restarts the same
            // effect instance.
            g_EffCollision.Initail(CollisionEffect, g_SM.transform.FindChild("EnemyEffect"), 1,2,3);
            g_SM.AddEffect(g_EffCollision);
        }
        if(g_AD == null)
        {
            g_AD = GetComponent<AttackData>();
        }

        // The sweep origin is taken here and not each frame, so moving the object after InitData
        // does not move the hit area.
        g_Pos = transform.position;

        g_fTime = 0;
        g_fInterval = 0;
    }

    // Update is called once per frame
    void Update () {
        float Delta = g_SM.GetWorldDeltaTime();
        if(Delta <=0)
        {
            return;
        }


        //進行碰撞判斷
        if(g_fTime >= CollisionWait&& g_fTime < (CollisionWait+ CollisionTime))
        {
            // g_fInterval keeps falling outside the window, so the first check in it passes. After
            // a player is found it blocks sweeps for CollisionInterval, so with the defaults of
            // 0.1 and 0.3 at most one hit lands per window.
            if (g_fInterval <= 0)
            {
                RaycastHit Hit;
                LayerMask Mask = 1 << LayerMask.NameToLayer("Character");
                bool Find = Physics.BoxCast(g_Pos + BoxCollisionCenter, BoxCollisionSize, MoveDirection.normalized, out Hit, transform.rotation, CollisionLength, Mask);

                //判斷Tag決定事件
                if (Find)
                {
                    WizardGirlManage Player = Hit.transform.GetComponent<WizardGirlManage>();
                    if (Player != null)
                    {
                        //設定受擊
                        Vector3 hitpos = Player.GetCenter() - MoveDirection * Player.GetRadius();
                        g_AD.SetHit(Hit.collider, hitpos);
                        g_AD.SetHitDirection(-transform.forward);

                        //主角受擊
                        if (Player.Hit(g_AD, true))
                        {
                            //創建特效
                            g_EffCollision.NewUse(hitpos, transform.rotation);

                            //設定暫停
                            g_SM.SetPlayerPauseTime(g_AD.g_fPauseTime, g_AD.g_fPauseScaleTime);
                            g_SM.SetWorldPauseTime(g_AD.g_fPauseTime, g_AD.g_fPauseScaleTime);
                            g_SM.GetCameraController().SetShake(g_AD.g_v3CameraDriection, g_AD.g_fCameraMagnitude, g_AD.g_fCameraRoughness, g_AD.g_fCameraFadeOutTime);
                        }
                        else
                        {
                            g_SM.SetPlayerPauseTime(0.5f, 0.4f);
                            g_SM.SetWorldPauseTime(0.5f, 0.4f);
                        }

                        // Set whether or not Hit returned true, so a rejected hit also starts the
                        // wait.
                        g_fInterval = CollisionInterval;
                    }
                }
            }
        }

        g_fTime += Delta;
        g_fInterval -= Delta;
    }


    #endregion

    #region 測試區



    #endregion
}
