/*
 * Drives GhostC's bite, spit and birth effects and its sound effects. InitData creates the pools
 * and loads each sound from its prefab onto this ghost. PlaySpitEffect launches a TargetArc
 * projectile from the ShotPoint child toward the point last passed to UpdateTarget and hands it
 * both collision pools. The looping move sound is faded by a 0-to-1 gain in Update: it rises while
 * the ghost is alive and falls after PlaySEDead, at one unit per second of world time.
 */
using UnityEngine;

public class GhostCEffectPlay : MonoBehaviour
{
  // 預鑄物件
    public GameObject GhostC_Bite;
    public GameObject GhostC_SpitShot;
    public GameObject GhostC_SpitBullet;
    public GameObject GhostC_BulletCollision;
    public GameObject GhostC_BulletCollision02;
    public GameObject GhostC_BirthEffect;
    public GameObject SE_Move;//替身 音
    public GameObject SE_Bite;//替身 咬
    public GameObject SE_Spit;//替身  噴
    public GameObject SE_Destroy;//替身 摧毀
    public GameObject SE_DashBite;//替身 暝咬

    // 場景管理員
    private SceneManager g_SM;
    // 特效的父物件
    private Transform g_EffectParent;
    // 作爲特效池
    private EffectPool g_Bite;
    private EffectPool g_Shot;
    private EffectPool g_SpitBullet;
    private EffectPool g_BulletCollision;
    private EffectPool g_BulletCollision02;
    private EffectPool g_Birth;
    private SoundEffect g_SEMove;
    private SoundEffect g_SEBite;
    private SoundEffect g_SESpit;
    private SoundEffect g_SEDestroy;
    private SoundEffect g_SEDashBite;
    // 移動音量
    private bool g_bMoveVolumeDeath;
    private float g_fMoveVolume;
    /// <summary>
    /// g_fMoveVolumeDeath is that gain; it starts at 0, so the first PlaySEMove begins silent and
    /// reaches full volume after about 1 s.
    /// </summary>
    private float g_fMoveVolumeDeath;
    /// <summary>
    /// Pitch offset set by SetMoveVolume; 0.5 is added to it whenever it is applied.
    /// </summary>
    private float g_fMovePitch;


    private Transform g_ShotPoint;
    //目標
    private Vector3 g_v3Target = Vector3.zero;


    void Start()
    {

    }

    // 初始化數據
    public void InitData(SceneManager SM)
    {
        g_SM = SM;
        g_EffectParent = g_SM.transform.FindChild("EnemyEffect");

        // 取得發射點文件
        if ((g_ShotPoint = Common.FindChild(this.transform, "ShotPoint")) == null)
        {
            Debug.Log(name + " : 找不到發射點");
        }

        g_Bite = new EffectPool();
        g_Bite.Initail(GhostC_Bite, g_EffectParent, 1, 3, 1);
        g_SM.AddEffect(g_Bite);

        g_Shot = new EffectPool();
        g_Shot.Initail(GhostC_SpitShot, g_EffectParent, 2, 3, 1);
        g_SM.AddEffect(g_Shot);

        g_SpitBullet = new EffectPool();
        // The bullet pool is the only one here not registered with the scene manager through
        // AddEffect.
        g_SpitBullet.Initail(GhostC_SpitBullet, g_EffectParent, 2, 5, 1);
        // 撞擊特效的母物件
        g_BulletCollision = new EffectPool();
        g_BulletCollision.Initail(GhostC_BulletCollision, g_EffectParent, 2, 3, 1);
        g_SM.AddEffect(g_BulletCollision);

        g_BulletCollision02 = new EffectPool();
        g_BulletCollision02.Initail(GhostC_BulletCollision02, g_EffectParent, 2, 3, 1);
        g_SM.AddEffect(g_BulletCollision02);

        g_Birth = new EffectPool();
        g_Birth.Initail(GhostC_BirthEffect, this.transform, 1, 2, 3);
        g_SM.AddEffect(g_Birth);

        // 音效部分
        g_SEMove = Common.GetSoundEffectOfPrefabs(SE_Move, this.transform);
        g_SEBite = Common.GetSoundEffectOfPrefabs(SE_Bite, this.transform);
        g_SESpit = Common.GetSoundEffectOfPrefabs(SE_Spit, this.transform);
        g_SEDestroy = Common.GetSoundEffectOfPrefabs(SE_Destroy, this.transform);
        g_SEDashBite = Common.GetSoundEffectOfPrefabs(SE_DashBite, this.transform);
        // Base move volume; the volume actually applied is this times the fade gain.
        g_fMoveVolume = 1;
    }

