/*
 * Pulls enemies inside a 3-unit sphere around this object, hitting them on a repeating timer and
 * then once more with a stronger final grab. Start fetches the scene manager, the player manager
 * and this object's AttackData components. Update runs both phases on world time, and ResetData
 * rewinds the timers so the sequence can play again. Each landed hit gives the player MP, either
 * directly or as a spawned soul.
 */
using UnityEngine;

public class Absorb : MonoBehaviour {

    public float            g_fDuration = 1.4f;//吸收買體的時間
    public float            g_fDurationV2 = 1.5f; // 只是V2(大招)吸收回來的近身攻擊
    private float           g_fDurationVal;//計時器
    public float            g_fIntervals = 0.15f;//多久推一次
    private float           g_fIntervalsVal;//計時器
    private float           g_fRadius = 3f;//3公尺 判斷
    private SceneManager    g_SM = null;
    private WizardGirlManage g_WM;
    /// <summary>
    /// Index 0 is used for the repeated pulses and index 1 for the final grab, so the object needs
    /// at least two AttackData components.
    /// </summary>
    private AttackData[]    g_AD;
    /// <summary>
    /// Both phases spawn hit effects from this pool, so SetCollisionEffect must be called before
    /// the first enemy is caught.
    /// </summary>
    private EffectPool      g_CollisionPool;

    // Use this for initialization
    void Start() {
        g_SM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();//找Scen物件
        if(g_SM == null){
            Debug.LogError("找不到SceneManager");
        }

        g_WM = g_SM.GetPlayerManage();
        if(g_WM == null){
            Debug.LogError("Error");
        }

        g_AD = this.gameObject.GetComponents<AttackData>();//取得攻擊資料

        if (g_AD == null) {
            Debug.LogError("攻擊資料錯誤");
        }

        // Setting the interval timer to a full interval makes the first pulse fire on the first
        // frame that has world time.
        ResetData();
    }

