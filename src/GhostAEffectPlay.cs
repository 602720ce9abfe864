/*
 * Owns one effect pool per GhostA effect prefab and plays them at the ghost's own position and
 * rotation on request. InitData must run before Update, since Update reads world delta time from
 * the scene manager it stores and advances every pool. Most play methods take an object from a
 * pool and hand it the scene manager before starting it. PlaySplash02 instead arms a timer, so
 * Update spawns a line of splashes, one per tick. SetTimeScale passes a slow-down factor to the
 * pools and to the object each pool currently returns.
 */
using UnityEngine;

public class GhostAEffectPlay : MonoBehaviour
{
  // 預鑄物件
    public GameObject GhostA_BirthEffect;
    public GameObject GhostA_Splash01;
    public GameObject GhostA_Splash02;
    public GameObject GhostA_ComboA01;
    public GameObject GhostA_ComboA02;
    public GameObject GhostA_ComboA03;
    public GameObject GhostA_RightBack;
    public GameObject GhostA_g_LeftBack;
    public GameObject GhostA_Run;
    public GameObject GhostA_Rotate;
    public GameObject GhostA_Slap;
    public GameObject GhostA_Press;

    private SceneManager g_SM;
    // 特效的父物件
    private Transform g_EffectParent;
    // 作爲特效池
    private EffectPool g_Birth;
    private EffectPool g_Splash01;
    private EffectPool g_Splash02;
    private EffectPool g_ComboA01;
    private EffectPool g_ComboA02;
    private EffectPool g_ComboA03;
    private EffectPool g_RightBack;
    private EffectPool g_LeftBack;
    private EffectPool g_Run;
    private EffectPool g_Rotate;
    private EffectPool g_Slap;
    private EffectPool g_Press;

    /// <summary>
    /// Start point and direction captured by PlaySplash02 for the whole line of splashes.
    /// </summary>
    private Vector3 g_v3SplashPos;
    private Vector3 g_v3SplashDir;
    private const int g_iSplashNum = 10;
    /// <summary>
    /// g_iSplashVal counts the splashes spawned so far, g_fSplashTimeVal accumulates world time
    /// toward the next one, and g_bSplash stays true while a line is still being laid.
    /// </summary>
    private int g_iSplashVal = 0;
    private const float g_fSplashTime = 0.1f;
    private float g_fSplashTimeVal = 0;
    private bool g_bSplash = false;

    void Start()
    {

    }
    // 初始特效
    public void InitData(SceneManager SM)
    {
        g_SM = SM;
        g_EffectParent = g_SM.transform.FindChild("EnemyEffect");
        //
        g_Birth = new EffectPool();
        // Birth is the only pool parented to this ghost and the only one registered with the scene
        // manager through AddEffect; the rest hang under EnemyEffect.
        g_Birth.Initail(GhostA_BirthEffect, this.transform, 1, 2, 3);
        g_SM.AddEffect(g_Birth);
        //
        g_Splash01 = new EffectPool();
        g_Splash01.Initail(GhostA_Splash01, g_EffectParent, 1, 2, 0.5f);
        //
        g_Splash02 = new EffectPool();
        // Its third argument is g_iSplashNum, the same count of splashes Update spawns for each
        // PlaySplash02.
        g_Splash02.Initail(GhostA_Splash02, g_EffectParent, g_iSplashNum, 3, 3);
        //
        g_ComboA01 = new EffectPool();
        g_ComboA01.Initail(GhostA_ComboA01, g_EffectParent, 1, 2, 0.5f);
        //
        g_ComboA02 = new EffectPool();
        g_ComboA02.Initail(GhostA_ComboA02, g_EffectParent, 1, 2, 0.5f);
        //
        g_ComboA03 = new EffectPool();
        g_ComboA03.Initail(GhostA_ComboA03, g_EffectParent, 1, 2, 0.5f);
        //
        g_RightBack = new EffectPool();
        g_RightBack.Initail(GhostA_RightBack, g_EffectParent, 1, 2,0.5f);
        //
        g_LeftBack = new EffectPool();
        g_LeftBack.Initail(GhostA_g_LeftBack, g_EffectParent, 1, 2, 0.5f);
        //
        g_Run = new EffectPool();
        g_Run.Initail(GhostA_Run, g_EffectParent, 1, 2, 0.5f);
        //
        g_Rotate = new EffectPool();
        g_Rotate.Initail(GhostA_Rotate, g_EffectParent, 1,6,1);
        //
        g_Slap = new EffectPool();
        g_Slap.Initail(GhostA_Slap, g_EffectParent, 1, 2, 0.5f);
        //
        g_Press = new EffectPool();
        g_Press.Initail(GhostA_Press, g_EffectParent, 1, 2, 0.5f);
    }

