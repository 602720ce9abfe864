/*
 * Runs melee hit detection for one character by box-casting from each child point of a named range
 * under the "AttackRange" child. OpenAttackCollision picks the range and its
 * AnimAttackCollisionData, then arms a countdown. Update, called each frame with a delta time,
 * casts the boxes and filters hits by tag and by a per-interval list of instance IDs. It then
 * hands each hit to enemy-side or player-side handling, which applies AttackData, effects, pause
 * time, camera shake and sounds. CloseAttackCollision runs when the countdown runs out, and Start
 * must be called before anything else because it creates the lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimAttackCollision
{
    Transform g_This;
    SceneManager g_SM;
    Transform g_Root;
    /// <summary>
    /// Range chosen by OpenAttackCollision: its children are the cast origins, and the range itself
    /// carries the AttackData.
    /// </summary>
    Transform g_Operating;
    /// <summary>
    /// Settings of the current range, replaced on each successful OpenAttackCollision.
    /// </summary>
    AnimAttackCollisionData g_ACD;

    bool g_bCollisionEnable = false;
    /// <summary>
    /// Instance IDs of transforms already hit in the current interval, so one target is handled
    /// once even when several child points or frames overlap it.
    /// </summary>
    List<int> g_iExclude;
    /// <summary>
    /// Prefab loaded from Resources and instantiated as visible range markers when g_bShowRange is
    /// set.
    /// </summary>
    GameObject g_CollisionRange;
    bool g_bShowRange;
    /// <summary>
    /// Markers spawned by OpenAttackCollision and destroyed by CloseAttackCollision.
    /// </summary>
    List<GameObject> g_CRList;

    /// <summary>
    /// Remaining active time, counted down by Update.
    /// </summary>
    float g_fCollisionTime;
    /// <summary>
    /// Time since the exclusion list was last cleared, compared against the range's interval.
    /// </summary>
    float g_fCollisionInterval;

    /// <summary>
    /// Stores the owner and the scene manager, logging an error if either is null. It then calls
    /// InitData on the AnimAttackCollisionData of every child of "AttackRange", so each child must
    /// carry that component.
    /// </summary>
    public void Start(Transform This, SceneManager SM)
    {
        if ((g_This = This) == null)
            Debug.LogError("錯誤");
        if ((g_SM = SM) == null)
            Debug.LogError("錯誤");
        // If the owner has no "AttackRange" child, g_Root stays null and Update,
        // OpenAttackCollision and CloseAttackCollision all return early.
        g_Root = g_This.FindChild("AttackRange");
        if (g_Root != null)
        {
            for (int i = 0; i < g_Root.childCount; i++)
            {                
                AnimAttackCollisionData ACD = g_Root.GetChild(i).GetComponent<AnimAttackCollisionData>();
                ACD.InitData(g_SM);                
            }
        }

        g_iExclude = new List<int>();
        g_CollisionRange = Resources.Load("CollisionRange") as GameObject;
        g_CRList = new List<GameObject>();
    }

    public void Update(float fDeltaTime)
    {
        if (g_This == null || g_Root == null)
            return; 
        if (fDeltaTime <= 0)
            return; 
        if (g_bCollisionEnable == false)
            return;
       
        // One box cast per child point of the open range.
        for (int i = 0; i < g_Operating.childCount; i++)
        {
            int layerMask = 1 << LayerMask.NameToLayer("Default") 
                                                | 1 << LayerMask.NameToLayer("Character") 
                                                | 1 << LayerMask.NameToLayer("SpecialObject");
            float size = g_ACD.g_fCollisionSize;
            // The cast travels zero distance, so it tests the box in place at the point. Half
            // extents are g_fCollisionSize on each axis, so 0.3 gives a 0.6-unit cube.
            RaycastHit[] Hits = Physics.BoxCastAll(g_Operating.GetChild(i).position, new Vector3(size, size, size),
                                                    g_Operating.GetChild(i).forward, g_Operating.GetChild(i).rotation, 0, layerMask);
            if (Hits.Length <= 0)
                continue; 
            for (int h = 0; h < Hits.Length; h++)
            {
                //判定物件及Tag過濾判定
                {
                    // Hits on the range's own side are skipped: ignore tag Enemy skips "Enemy"
                    // transforms, and ignore tag Player skips "Player" transforms.
                    if (g_ACD.g_IgnoreTag == AnimAttackCollisionData.OwnTag.Enemy)
                    {
                        if (Hits[h].transform.tag == "Enemy")
                            continue;
                    }
                    else if (g_ACD.g_IgnoreTag == AnimAttackCollisionData.OwnTag.Player)
                    {
                        if (Hits[h].transform.tag == "Player")
                            continue;
                    }

                    // bInclude means the transform was already hit this interval. New IDs are
                    // recorded before any damage is applied.
                    bool bInclude = false;
                    if (g_iExclude.Count > 0)
                    {
                        foreach  (int ID in g_iExclude)
                        {
                            if (ID == Hits[h].transform.GetInstanceID())
                                bInclude = true;
                        }
                    }
                    if (bInclude == true)
                        continue; 
                    g_iExclude.Add(Hits[h].transform.GetInstanceID());
                }

                // AttackData is read from the range transform, not the child point. If it is
                // missing, an error is logged and the hit is skipped, but its ID stays excluded.
                AttackData AData = g_Operating.GetComponent<AttackData>();
                if (AData == null)
                {
                    Debug.LogError(g_Operating.name + "找不到AttackData");
                    continue;
                }

                //敵方
                if (g_ACD.g_IgnoreTag == AnimAttackCollisionData.OwnTag.Enemy)
                {
                    // Enemy-side ranges act only on targets that have WizardGirlManage.
                    EnemyAttackCollision(i, Hits[h], AData);
                }
                //玩家方
                else if(g_ACD.g_IgnoreTag == AnimAttackCollisionData.OwnTag.Player)
                {                                        
                    //魔力注入後特效改變
                    EffectPool CEffect = g_ACD.g_CollisionPool;
                    // Strength is saved so that charged changes below affect only this hit. It is
                    // restored at the end of the player branch.
                    float fStrengthBack = AData.g_fStrength;
                    PlayerSound PSound = g_This.GetComponent<PlayerSound>();
                    // With full charge, the magic type picks its effect pool (if that pool exists)
                    // and a secondary effect. Null doubles strength and clears the secondary. Ice,
                    // Fire and Lightning set the secondary to half, three times and equal
                    // strength, so strength 10 gives 5, 30 or 10.
                    if (g_ACD.g_Player.IsChargeMax())
                    {
                        switch (g_ACD.g_Player.GetMagicType())
                        {
                            case PlayerEffectPlay.Magic.Null:
                                {
                                    if (g_ACD.g_NullCollisionPool != null)
                                        CEffect = g_ACD.g_NullCollisionPool;
                                    // Strength 10 becomes 20 for this hit only.
                                    AData.g_fStrength = AData.g_fStrength * 2;
                                    AData.CloseSecond();
                                    PSound.PlayChargeHit(PlayerEffectPlay.Magic.Null);
                                }
                                break;
                            case PlayerEffectPlay.Magic.Ice:
                                {
                                    if (g_ACD.g_IceCollisionPool != null)
                                        CEffect = g_ACD.g_IceCollisionPool;
                                    AData.SetSecond(AData.g_fStrength * 0.5f, PlayerEffectPlay.Magic.Ice);
                                    PSound.PlayChargeHit(PlayerEffectPlay.Magic.Ice);
                                }
                                break;
                            case PlayerEffectPlay.Magic.Fire:
                                {
                                    if (g_ACD.g_FireCollisionPool != null)
                                        CEffect = g_ACD.g_FireCollisionPool;
                                    AData.SetSecond(AData.g_fStrength * 3, PlayerEffectPlay.Magic.Fire);
                                    PSound.PlayChargeHit(PlayerEffectPlay.Magic.Fire);
                                }
                                break;
                            case PlayerEffectPlay.Magic.Lightning:
                                {
                                    if (g_ACD.g_LightningPool != null)
                                        CEffect = g_ACD.g_LightningPool;
                                    AData.SetSecond(AData.g_fStrength * 1, PlayerEffectPlay.Magic.Lightning);
                                    PSound.PlayChargeHit(PlayerEffectPlay.Magic.Lightning);
                                }
                                break;
                        }

                    }
                    else
                    {
                        AData.CloseSecond();
                    }

                    // The reaction depends on the target's tag. "Enemy" goes to
                    // PlayerAttackCollision, "AttackableObject" takes physical damage, and any
                    // other tag gets the effect, half pause and the wall sound.
                    switch (Hits[h].transform.tag)
                    {
                        case "Enemy":
                            PlayerAttackCollision(i, Hits[h], AData, CEffect);
                            // The sound comes from the collider that was hit and falls back to
                            // Soft when the collider has no AttackSoundMaterial.
                            AttackSoundMaterial ASM = Hits[h].collider.GetComponent<AttackSoundMaterial>();
                            if (ASM == null)
                                PSound.PlayHit(PlayerSound.HitSoundType.Soft);
                            else
                                PSound.PlayHit(ASM.HitMaterial);
                            break;
                        case "AttackableObject":
                            AttackableObject AO = Hits[h].transform.GetComponent<AttackableObject>();
                            if (AO != null)                            
                                AO.HitPhysical(AData);
                            //特效
                            CEffect.NewUse(g_Operating.GetChild(i).position, g_Root.rotation * CEffect.GetSource().rotation);
                            // Half of the attack's pause time, so 0.2 becomes 0.1.
                            g_SM.SetPlayerPauseTime(AData.g_fPauseTime * 0.5f, AData.g_fPauseScaleTime);
                            PSound.PlayHit(PlayerSound.HitSoundType.Normal);
                            break;
                        default:
                            //特效
                            CEffect.NewUse(g_Operating.GetChild(i).position, g_Root.rotation * CEffect.GetSource().rotation);
                            g_SM.SetPlayerPauseTime(AData.g_fPauseTime * 0.5f, AData.g_fPauseScaleTime);
                            PSound.PlayHit(PlayerSound.HitSoundType.Wall);
                            break;                       
                    }
                    // Restores the saved strength so the next hit starts from the base value.
                    AData.g_fStrength = fStrengthBack;
                }
            }
        }

        // Casts run before this check, so the frame that finds the timer at or below zero still
        // casts once before closing.
        if (g_fCollisionTime <= 0)
            CloseAttackCollision();
        else
            g_fCollisionTime -= fDeltaTime;

        // The exclusion list is cleared once accumulated time reaches the range's interval, which
        // lets a target be hit again. With the field defaults (0.1 active, 0.3 interval), the
        // range closes before any clear, so each target is hit at most once per opening.
        if (g_fCollisionInterval >= g_ACD.g_fCollisionInterval)
        {
            g_iExclude.Clear();
            g_fCollisionInterval = 0;
        }       
        else
            g_fCollisionInterval += fDeltaTime;        
    }   
    
    /// <summary>
    /// Hit point is the target's center moved by its radius toward the child point. For example,
    /// center (0,1,0), radius 0.5 and point (2,1,0) give (0.5,1,0). Hit direction points from the
    /// target to the owner. An accepted hit adds the effect, player and world pause, camera shake
    /// and a battle sound wave; a refused hit pauses both for a fixed 0.5 with scale 0.4.
    /// </summary>
    public void EnemyAttackCollision(int i, RaycastHit Hit, AttackData AData)
    {
        WizardGirlManage WGM = Hit.transform.GetComponent<WizardGirlManage>();
        if (WGM != null)
        {
            Vector3 v3Vector = g_Operating.GetChild(i).position - WGM.GetCenter();
            v3Vector.Normalize();
            Vector3 v3HitPos = WGM.GetCenter() + (v3Vector * WGM.GetRadius());
            AData.SetHit(Hit.collider, v3HitPos);
            AData.SetHitDirection(g_This.position - WGM.transform.position);
            if (WGM.Hit(AData, true))
            {
                //特效
                g_ACD.g_CollisionPool.NewUse(v3HitPos ,g_Root.rotation * g_ACD.g_CollisionPool.GetSource().rotation);
                g_SM.SetPlayerPauseTime(AData.g_fPauseTime, AData.g_fPauseScaleTime);
                g_SM.SetWorldPauseTime(AData.g_fPauseTime, AData.g_fPauseScaleTime);
                g_SM.GetCameraController().SetShake(AData.g_v3CameraDriection, AData.g_fCameraMagnitude, AData.g_fCameraRoughness, AData.g_fCameraFadeOutTime, 0, false);
                g_SM.CreateSoundWave(v3HitPos,6, SceneManager.SoundWaveType.Battle);                
            }
            else
            {
                g_SM.SetPlayerPauseTime(0.5f, 0.4f);
                g_SM.SetWorldPauseTime(0.5f, 0.4f);
            }
        }       
    }  

    /// <summary>
    /// Applies a player-side hit to NPCManage targets, using the child point as the hit position
    /// and the effect pool chosen by charge state. An accepted hit pauses the NPC and player,
    /// shakes the camera, creates a sound wave and gives mana. Other "Enemy"-tagged targets only
    /// get the effect and half pause.
    /// </summary>
    public void PlayerAttackCollision(int i, RaycastHit Hit, AttackData AData, EffectPool Effect)
    {
        NPCManage NPCM = Hit.transform.GetComponent<NPCManage>();
        if (NPCM != null)
        {
            Vector3 v3Vector = g_Operating.GetChild(i).position;
            AData.SetHit(Hit.collider, v3Vector);
            AData.SetHitDirection(g_This.position - NPCM.transform.position);
            if (NPCM.Hit(AData))
            {
                //特效
                Effect.NewUse(v3Vector, g_Root.rotation * Effect.GetSource().rotation);
                NPCM.SetPauseTime(AData.g_fPauseTime, AData.g_fPauseScaleTime);
                if (g_ACD.g_Player != null)
                {
                    g_SM.SetPlayerPauseTime(AData.g_fPauseTime, AData.g_fPauseScaleTime);
                    WizardGirlManage WGM = g_This.GetComponent<WizardGirlManage>();
                    // MP goes straight to the player as half the strength while changing or below
                    // max mana. Otherwise souls are spawned, Ceil(strength * 0.2) of them, so
                    // strength 12 gives 3.
                    if (WGM.GetIsChangeing() == true || WGM.GetCharacterBaseData().GetMP() < WGM.GetCharacterBaseData().g_fManaPoints)
                        WGM.SetReceiveSoul(SoulSystem.SoulType.MP, AData.g_fStrength * 0.5f);
                    else
                        g_SM.CreateSoul(SoulSystem.SoulType.MP, v3Vector, (int)Mathf.Ceil(AData.g_fStrength * 0.2f));                       
                }                    
                g_ACD.g_Player.GetPlayerController().GetCamera().SetShake(AData.g_v3CameraDriection, AData.g_fCameraMagnitude, AData.g_fCameraRoughness, AData.g_fCameraFadeOutTime, 0, false);
                g_SM.CreateSoundWave(v3Vector, 6, SceneManager.SoundWaveType.Battle);
            }
        }
        else
        {
            //特效
            Effect.NewUse(g_Operating.GetChild(i).position, g_Root.rotation * Effect.GetSource().rotation);
            g_SM.SetPlayerPauseTime(AData.g_fPauseTime * 0.5f, AData.g_fPauseScaleTime);
        }
    }

   

    /// <summary>
    /// Resets the enable flag, exclusions and both timers. Markers are destroyed only while
    /// g_bShowRange is set.
    /// </summary>
    public void CloseAttackCollision()
    {
        if (g_This == null || g_Root == null)
            return; 
        g_bCollisionEnable = false;
        g_iExclude.Clear();
        g_fCollisionTime = 0;
        g_fCollisionInterval = 0;
        if (g_bShowRange && g_CRList.Count > 0)
        {
            foreach (GameObject C in g_CRList)
                Object.Destroy(C);
            g_CRList.Clear();
        }
    }

    /// <summary>
    /// Clears exclusions first, even if the lookups below fail. Each failure logs an error and
    /// returns before collision is enabled.
    /// </summary>
    public void OpenAttackCollision(string sRangeName)
    {
        g_iExclude.Clear();
        if (g_This == null || g_Root == null)
        {
            Debug.LogError("攻擊判定範圍錯誤");
            return; 
        }
        g_Operating = g_Root.FindChild(sRangeName);
        if (g_Operating == null)
        {
            Debug.LogError(g_Root.name + " : 找不到名稱");
            return; 
        }
        g_ACD = g_Operating.GetComponent<AnimAttackCollisionData>();
        if (g_ACD == null)
        {
            Debug.LogError(sRangeName + " : 找不到AnimAttackCollisionData");
            return; 
        }

        g_bCollisionEnable = true;
        // Starts the countdown from the range's active time, and restarts the interval from zero.
        g_fCollisionTime = g_ACD.g_fCollisionTime;
        g_fCollisionInterval = 0;

        if (g_bShowRange)
        {
            g_CRList.Clear();
            for (int i = 0; i < g_Operating.childCount; i++)
            {
                // One marker per child point, parented to the root and scaled to the collision
                // size.
                GameObject Attack = Object.Instantiate(g_CollisionRange, g_Operating.GetChild(i).position, g_Operating.GetChild(i).rotation, g_Root) as GameObject;
                float size = g_ACD.g_fCollisionSize;
                Attack.transform.localScale = new Vector3(size, size, size);
                g_CRList.Add(Attack);
            }
        }   
    }
    /// <summary>
    /// Takes effect at the next OpenAttackCollision or CloseAttackCollision.
    /// </summary>
    public void SetShowAttackRange(bool bShow)
    {
        g_bShowRange = bShow;
    }
    public bool GetShowAttackRange()
    {
        return g_bShowRange;
    }
}
