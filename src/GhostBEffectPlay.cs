/*
 * Runs GhostB's casting effects: a song circle, its success effect, and a magic volley of fire and
 * bullets toward a target supplied through UpdateTarget. InitData builds a separate
 * GhostBShotPoint object under EnemyEffect. Update moves it onto the ghost's ShotPoint child each
 * frame, so the song pools parented to it follow that point. PlayMagic01 arms the volley, Update
 * fires it on a timer, and StopAllMagic ends it along with the song effects.
 */
using UnityEngine;

public class GhostBEffectPlay : MonoBehaviour
{
  // 基本設定
    // 預鑄物件
    public GameObject GhostB_BirthEffect;
    public GameObject GhostB_Song01;//前
    public GameObject GhostB_Song01Success;//成功後
    public GameObject GhostB_Song01Fire;//火焰
    public GameObject GhostB_Song01Bullet;//子彈
    public GameObject GhostB_Song01Collision;//撞擊時

    private SceneManager g_SM;
    // 特效的父物件
    private Transform g_EffectParent;
    // 作爲特效池
    private EffectPool g_Birth;
    private EffectPool g_Song01;
    private EffectPool g_Song01Success;
    private EffectPool g_Song01Fire;
    private EffectPool Song01Bullet;
    private EffectPool GhostB01Collision;

    private Transform g_ShotPoint;//發射點
    private Transform g_SP;//發射點物件

    // 魔法攻擊一
    private bool g_bMagic01;
    private const float g_Magic01Time = 2;
    private float g_Magic01TimeVal;
    private const float g_Magic01WaitTime = 0.5f;
    private float g_Magic01WaitTimeVal;
    // 發射間隔
    private const float g_Magic01Interval = 0.1f;
    private float g_Magic01IntervalVal;
    /// <summary>
    /// Aim point for bullets; it stays at the world origin until UpdateTarget is called.
    /// </summary>
    private Vector3 g_v3Target = Vector3.zero;

    void Start()
    {

    }
    public void InitData(SceneManager SM)
    {
        g_SM = SM;
        g_EffectParent = g_SM.transform.FindChild("EnemyEffect");

        // 取得發射點文件
        if ((g_ShotPoint = transform.FindChild("ShotPoint")) == null)
        {
            Debug.Log("找不到發射點");
        }

        // 實例化發射點物件
        g_SP = new GameObject().transform;
        g_SP.name = "GhostBShotPoint";
        g_SP.parent = g_EffectParent;

        // 出生特效爲可選項
        if (GhostB_BirthEffect != null)
        {
            g_Birth = new EffectPool();
            g_Birth.Initail(GhostB_BirthEffect, this.transform, 1, 2, 3);
            g_SM.AddEffect(g_Birth);
        }

        g_Song01 = new EffectPool();
        g_Song01.Initail(GhostB_Song01, g_SP, 1, -1, 3);
        g_SM.AddEffect(g_Song01);

        g_Song01Success = new EffectPool();
        g_Song01Success.Initail(GhostB_Song01Success, g_SP, 1, -1, 3);
        g_SM.AddEffect(g_Song01Success);

        g_Song01Fire = new EffectPool();
        g_Song01Fire.Initail(GhostB_Song01Fire, g_EffectParent, 10, 3, 3);
        g_SM.AddEffect(g_Song01Fire);

        Song01Bullet = new EffectPool();
        Song01Bullet.Initail(GhostB_Song01Bullet, g_EffectParent, 10, 3, 3);
        g_SM.AddEffect(Song01Bullet);

        GhostB01Collision = new EffectPool();
        GhostB01Collision.Initail(GhostB_Song01Collision, g_EffectParent, 10, 3, 3);
        g_SM.AddEffect(GhostB01Collision);
    }

    void Update()
    {
        // 取得遊戲時間
        float fUpdateTime = g_SM.GetWorldDeltaTime();
        // 如果減速以達冰凍狀態就略過
        if (fUpdateTime <= 0)
        {
            // Returning here also freezes the shot point, the volley timers and every pool.
            return;
        }

        // 確保特效會跟著發射點
        if (g_ShotPoint != null)
        {
            g_SP.position = g_ShotPoint.position;
        }
        // 魔法攻擊一
        if (g_bMagic01)
        {
            // 等待魔法陣變大
            if (g_Magic01WaitTimeVal <= 0)
            {
                // 有反應時間
                if (g_Magic01TimeVal > 0)
                {
                    // 有間隔
                    if (g_Magic01IntervalVal >= g_Magic01Interval)
                    {
                        // Because the interval counter starts at 0.1, the first shot goes out on
                        // the first frame after the 0.5 s wait. After that, one fire and one
                        // bullet leave every 0.1 s while time remains, about 20 in the 2 s window
                        // and never more than one per frame.
                        g_Magic01IntervalVal -= g_Magic01Interval;
                        g_Song01Fire.NewUse(g_SP.position, g_SP.rotation);
                        Song01Bullet.NewUse(g_SP.position, g_SP.rotation);
                        TargetLine Target = Song01Bullet.GetGO().GetComponent<TargetLine>();
                        Target.SetCollisionEffect(GhostB01Collision);
                        // 誤差值
                        float fRandom = 1.0f;
                        // Each axis gets an independent offset in [-1, 1], so bullets scatter
                        // inside a 2-unit cube around the aim point.
                        Target.SetTarget(g_v3Target + new Vector3(Random.Range(-fRandom, fRandom), Random.Range(-fRandom, fRandom), Random.Range(-fRandom, fRandom)));
                        // Bullet life is one more than the pool's own life value.
                        Target.SetLife(Song01Bullet.GetLife() + 1);
                    }
                    g_Magic01IntervalVal += fUpdateTime;
                }

                // 時間到達
                if (g_Magic01TimeVal <= 0)
                {
                    // The check comes before the decrement, so the volley ends on the frame after
                    // remaining time reaches zero or below; StopAllMagic also stops both song
                    // effects.
                    StopAllMagic();
                }
                g_Magic01TimeVal -= fUpdateTime;
            }
            else
            {
                // The wait counts down only while the volley is armed and the frame has positive
                // time.
                g_Magic01WaitTimeVal -= fUpdateTime;
            }
        }

        // 更新特效
        if (g_Birth != null)
        {
            g_Birth.Update();
        }
        g_Song01.Update();
        g_Song01Success.Update();
        g_Song01Fire.Update();
        Song01Bullet.Update();
        GhostB01Collision.Update();
    }

    // 更新部分物件的位置
    public void UpdateTarget(Vector3 Target)
    {
        g_v3Target = Target;
    }


    #region 視覺效果
    public void PlaySong()
    {
        // 因爲是循環播放所以不用 GetIsPlaying
        g_Song01.NewUse();
    }

    public void PlaySongSuccess()
    {
        g_Song01.Stop(3);
        g_Song01Success.NewUse();
    }

    public void PlayMagic01()
    {
        g_bMagic01 = true;
        g_Magic01TimeVal = g_Magic01Time;
        g_Magic01WaitTimeVal = g_Magic01WaitTime;
        g_Magic01IntervalVal = g_Magic01Interval;//火焰子彈間隙
    }

    public void StopAllMagic()
    {
        g_Song01.Stop(3);
        g_Song01Success.Stop(3);
        g_bMagic01 = false;
    }

    public void PlayBirthEffect()
    {
        if (g_Birth != null)
        {
            g_Birth.NewUse(transform.position, transform.rotation);
        }
    }
    #endregion

    // 更新特效時間（冰雪時調整）
    public void SetTimeScale(float fTimeScale)
    {

    }
}