    /// <summary>
    /// Skips everything, including pool updates and the splash timer, when world delta time is zero
    /// or less.
    /// </summary>
    void Update()
    {
        // 取得遊戲時間
        float fUpdateTime = g_SM.GetWorldDeltaTime();
        // 如果減速以達冰凍狀態就略過
        if (fUpdateTime <= 0)
        {
            return;
        }
        // 產生噴灑體的特效
        if (g_bSplash)
        {
            // Subtracting the interval keeps leftover time, but at most one splash spawns per
            // frame, so with frames longer than 0.1 s the line is laid more slowly.
            if (g_fSplashTimeVal >= g_fSplashTime)
            {
                g_fSplashTimeVal -= g_fSplashTime;
                // The pre-increment makes the first splash land 2 units ahead of the stored
                // position, the second 4, and so on up to 20 units for the tenth. Position and
                // direction are those saved by PlaySplash02, while rotation follows the ghost now.
                g_Splash02.NewUse(g_v3SplashPos + g_v3SplashDir * (++g_iSplashVal) * 2, transform.rotation);
                GhostAAttackSplash02 splash = g_Splash02.GetGO().GetComponent<GhostAAttackSplash02>();
                splash.InitData(g_SM);
                splash.Play();
                BoxRangeCollision collision = g_Splash02.GetGO().GetComponent<BoxRangeCollision>();
                collision.InitData(g_SM);
                // After the tenth splash the timer is switched off; the counter is reset only by
                // the next PlaySplash02.
                if (g_iSplashVal >= g_iSplashNum)
                {
                    g_bSplash = false;
                }
            }
            g_fSplashTimeVal += fUpdateTime;
        }
        // 更新特效
        g_Birth.Update();
        g_Splash01.Update();
        g_Splash02.Update();
        g_ComboA01.Update();
        g_ComboA02.Update();
        g_ComboA03.Update();
        g_RightBack.Update();
        g_LeftBack.Update();
        g_Run.Update();
        g_Rotate.Update();
        g_Slap.Update();
        g_Press.Update();
    }


    #region 視覺效果
    // 啟動特效
    public void PlaySplash01()//DEAd 十字光
    {
        g_Splash01.NewUse(transform.position, transform.rotation);
        // The pool object must carry an Evaporating01 component; InitDate gives it the scene
        // manager before PlayEffect(false) starts it.
        Evaporating01 effect = g_Splash01.GetGO().GetComponent<Evaporating01>();
        effect.InitDate(g_SM);
        effect.PlayEffect(false);//DEAd 十字光
    }

    public void PlaySplash02()//散佈
    {
        // Starting the timer at the full interval makes the first splash appear on the next Update
        // rather than 0.1 s later. Calling this again mid-line restarts the count from zero at the
        // new position.
        g_v3SplashPos = transform.position;
        g_v3SplashDir = transform.forward;
        g_bSplash = true;
        g_fSplashTimeVal = g_fSplashTime;
        g_iSplashVal = 0;
    }

    public void PlayComboA01()
    {
        g_ComboA01.NewUse(transform.position, transform.rotation);
        Evaporating01 effect = g_ComboA01.GetGO().GetComponent<Evaporating01>();
        effect.InitDate(g_SM);
        effect.PlayEffect(false);
    }

    public void PlayComboA02()
    {
        g_ComboA02.NewUse(transform.position, transform.rotation);
        Evaporating01 effect = g_ComboA02.GetGO().GetComponent<Evaporating01>();
        effect.InitDate(g_SM);
        effect.PlayEffect(false);
    }

    public void PlayComboA03()
    {
        g_ComboA03.NewUse(transform.position, transform.rotation);
        Evaporating01 effect = g_ComboA03.GetGO().GetComponent<Evaporating01>();
        effect.InitDate(g_SM);
        effect.PlayEffect(false);
    }

    public void RightBack()//右後退地面煙
    {
        g_RightBack.NewUse(transform.position, transform.rotation);
        Evaporating01 effect = g_RightBack.GetGO().GetComponent<Evaporating01>();
        effect.InitDate(g_SM);
        effect.PlayEffect(false);
    }
    public void LeftBack()
    {
        g_LeftBack.NewUse(transform.position, transform.rotation);
        Evaporating01 effect = g_LeftBack.GetGO().GetComponent<Evaporating01>();
        effect.InitDate(g_SM);
        effect.PlayEffect(false);
    }

    public void RunAttackEffect()//移動傷害
    {
        g_Run.NewUse(transform.position, transform.rotation);
        Evaporating01 effect = g_Run.GetGO().GetComponent<Evaporating01>();
        effect.InitDate(g_SM);
        effect.PlayEffect(false);
    }