    // Update is called once per frame
    void Update() {

        float fDeltaTime = g_SM.GetWorldDeltaTime();
        // When world time is stopped, neither timer advances, so the whole sequence is frozen.
        if (fDeltaTime <= 0f) {
            return;
        }

        // Phase one lasts while the elapsed time is at most g_fDuration. With the defaults, a
        // pulse lands about every 0.15 s, which gives roughly ten pulses in 1.4 s.
        if (g_fDurationVal <= g_fDuration) {//現在時間是否小於影片時間 ?

            if (g_fIntervalsVal >= g_fIntervals) {//攻擊間距計時器，是否達到吸收的時間
                // The interval is subtracted instead of reset to zero, so time left over from a
                // long frame counts toward the next pulse.
                g_fIntervalsVal -= g_fIntervals;
                Collider[] colliders;//碰撞體
                // The layer mask limits the sphere query to the two layers, and the tag check
                // below then keeps only colliders tagged Enemy.
                LayerMask TargetLayer = (1 << LayerMask.NameToLayer("Character")) | 
                                        (1 << LayerMask.NameToLayer("PlayerBlock"));

                //創建一個球體來碰撞player與角色

                colliders = Physics.OverlapSphere(this.transform.position, g_fRadius, TargetLayer.value);//創造球體的掃描(限定層)
                
                    for (int i = 0; i < colliders.Length; i++) {//將掃描到的定義Collider陣列

                        if (colliders[i].tag == "Enemy") {//如果找到標籤是Enemy的話

                            NPCManage NM = colliders[i].transform.GetComponent<NPCManage>();



                            if (NM != null) {

                                // The hit point and soul spawn point is the enemy's first lock
                                // point, so every enemy caught here needs at least one.
                                Vector3 v3 = NM.GetLockPosition()[0].GetTransform().position;
                                g_AD[0].SetHit(colliders[i].GetComponent<Collider>(), v3);

                                // The direction runs from the enemy toward the sphere's centre.
                                g_AD[0].SetHitDirection(transform.position - NM.transform.position);

                                // MP is granted only when NPCManage.Hit reports a landed hit. The
                                // effect and camera shake below still play for every enemy caught.
                                if (NM.Hit(g_AD[0])) {
                                    // While the player is changing, the 2 MP goes straight to the
                                    // player. Otherwise a soul worth 2 is dropped at the lock
                                    // point.
                                    if (g_WM.GetIsChangeing()) {
                                        g_WM.SetReceiveSoul(SoulSystem.SoulType.MP, 2);
                                    } else {
                                        g_SM.CreateSoul(SoulSystem.SoulType.MP, v3, 2);
                                    }
                                }

                                g_CollisionPool.NewUse(v3, colliders[i].transform.rotation);

                                g_WM.GetCamera().SetRandomShake(
                                    g_AD[0].g_fCameraMagnitude,
                                    g_AD[0].g_fCameraRoughness,
                                    g_AD[0].g_fCameraFadeOutTime,
                                    0f,
                                    false);
                            }
                        }
                    }
            }
            // This timer only advances in phase one, so it stays small once phase one ends. The
            // final-grab branch depends on that.
            g_fIntervalsVal += fDeltaTime;
        }

        else if (g_fDurationVal > g_fDurationV2 && g_fIntervalsVal < g_fDurationV2) {//只做怪物聚集的握力
            // Setting the timer to 50, above g_fDurationV2, closes this branch after one run. The
            // final grab therefore fires once, in the first frame after 1.5 s. Frames between 1.4
            // s and 1.5 s do nothing.
            g_fIntervalsVal = 50f;
            Collider[] colliders;
            LayerMask TargetLayer = (1 << LayerMask.NameToLayer("Character")) |
                                    (1 << LayerMask.NameToLayer("PlayerBlock"));

            colliders = Physics.OverlapSphere(this.transform.position, g_fRadius, TargetLayer.value);
            for (int i = 0; i < colliders.Length; i++) {

                if (colliders[i].tag == "Enemy") {//如果找到標籤是Enemy的話

                    NPCManage NM = colliders[i].transform.GetComponent<NPCManage>();

                    if (NM != null) {
                        Vector3 v3 = NM.GetLockPosition()[0].GetTransform().position;
                        g_AD[1].SetHit(colliders[i].GetComponent<Collider>(), v3);
                        g_AD[1].SetHitDirection(transform.position - NM.transform.position);



                        if (NM.Hit(g_AD[1])) {
                            if (g_WM.GetIsChangeing()) {
                                g_WM.SetReceiveSoul(SoulSystem.SoulType.MP, 8);
                            } else {
                                g_SM.CreateSoul(SoulSystem.SoulType.MP, v3, 8);
                            }

                            g_CollisionPool.NewUse(v3, colliders[i].transform.rotation);

                            // Only in the final grab, and only on a landed hit, are both the
                            // player and the world paused with the attack's pause time and scale.
                            g_SM.SetPlayerPauseTime(g_AD[1].g_fPauseTime, g_AD[1].g_fPauseScaleTime);
                            g_SM.SetWorldPauseTime(g_AD[1].g_fPauseTime, g_AD[1].g_fPauseScaleTime);

                            g_WM.GetCamera().SetRandomShake(
                                g_AD[1].g_fCameraMagnitude,
                                g_AD[1].g_fCameraRoughness,
                                g_AD[1].g_fCameraFadeOutTime,
                                0f,
                                false);
                        }
                    }

                }
            }



        }
        
        // Elapsed time advances every frame that has world time, in both phases and after them.
        g_fDurationVal += fDeltaTime;
	}

    /// <summary>
    /// 重置參數
    /// </summary>
    public void ResetData() {
        g_fDurationVal = 0f;
        // Restarts phase one and also reopens the final-grab branch, because the interval timer
        // goes back below g_fDurationV2.
        g_fIntervalsVal = g_fIntervals;
    }

    public void SetCollisionEffect(EffectPool CollisionEffect) {
        g_CollisionPool = CollisionEffect;

    }
}
