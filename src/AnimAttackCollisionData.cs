/*
 * Inspector settings for one attack range: active time, re-hit interval, cast size, which side's
 * tag to ignore, the owning player or NPC, and hit effect prefabs. InitData builds an EffectPool
 * for the base effect and registers it with the scene manager. Only when g_Player is set does it
 * also build one for each assigned magic-variant prefab. Update ticks every pool that exists while
 * world delta time is positive.
 */
using UnityEngine;

public class AnimAttackCollisionData : MonoBehaviour {

    /// <summary>
    /// Seconds the range keeps casting after it is opened.
    /// </summary>
    public float g_fCollisionTime = 0.1f;
    /// <summary>
    /// Seconds before a target already hit can be hit again.
    /// </summary>
    public float g_fCollisionInterval = 0.3f;
    /// <summary>
    /// Half extent of the cast box on each axis.
    /// </summary>
    public float g_fCollisionSize = 0.3f;
    /// <summary>
    /// Side to skip, which also selects enemy-side or player-side handling.
    /// </summary>
    public OwnTag g_IgnoreTag = OwnTag.Enemy;
    public enum OwnTag { Player, Enemy };

    SceneManager g_SM;
    public WizardGirlManage g_Player = null;
    public NPCManage g_NPC = null;

    public GameObject g_CollisionEffectObj;
    public EffectPool g_CollisionPool = null;
    /// <summary>
    /// Pool size and effect life passed to every pool built here.
    /// </summary>
    public int g_iEffectSize = 3;
    public float g_fEffectLife = 2.0f;

    public GameObject g_NullCollisionObj;
    public EffectPool g_NullCollisionPool = null;
    public GameObject g_IceCollisionObj;
    public EffectPool g_IceCollisionPool = null;
    public GameObject g_FireCollisionObj;
    public EffectPool g_FireCollisionPool = null;
    public GameObject g_LightningCollisionObj;
    public EffectPool g_LightningPool = null;

    // Use this for initialization
    void Start () {		
	}
	
    public void InitData(SceneManager SM)
    {
        if ((g_SM = SM) == null)
            Debug.LogError(transform.name + " : 找不到SceneManager");
        // Pooled effects are placed under the scene manager's "Effect" child.
        Transform EffectFile = g_SM.transform.FindChild("Effect");
        if (g_CollisionEffectObj != null)
        {
            g_CollisionPool = new EffectPool();
            g_CollisionPool.Initail(g_CollisionEffectObj, EffectFile, g_iEffectSize, g_fEffectLife, 3f);
            g_SM.AddEffect(g_CollisionPool);
        }                
        else
            Debug.LogError(transform.name + " : 找不到特效");

        // Magic-variant pools exist only for player-owned ranges; the player branch falls back to
        // g_CollisionPool when a variant is null.
        if (g_Player != null)
        {
            if (g_NullCollisionObj != null)
            {
                g_NullCollisionPool = new EffectPool();
                g_NullCollisionPool.Initail(g_NullCollisionObj, EffectFile, g_iEffectSize, g_fEffectLife, 3f);
                g_SM.AddEffect(g_NullCollisionPool);
            }
            if (g_IceCollisionObj != null)
            {
                g_IceCollisionPool = new EffectPool();
                g_IceCollisionPool.Initail(g_IceCollisionObj, EffectFile, g_iEffectSize, g_fEffectLife, 3f);
                g_SM.AddEffect(g_IceCollisionPool);
            }
            if (g_FireCollisionObj != null)
            {
                g_FireCollisionPool = new EffectPool();
                g_FireCollisionPool.Initail(g_FireCollisionObj, EffectFile, g_iEffectSize, g_fEffectLife, 3f);
                g_SM.AddEffect(g_FireCollisionPool);
            }
            if (g_LightningCollisionObj != null)
            {
                g_LightningPool = new EffectPool();
                g_LightningPool.Initail(g_LightningCollisionObj, EffectFile, g_iEffectSize, g_fEffectLife, 3f);
                g_SM.AddEffect(g_LightningPool);
            }
        }            
    }

    // Update is called once per frame
    void Update () {
        // Pools are frozen while world time is paused.
        if (g_SM.GetWorldDeltaTime() <= 0)
            return; 
        g_CollisionPool.Update();
        if (g_NullCollisionPool != null)
            g_NullCollisionPool.Update();
        if (g_IceCollisionPool != null)
            g_IceCollisionPool.Update();
        if (g_FireCollisionPool != null)
            g_FireCollisionPool.Update();
        if (g_LightningPool != null)
            g_LightningPool.Update();
    }
}