    public void RotateAttack()
    {
        g_Rotate.NewUse(transform.position, transform.rotation);
        GhostAAttackRotate effect = g_Rotate.GetGO().GetComponent<GhostAAttackRotate>();
        // The rotate effect gets this transform as well as the scene manager, unlike the
        // Evaporating01 effects, which get only the scene manager.
        effect.InitData(g_SM, transform);
    }

    public void SlapAttack()
    {
        g_Slap.NewUse(transform.position, transform.rotation);
        Evaporating01 effect = g_Slap.GetGO().GetComponent<Evaporating01>();
        effect.InitDate(g_SM);
        effect.PlayEffect(false);
    }

    public void PressAttack()
    {
        g_Press.NewUse(transform.position, transform.rotation);
        Evaporating01 effect = g_Press.GetGO().GetComponent<Evaporating01>();
        effect.InitDate(g_SM);
        effect.PlayEffect(false);
    }

    // 停止攻擊
    public void StopAttackEffect()
    {
        // GetGO is checked because the rotate pool may not have handed out an object yet; only the
        // rotate effect is stopped here.
        if (g_Rotate.GetGO() != null)
        {
            GhostAAttackRotate effect = g_Rotate.GetGO().GetComponent<GhostAAttackRotate>();
            if (effect != null)
            {
                effect.Stop();
            }
        }
    }

    public void PlayBirthEffect()
    {
        // Birth is only positioned and started by the pool; no component on it is initialized.
        g_Birth.NewUse(transform.position, transform.rotation);
    }
    #endregion

    // 更新特效時間（冰雪時調整）
    public void SetTimeScale(float fTimeScale)
    {
        // SplashEffect
        g_Splash01.SetTimeScale(fTimeScale);

        // 設定Go的時間速度
        GameObject GO = g_Splash01.GetGO();
        // Each pool's current object, if any, also gets the factor through its own component.
        // Birth is not included, and for Splash02 only the object is scaled, not the pool.
        if( GO != null )
        {
            GO.GetComponent<Evaporating01>().SetTimeScale(fTimeScale);
        }

        GO = g_Splash02.GetGO();
        if (GO != null)
        {
            GO.GetComponent<GhostAAttackSplash02>().SetTimeScale(fTimeScale);
        }
        // GhostComboA01Effect
        g_ComboA01.SetTimeScale(fTimeScale);

        // 設定Go的時間速度
        GO = g_ComboA01.GetGO();
        if (GO != null)
        {
            GO.GetComponent<Evaporating01>().SetTimeScale(fTimeScale);
        }

        g_ComboA02.SetTimeScale(fTimeScale);

        GO = g_ComboA02.GetGO();
        if (GO != null)
        {
            GO.GetComponent<Evaporating01>().SetTimeScale(fTimeScale);
        }

        // GhostComboA03Effect
        g_ComboA03.SetTimeScale(fTimeScale);

        // 設定Go的時間速度
        GO = g_ComboA03.GetGO();
        if (GO != null)
        {
            GO.GetComponent<Evaporating01>().SetTimeScale(fTimeScale);
        }

        // RightBack
        g_RightBack.SetTimeScale(fTimeScale);

        // 設定Go的時間速度
        GO = g_RightBack.GetGO();
        if (GO != null)
        {
            GO.GetComponent<Evaporating01>().SetTimeScale(fTimeScale);
        }

        // LeftBackEffect
        g_LeftBack.SetTimeScale(fTimeScale);

        // 設定Go的時間速度
        GO = g_LeftBack.GetGO();
        if (GO != null)
        {
            GO.GetComponent<Evaporating01>().SetTimeScale(fTimeScale);
        }

        // RunEffect
        g_Run.SetTimeScale(fTimeScale);

        // 設定Go的時間速度
        GO = g_Run.GetGO();
        if (GO != null)
        {
            GO.GetComponent<Evaporating01>().SetTimeScale(fTimeScale);
        }

        // RotateEffect
        g_Rotate.SetTimeScale(fTimeScale);

        // 設定Go的時間速度
        GO = g_Rotate.GetGO();
        if (GO != null)
        {
            // The rotate object is scaled through GhostAAttackRotate and the others through
            // Evaporating01, so each prefab must carry the matching component.
            GO.GetComponent<GhostAAttackRotate>().SetTimeScale(fTimeScale);
        }

        // SlapEffect
        g_Slap.SetTimeScale(fTimeScale);

        // 設定Go的時間速度
        GO = g_Slap.GetGO();
        if (GO != null)
        {
            GO.GetComponent<Evaporating01>().SetTimeScale(fTimeScale);
        }

        // PressEffect
        g_Press.SetTimeScale(fTimeScale);

        // 設定Go的時間速度
        GO = g_Press.GetGO();
        if (GO != null)
        {
            GO.GetComponent<Evaporating01>().SetTimeScale(fTimeScale);
        }
    }
}
