/*
 * Moves a projectile each frame under player time, either along a fixed direction or steering
 * toward a tracked transform, and sweeps a box over the path it just covered to detect hits. A hit
 * on anything not tagged Player stops the particles and spawns a collision effect from the pool.
 * Running out of life spawns the same effect and deactivates the object. SetLife must give a
 * positive life, and SetTarget a direction or transform, before the ball does anything.
 */
using UnityEngine;

public class FireBallTrack : MonoBehaviour
{
  // 基本設定
    public float g_fSpeed = 30.0f;
    public Vector3 g_v3Size = new Vector3(0.25f, 0.25f, 0.25f); 
    private SceneManager g_SM;
    // 方向
    private Vector3 g_Direction;
    private Vector3 g_PrePosition;
    // 追蹤的目標
    private Transform g_Track;
    // 有無射中
    private bool g_bCollision;
    // 存活時間
    private float g_fLife;

    private void Start()
    {
        g_SM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();
        if( g_SM == null )
        {
            Debug.LogError("找不到SceneManager");
        }
        g_bCollision = false;
    }

    private void Update()
    {
        // 已射中 或 存活時間已到 則略過
        if( g_bCollision || g_fLife <= 0 )
        {
            return;
        }
        float fUpdateTime = g_SM.GetPlayerDeltaTime();
        // 如果減速以達冰凍狀態就略過
        if( fUpdateTime <= 0 )
        {
            return;
        }

        // 計算當前與上一個位置
        g_PrePosition = transform.position - g_Direction;

        // 追蹤
        if (g_Track != null)
        {
            // Recomputed every frame while tracking, so the ball turns fully toward the target at
            // once; if the target is destroyed, Unity treats it as null and the last direction is
            // kept.
            g_Direction = g_Track.position - transform.position;
            g_Direction.Normalize();
        }

        // 移動
        transform.Translate(g_Direction * g_fSpeed * fUpdateTime,Space.World);

        // 射中偵測
        RaycastHit hit;
        int mask =
            1 << LayerMask.NameToLayer("Default")       |
            1 << LayerMask.NameToLayer("Floor")         |
            1 << LayerMask.NameToLayer("Character")     |
            1 << LayerMask.NameToLayer("SpecialObject");

        // The sweep length is the distance from the start point to the new position: with speed 30
        // and a 0.02 s step on a straight path, that is 1 + 0.6 = 1.6 units. The half-extents of
        // 0.25 give a 0.5 cube.
        bool HitCollider = Physics.BoxCast(g_PrePosition, g_v3Size, g_Direction, out hit, transform.rotation, (transform.position - g_PrePosition).magnitude, mask);
        if( HitCollider && hit.collider.tag != "Player" )//打到墻了  關閉粒子效果
        {
            ParticleSystem particle = GetComponent<ParticleSystem>();
            if (particle != null)
            {
                particle.Stop(true);
            }
            else
            {
                Debug.LogError ("錯誤");
            }
            if (g_CollisionPool != null)
            {       
                g_CollisionPool.NewUse(this.transform.position, new Quaternion());
                FireBallCollision FBC = g_CollisionPool.GetGO().GetComponent<FireBallCollision>();
                if (FBC != null)
                {
                    FBC.ResetData();
                    if (g_Track != null)
                    {
                        FBC.SetTarget(g_Track);
                    }
                }
            }
            g_bCollision = true;
        }
        // 存活時間遞減
        g_fLife -= fUpdateTime;
        if (g_fLife <= 0)//bullet時間到了
        {
            if (g_CollisionPool != null)
            {
                g_CollisionPool.NewUse(this.transform.position, new Quaternion());
                FireBallCollision FBC = g_CollisionPool.GetGO().GetComponent<FireBallCollision>();
                if (FBC != null)
                {
                    FBC.ResetData();
                    if (g_Track != null)
                    {
                        FBC.SetTarget(g_Track);
                    }
                }
            }
            gameObject.SetActive(false);
        }
    }
    // 設定追蹤的位置
    public void SetTarget(Vector3 Target)
    {
        g_Track = null;
        g_Direction = Target - transform.position;
        g_Direction.Normalize();
    }
    public void SetTarget(Transform Target)
    {
        g_Track = Target;
    }
    // 設定存活時間
    public void SetLife(float fLife)
    {
        g_fLife = fLife;
    }



    // 撞擊特效池
    EffectPool g_CollisionPool = null;
    public void SetCollisionPool(EffectPool Effect)
    {
        g_CollisionPool = Effect;
    }

    // 重置撞擊狀態
    public void ResetIsCollision()
    {
        g_bCollision = false;
        g_Track = null;
    }
}
