/*
 * Moves a sword-energy projectile along a fixed direction and, each frame, sweeps the space it
 * just crossed for the player and for scene geometry. SetTarget and SetLife must both be called
 * first, because Update does nothing while the direction is zero or the life is spent.
 * SetCollisionEffect supplies the two effect pools that the hit branches use. Player and wall hits
 * are each handled once per SetTarget. A wall hit stops the particle system, which also ends the
 * player checks, while the projectile keeps flying until its life runs out and it deactivates
 * itself.
 */
using UnityEngine;

public class BossAct01_AttackSwordEnergy : MonoBehaviour {
    #region 變數

    SceneManager g_SM;
    ParticleSystem g_PS;
    AttackData g_AData;
    Vector3 g_Direction;
    /// <summary>
    /// Speed in units per second of player time; at 40 and a 0.016 s frame the projectile moves
    /// 0.64 units.
    /// </summary>
    float g_fSpeed = 40f;
    Vector3 g_PrePosition;
    /// <summary>
    /// Passed to BoxCast as half extents, so the swept box is 17 by 1.6 by 6 units, turned by the
    /// object's rotation.
    /// </summary>
    Vector3 g_v3Size = new Vector3(8.5f, 0.8f, 3f);
    bool g_bSceneCollision;
    bool g_bPlayerCollision;
    float g_fLife;
    EffectPool g_CollisionPool;
    EffectPool g_CollisionWallPool;

    #endregion

    #region 主程式
    // Use this for initialization
    void Start () {
        g_SM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();
        if (g_SM == null)
        {
            Debug.LogError("找不到SceneManager");
        }
        g_PS = GetComponent<ParticleSystem>();
        if (g_PS == null)
        {
            Debug.LogError(transform.name+ " 特效錯誤");
        }
        g_AData = GetComponent<AttackData>();
        if (g_AData == null)
        {
            Debug.LogError(transform.name + " 攻擊資料錯誤");
        }
        // Both hit flags start cleared; SetTarget clears them again so the same instance can be
        // fired anew.
        g_bSceneCollision = false;
        g_bPlayerCollision = false;

    }
	
	// Update is called once per frame
	void Update () {
        if(g_Direction ==Vector3.zero ||g_fLife <=0)
        {
            return;
        }
        float Delta = g_SM.GetPlayerDeltaTime();
        if(Delta <= 0)
        {
            return;
        }
        // The direction is normalized, so this start point lies one unit behind the position
        // before the move, and the sweep also covers that unit.
        g_PrePosition = transform.position - g_Direction;
        transform.Translate(g_Direction* g_fSpeed  * Delta, Space.World);
        if(!g_PS.isStopped)
        {
            //檢查是否碰到人
            if(!g_bPlayerCollision)
            {
                RaycastHit Hit;
                LayerMask  Mask = 1 << LayerMask.NameToLayer("Character");
                // Cast length is the distance from that start point to the new position, i.e. 1
                // plus speed times delta; with 40 and 0.016 it is 1.64.
                bool Find = Physics.BoxCast(g_PrePosition, g_v3Size, g_Direction, out Hit, transform.rotation, (transform.position - g_PrePosition).magnitude, Mask);
                if (Find)
                {
                    if(Hit.transform.tag == "Player")
                    {
                        WizardGirlManage Player = Hit.transform.GetComponent<WizardGirlManage>();
                        if(Player!= null)
                        {
                            g_AData.SetHit(Hit.collider, transform.position);
                            g_AData.SetHitDirection(g_PrePosition - Player.transform.position);
                            // When Hit returns true, the hit effect, a pause taken from the attack
                            // data and a random camera shake follow; when it returns false, only a
                            // fixed 0.5/0.4 pause is applied. Either way the player is not checked
                            // again until the next SetTarget.
                            if (Player.Hit(g_AData, true))
                            {
                                //創建特效
                                g_CollisionPool.NewUse(Hit.point, transform.rotation);

                                //設定暫停
                                g_SM.SetPlayerPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                                g_SM.SetWorldPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                                g_SM.GetCameraController().SetRandomShake(g_AData.g_fCameraMagnitude, g_AData.g_fCameraRoughness, g_AData.g_fCameraFadeOutTime);
                            }
                            else
                            {
                                g_SM.SetPlayerPauseTime(0.5f, 0.4f);
                                g_SM.SetWorldPauseTime(0.5f, 0.4f);
                            }
                            g_bPlayerCollision = true;

                        }

                    }
                }
                
            }

            if(!g_bSceneCollision)
            {
                RaycastHit Hit;
                LayerMask Mask = 1 << LayerMask.NameToLayer("Default");
                bool Find = Physics.Raycast(g_PrePosition, g_Direction, out Hit, (transform.position - g_PrePosition).magnitude, Mask);
                if (Find)
                {

                    // Stopping the particle system here turns off both checks in later frames,
                    // since they run only while it is not stopped; the object still moves.
                    ParticleSystem ps = GetComponent<ParticleSystem>();
                    if(ps!= null)
                    {
                        ps.Stop(true);
                    }
                    else
                    {
                        Debug.LogError("錯誤");
                    }

                    //創建特效
                    g_CollisionWallPool.NewUse(Hit.point, transform.rotation);

                    //設置環境聲
                    g_SM.CreateSoundWave(Hit.point, 20f, SceneManager.SoundWaveType.Battle);

                    g_bSceneCollision = true;
                    g_SM.GetCameraController().SetRandomShake(g_AData.g_fCameraMagnitude, g_AData.g_fCameraRoughness, g_AData.g_fCameraFadeOutTime);
                }
            }


        }

        //壽命計算
        g_fLife -= Delta;
        // Life counts down in player time; at zero the object deactivates, and Update stays idle
        // until SetLife gives it time again.
        if (g_fLife <= 0)
        {
            gameObject.SetActive(false);
        }

    }
    #endregion
    #region 測試區
    /// <summary>
    /// Must run before the first hit, since both hit branches call NewUse on these pools.
    /// </summary>
    public void SetCollisionEffect(EffectPool Effect, EffectPool WallEffect)
    {
        g_CollisionPool = Effect;
        g_CollisionWallPool = WallEffect;
    }

    #endregion
    #region 公開設定

    /// <summary>
    /// Normalizing lets speed alone set the distance per second; a zero vector leaves the
    /// projectile idle.
    /// </summary>
    public void SetTarget(Vector3 Direction)
    {
        g_Direction = Direction.normalized;
        g_bSceneCollision = false;
        g_bPlayerCollision = false;
    }

    public void SetLife(float fLife)
    {
        g_fLife = fLife;
    }

    #endregion
}