    void Update()
    {
        // 取得遊戲時間
        float fUpdateTime = g_SM.GetWorldDeltaTime();
        // 如果減速以達冰凍狀態就略過
        if (fUpdateTime <= 0)
        {
            // Returning here also pauses the move-sound fade while time is frozen.
            return;
        }

        // 更新特效
        g_Bite.Update();
        g_Shot.Update();
        g_SpitBullet.Update();
        g_BulletCollision.Update();
        g_BulletCollision02.Update();
        g_Birth.Update();

        // 移動音效漸弱
        if (g_SEMove != null && g_SEMove.GetIsPlaying())
        {
            // 死亡就漸弱
            if (g_bMoveVolumeDeath)
            {
                if (g_fMoveVolumeDeath > 0)
                {
                    g_fMoveVolumeDeath -= fUpdateTime;
                    if (g_fMoveVolumeDeath < 0)
                    {
                        g_fMoveVolumeDeath = 0;
                    }
                }
            }
            // 漸增
            else
            {
                if (g_fMoveVolumeDeath < 1)
                {
                    g_fMoveVolumeDeath += fUpdateTime;
                    if (g_fMoveVolumeDeath > 1)
                    {
                        g_fMoveVolumeDeath = 1;
                    }
                }
            }

            // Example: a gain of 0.5 and a SetMoveVolume input of 0.8, captured when the gain was
            // 1, give volume 0.5 and pitch 0.8 + 0.5 = 1.3.
            g_SEMove.Set(g_fMoveVolume * g_fMoveVolumeDeath, g_fMovePitch + 0.5f);
        }
    }

    // 物件化視覺效果＋　物件化音效
    #region 視覺效果

    // 咬的特效
    public void PlayBit()
    {
        // Needs the ShotPoint child found in InitData; the bite uses its position and rotation.
        g_Bite.NewUse(g_ShotPoint.position, g_ShotPoint.rotation);
    }

    public void UpdateTarget(Vector3 Target)
    {
        g_v3Target = Target;
    }
    // 噴射特效
    public void PlaySpitEffect()
    {
        g_Shot.NewUse(g_ShotPoint.position, g_ShotPoint.rotation);
        g_SpitBullet.NewUse(g_ShotPoint.position, g_ShotPoint.rotation);
        // The arc gets both the target and this ghost's position, and a life one more than the
        // pool's life value.
        TargetArc Target = g_SpitBullet.GetGO().GetComponent<TargetArc>();
        Target.SetTarget(g_v3Target, this.transform.position);
        Target.SetCollisionEffect(g_BulletCollision);
        Target.SetCollisionEffect02(g_BulletCollision02);
        Target.SetLife(g_SpitBullet.GetLife() + 1);
    }

    public void PlayBirthEffect()
    {
        g_Birth.NewUse(transform.position, transform.rotation);
    }

    // 移動音效（Loop播放）
    public void PlaySEMove()
    {
        if (g_SEMove != null)
        {
            g_SEMove.Play(0, g_fMoveVolume * g_fMoveVolumeDeath, g_fMovePitch + 0.5f);
            // Playing the loop clears the death flag, so later Updates fade the gain back toward
            // 1.
            g_bMoveVolumeDeath = false;
        }
    }

    public void StopSELoopSoune()
    {
        if (g_SEMove != null)
        {
            g_SEMove.Stop();
        }
    }
    public void SetMoveVolume(float fVolume)
    {

        // The clamped input becomes the pitch offset, scaled by the fade gain at the moment of the
        // call: an input of 0.8 with a gain of 0.5 stores 0.4, heard as pitch 0.9.
        g_fMovePitch = Common.Clamp(fVolume, 0, 1) * g_fMoveVolumeDeath;
    }

    // 咬人的音效
    public void PlaySEBite()
    {
        if (g_SEBite != null)
        {
            g_SEBite.Play(0, 1, 1);
        }
    }
    //暝咬
    public void PlaySEDashBite()
    {
        if (g_SEDashBite != null)
        {
            g_SEDashBite.Play(0, 1, 0.6f);
        }
    }
    // 被咬到的音效
    public void PlayDamaged()
    {
        // Reuses the bite sound at pitch 1.5; the death sound below uses it at 0.5.
        if (g_SEBite != null)
        {
            g_SEBite.Play(0, 1, 1.5f);
        }
    }

    // 吐的音效
    public void PlaySpit()
    {
        if (g_SESpit != null)
        {
            g_SESpit.Play(0, 1, 0.75f);
        }
    }

    // 死亡時的音效
    public void PlaySEDead()
    {
        if (g_SEBite != null)
        {
            g_SEBite.Play(0, 1, 0.5f);
        }
        // Marks death so the move loop fades out, whether or not the bite sound exists.
        g_bMoveVolumeDeath = true;
    }
    //摧毀
    public void PlaySEDestroy()
    {
        if (g_SEDestroy != null)
        {
            g_SEDestroy.PlayRandom(1, 1);
        }
    }
    #endregion

    // 更新特效時間（冰雪時調整）
    public void SetTimeScale(float fTimeScale)
    {
        // Every sound that was loaded gets the factor; the effect pools are not scaled here.
        if (g_SEMove != null)
        {
            g_SEMove.SetTimeScale(fTimeScale);
        }

        if (g_SEBite != null)
        {
            g_SEBite.SetTimeScale(fTimeScale);
        }

        if (g_SESpit != null)
        {
            g_SESpit.SetTimeScale(fTimeScale);
        }

        if (g_SEDestroy != null)
        {
            g_SEDestroy.SetTimeScale(fTimeScale);
        }
        if (g_SEDashBite != null)
        {
            g_SEDashBite.SetTimeScale(fTimeScale);
        }
    }
}
