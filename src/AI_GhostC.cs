/*
 * Drives one ghost-type enemy on top of AI_NPC. Start caches its child renderers, colliders,
 * particles and bone shakers by name, and Update smooths the movement animation speed and fades
 * the hit flash. InitStatus is the single entry point for every status change: it sets the flags,
 * navigation target and the shared countdown g_fWaitTime, and the per-status overrides such as
 * Idle, Track and Fighting then spend one tick each, counting that timer down and calling
 * InitStatus to move on. Fighting runs a nested machine through InitFightingType, which reuses the
 * same timer. Hit applies damage and builds up knockback, which leads either to a stagger or to
 * Death, Destroy and deactivation. Create resets everything for a respawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_GhostC : AI_NPC {
    /// <summary>
    /// Effect and sound helper fetched from the same GameObject; Start calls InitData on it with
    /// the scene manager before any of its Play calls are used.
    /// </summary>
    protected GhostCEffectPlay g_Effect;
    /**********************************************************
                          Animation
    **********************************************************/
    private float g_fAniMoveSpeed;
    /**********************************************************
                          Material
    **********************************************************/
    protected Material g_Mat;
    /// <summary>
    /// Body tint kept here so Death can lerp it toward white each frame; Create resets it to black.
    /// </summary>
    private Color g_BodyColor;
    /// <summary>
    /// Starting value of the material's "_DefaultColor"; Hit flashes that property to white and
    /// Update eases it back to this value.
    /// </summary>
    private Color g_DefaultColor;
    /**********************************************************
                          Mesh Renderer
    **********************************************************/
    protected SkinnedMeshRenderer g_MeshRender01;
    /// <summary>
    /// Renderer on the "GhostC_ZWrite" child, always enabled and disabled together with the first
    /// renderer.
    /// </summary>
    protected SkinnedMeshRenderer g_MeshRender02;
    /**********************************************************
                          CharacterController
    **********************************************************/
    protected CharacterController g_CC;
    /// <summary>
    /// Capsule on the "Bone003" bone, the bone Hit treats as the head; it is toggled together with
    /// the CharacterController.
    /// </summary>
    protected CapsuleCollider     g_CC02;
    /**********************************************************
                          Particle System
    **********************************************************/
    protected ParticleSystem      g_BodyEffect;
    /// <summary>
    /// Stopped in Start, played when Destroy begins, stopped again at the end of Destroy and in
    /// Remove.
    /// </summary>
    protected ParticleSystem      g_DeathEffect;
    /**********************************************************
                          Shake
    **********************************************************/
    protected Shake g_ShakeHead;
    /// <summary>
    /// Both shakers are advanced in LateUpdate; Hit drives the head one for "Bone003" hits and the
    /// body one for all other hits.
    /// </summary>
    protected Shake g_ShakeBody;
    /**********************************************************
                          Fighting
    **********************************************************/
    protected float g_fAttackRadius = 1.2f;
    /// <summary>
    /// Bite sub-timers: the ghost keeps turning while the rotate timer is positive and lunges once
    /// when the move timer drops below zero.
    /// </summary>
    protected float g_fAttackMoveTime;
    protected float g_fAttackRotateTime;

    /// <summary>
    /// Sub-states of the Fighting status; Fighting() dispatches on them and only InitFightingType
    /// changes them.
    /// </summary>
    private enum AIFighting {
        Watch,      // 觀察
        Bite,       // 咬
        RunBite01,   // 跑向前
        RunBite02,   // 跳咬
        Track,      // 追踪
    }
    private AIFighting  g_Fightting;

    /// <summary>
    /// Set by Hit and cleared by Create, so FWatch never chooses a run bite until the ghost has
    /// been hit at least once since spawning.
    /// </summary>
    private bool    g_bRunBite;
    /**********************************************************
                          Standard
    **********************************************************/
    public override void Start(GameObject This, SceneManager SM, NPCManage NPCM) {
        base.Start(This, SM, NPCM);
        /**********************************************************
                              Effect Play
        **********************************************************/
        g_Effect = This.GetComponent<GhostCEffectPlay>();
        g_Effect.InitData(g_SM);
        /**********************************************************
                              Data
        **********************************************************/
        g_fVisionDistance = 5f;
        g_fWalkSpeed = 2f;
        g_fRunSpeed = 6f;
        g_fDashSpeed = 9f;
        
        // Renderer.material returns this renderer's own material instance, so the color changes
        // below affect only this ghost.
        this.g_Mat = g_This.transform.FindChild("GhostC").GetComponent<SkinnedMeshRenderer>().material;
        if(g_Mat == null) {
            Debug.LogError("找不到材質");
        }

        // Both colors are read before any hit or death has changed them, so they serve as restore
        // targets.
        this.g_BodyColor = g_Mat.GetColor("_Color");
        this.g_DefaultColor = g_Mat.GetColor("_DefaultColor");

        g_MeshRender01 = g_This.transform.FindChild("GhostC").GetComponent<SkinnedMeshRenderer>();
        if(g_MeshRender01 == null) {
            Debug.LogError("Error");
            
        }
        g_MeshRender02 = g_This.transform.FindChild("GhostC_ZWrite").GetComponent<SkinnedMeshRenderer>();
        if (g_MeshRender02 == null) {
            Debug.LogError("Error");
            
        }

        g_CC = g_This.GetComponent<CharacterController>();
        g_CC02 = Common.FindChild(g_This.transform, "Bone003").GetComponent<CapsuleCollider>();
        if(g_CC == null || g_CC02 == null) {
            Debug.Log("碰撞物件錯誤");
        }

        g_BodyEffect = g_This.transform.FindChild("BodyEffect").GetComponent<ParticleSystem>();
        if(g_BodyEffect == null) {
            Debug.LogError("Error");
            
        }

        g_DeathEffect = g_This.transform.FindChild("DeathEffect").GetComponent<ParticleSystem>();
        if (g_DeathEffect == null) {
            Debug.LogError("Error");
            
        } else {
            g_DeathEffect.Stop(true);
        }
        /**********************************************************
                              Shake
        **********************************************************/
        g_ShakeBody = new Shake();
        g_ShakeBody.Start(Common.FindChild(g_This.transform, "Bone008"));

        g_ShakeHead = new Shake();
        g_ShakeHead.Start(Common.FindChild(g_This.transform, "Bone003"), true);

        // The move sound starts at spawn; Update then sets its volume from the smoothed speed.
        g_Effect.PlaySEMove();
        InitStatus(AIStatus.Idle);
    }
    public override void Update(float fDeltaTime) {
        base.Update(fDeltaTime);
        // Skips the per-frame work when time does not advance, which also keeps the speed division
        // below from dividing by zero.
        if (g_fDeltaTime <= 0f) {
            return;
        }
        // 動畫移動速度
        g_fAniMoveSpeed = Mathf.Lerp(g_fAniMoveSpeed,
                                     (g_Move.GetHorizontalMove().magnitude / g_fDeltaTime),
                                     g_fDeltaTime * 2f);
        g_Anim.SetFloat("fMoveSpeed", g_fAniMoveSpeed);
        if(g_fAniMoveSpeed > 0f) {
            g_Effect.SetMoveVolume(g_fAniMoveSpeed / g_fDashSpeed);
        }
        // Eases the hit flash back with factor dt*10, closing 20% of the remaining gap per frame
        // at 0.02 s.
        Color DefaultColor = g_Mat.GetColor("_DefaultColor");
        DefaultColor = Color.Lerp(DefaultColor, g_DefaultColor, g_fDeltaTime * 10f);
        g_Mat.SetColor("_DefaultColor", DefaultColor);
    }
    public override void LateUpdate() {
        g_ShakeHead.Update();
        g_ShakeBody.Update();
    }

    /// <summary>
    /// EndStatus runs for the outgoing status before g_Status is replaced, so leaving LookFor
    /// always crossfades back to IdleOrMove. Each case sets what its per-tick method expects, above
    /// all g_fWaitTime.
    /// </summary>
    public virtual void InitStatus(AIStatus Status) {
        EndStatus(g_Status);
        g_Status = Status;
        // Reports every status change to the NPC manager.
        g_NPCM.SetShowCurrentlyStatus(g_Status);
        switch(g_Status) {
            case AIStatus.GoHome:
                g_bNavigation = true;
                g_bFeelPlayer = false;
                g_bLookAtEnable = false;
                g_fNavMoveSpeed = g_fWalkSpeed;
                // Walking home is capped at 30 s; when it runs out, GoHome falls back to Idle.
                g_fWaitTime = 30f;
                g_v3NavTarget = g_v3OriginPoint;
                break;
            case AIStatus.Idle:
                InitIdle();
                // Entering Idle while the deploy scene object exists but is inactive removes the
                // ghost instead of letting it idle.
                if (g_NPCM.DeployScene != null) {
                    if (!g_NPCM.DeployScene.activeSelf) {
                        Remove();
                    }
                }
                break;
            case AIStatus.Patrol:
                InitPatrol();
                break;
            case AIStatus.Confirming:
                InitConfirming();
                g_bNavigation = true;
                g_fNavMoveSpeed = g_fWalkSpeed;
                // Heads for the player's position at this moment; Confirming then retargets to the
                // last seen position while the player stays visible.
                g_v3NavTarget = g_Player.position;
                NPCNavigation();
                break;
            case AIStatus.Track:
                InitTrack();
                NPCNavigation();
                break;
            case AIStatus.TurnPlayer:
                InitTurnPlayer();
                break;
            case AIStatus.LookFor:
                g_Anim.CrossFade("LookFor", 0.1f * g_fTimeScale, 0, 0f);
                InitLookFor();
                break;
            // Fighting always starts in the Watch sub-state unless InitFightingType overrides it.
            case AIStatus.Fighting:
                g_bFeelPlayer = true;
                g_bMoveEnable = true;
                InitFightingType(AIFighting.Watch);
                break;
            case AIStatus.Damaged:
                // Holds for 1 s, after which Damaged() returns to Fighting aimed at where the
                // player was when hit.
                g_v3SeePlayerPos = g_Player.position;
                g_fWaitTime = 1f;
                g_bNavigation = false;
                g_bLookAtEnable = false;
                break;
            case AIStatus.Death:
                g_bNavigation = false;
                // Gives 3.5 s for the death animation and the white fade in Death(), then Destroy.
                // g_bDeath stays true from here on.
                g_Anim.CrossFade("Dead", 0f, 0, 0.1f);
                g_fWaitTime = 3.5f;
                g_BodyEffect.Stop(true);
                g_bLookAtEnable = false;
                g_bDeath = true;
                g_NPCM.SetLockPoint(false);
                break;
            case AIStatus.Destroy:
                g_bNavigation = false;
                g_fWaitTime = 4f;
                // Hides the body and disables both colliders at once; the 4 s timer only delays
                // deactivation while the death particles play.
                g_MeshRender01.enabled = false;
                g_MeshRender02.enabled = false;
                g_CC.enabled = false;
                g_CC02.enabled = false;
                g_DeathEffect.Play(true);
                g_WM.GetCamera().SetRandomShake(0.1f, 2f, 1f, 0f);
                // Souls spawn at the first lock point, so the lock-position list must hold at
                // least one entry.
                Vector3 v3 = g_NPCM.GetLockPosition()[0].GetTransform().position;
                g_SM.CreateSoul(SoulSystem.SoulType.Money, v3, g_NPCM.DeathMoney);
                g_SM.CreateSoul(SoulSystem.SoulType.HP, v3, g_NPCM.DeathHP);
                g_SM.CreateSoul(SoulSystem.SoulType.MP, v3, g_NPCM.DeathMP);
                g_Effect.PlaySEDestroy();
                break;
            case AIStatus.Hear:
                InitHear();
                break;
            case AIStatus.HearCheck:
                InitHearCheck();
                break;
            case AIStatus.Special:
                // Special holds for a random 3 to 6 s and then re-enters itself, replaying the
                // bite animation.
                g_fWaitTime = Random.Range(3f, 6f);
                g_Anim.CrossFade("AttackBite", 0.025f * g_fTimeScale, 0, 0f);
                break;
        }
    }
    /// <summary>
    /// LookFor is the only status that needs cleanup when it is left.
    /// </summary>
    public void EndStatus(AIStatus Status) {
        switch (Status) {
            case AIStatus.LookFor:
                g_Anim.CrossFade("IdleOrMove", 0.2f, 0);
                break;
        }
    }

    /// <summary>
    /// On expiry it calls InitStatus(Special), which rerolls the timer and restarts the bite, so
    /// this loops until another status is set.
    /// </summary>
    public override void Special() {
        base.Special();
        if(g_fWaitTime > 0f) {
            g_fWaitTime -= g_fDeltaTime;
        } else {
            InitStatus(AIStatus.Special);
        }
    }
    /**********************************************************
                              Situation
    **********************************************************/
    public override void Idle() {
        // Sight always wins over the timer: a visible player moves the ghost to Confirming before
        // any countdown.
        if(g_bSeePlayer) {
            InitStatus(AIStatus.Confirming);
        } else if (g_fWaitTime > 0) {
            g_fWaitTime -= g_fDeltaTime;
        } else {
            InitStatus(AIStatus.Patrol);
        }
    }
    public override void Patrol() {
        if (g_bSeePlayer) {
            InitStatus(AIStatus.Confirming);
        } else if (g_fWaitTime > 0f) {
            // 沒有路徑
            if (g_bNavigationPath == false) {
                g_PatrolPath = null;
                InitStatus(AIStatus.Patrol);
            } else {
                // 到達定點
                if ((g_v3NavTarget - g_This.transform.position).magnitude < 0.3f) {
                    InitStatus(AIStatus.Idle);
                }
            }
            g_fWaitTime -= g_fDeltaTime;
        } else {
            InitStatus(AIStatus.Idle);
        }
    }
    public override void GoHome() {
        base.GoHome();
        // From GoHome, a sighting skips Confirming and goes straight to Track.
        if (g_bSeePlayer) {
            InitStatus(AIStatus.Track);
        } else if (g_fWaitTime > 0f) {
            g_fWaitTime -= g_fDeltaTime;
            // 到達原點
            if ((g_v3NavTarget - g_This.transform.position).magnitude < 0.3f) {
                InitStatus(AIStatus.Idle);
            }
        } else {
            InitStatus(AIStatus.Idle);
        }
    }
    /**********************************************************
                              Fight
    **********************************************************/
    public override void Confirming() {
        if ((g_v3NavTarget - g_This.transform.position).magnitude < 0.5f) {
            g_bNavigation = false;
        } else {
            g_bNavigation = true;
        }
        // 看到玩家
        if (g_bSeePlayer) {
            g_v3NavTarget = g_v3SeePlayerPos;
            if (!g_bNavigation) {
                g_Move.LookAt(g_v3PlayerDirection);
            }
            // 確定
            if(g_fConfirming >= 1f) {
                InitStatus(AIStatus.Track);
            }
            // Gain multiplier is max(1, vision minus distance): with vision 5 and the player 2
            // units away it is 3, and at 4 units or farther it is 1.
            float fTemp = g_fVisionDistance - g_fPlayerDistance;
            if(fTemp < 1f) {
                fTemp = 1f;
            }
            g_fConfirming += g_fConfirmAdd * fTemp * g_fDeltaTime;
        } else {
            // Out of sight, the gauge decays first; the wait timer counts down toward Patrol only
            // once the gauge is at or below zero.
            if (g_fConfirming <= 0f) {
                if(g_fWaitTime <= 0f) {
                    InitStatus(AIStatus.Patrol);
                } else {
                    g_fWaitTime -= g_fDeltaTime;
                }
            }
            g_fConfirming -= g_fConfirmLess * g_fDeltaTime;
        }
    }
	/// <summary>
	/// While the player is seen, the ghost chases its last seen position and fights once inside
	/// attack radius. If no path exists it stands still and gives up to GoHome when the timer ends.
	/// Out of sight, reaching that position within 0.3 units leads to TurnPlayer.
	/// </summary>
	public override void Track() {
        if (g_bSeePlayer) {
            g_v3NavTarget = g_v3SeePlayerPos;
            if (g_fPlayerDistance < g_fAttackRadius) {
                InitStatus(AIStatus.Fighting);
            } else if(g_bNavigationPath == false) {
                g_bNavigation = false;
                if (g_fWaitTime > 0f) {
                    g_fWaitTime -= g_fDeltaTime;
                } else {
                    InitStatus(AIStatus.GoHome);
                }
            } else {
                g_bNavigation = true;
            }
        } else {
            if (g_bNavigationPath == false) {
                InitStatus(AIStatus.GoHome);
            } else if ((g_v3NavTarget - g_This.transform.position).magnitude < 0.3f) {
                InitStatus(AIStatus.TurnPlayer);
            }
            if (g_fWaitTime > 0f) {
                g_fWaitTime -= g_fDeltaTime;
            } else {
                InitStatus(AIStatus.GoHome);
            }
        }
    }
    /// <summary>
    /// Keeps turning toward the player's direction until the timer has gone below zero, then
    /// searches in LookFor.
    /// </summary>
    public override void TurnPlayer() {
        if (g_bSeePlayer) {
            InitStatus(AIStatus.Track);
        } else if (g_fWaitTime < 0f) {
            InitStatus(AIStatus.LookFor);
        } else {
            g_Move.LookAt(g_v3PlayerDirection);
            g_fWaitTime -= g_fDeltaTime;
        }
    }
    public override void LookFor() {
        if (g_bSeePlayer) {
            InitStatus(AIStatus.Track);
        }else if(g_fWaitTime > 0f) {
            g_fWaitTime -= g_fDeltaTime;
        } else {
            InitStatus(AIStatus.GoHome);
        }
    }
    /**********************************************************
                          Fight
        FWatch      觀察
        FBite       咬
        FTrack      追蹤
        FRunBite    跑撲咬
    **********************************************************/
    public override void Fighting() {
        switch (g_Fightting) {
            case AIFighting.Watch:
                FWatch();
                break;
            case AIFighting.Bite:
                FBite();
                break;
            case AIFighting.RunBite01:
                FRunBite01();
                break;
            case AIFighting.RunBite02:
                FRunBite02();
                break;
            case AIFighting.Track:
                FTrack();
                break;
        }
    }
    /// <summary>
    /// When g_WM.GetIsDead() is true, any requested sub-state becomes Watch, so the ghost stops
    /// attacking. Watch faces for 0.2 s, Bite lasts 3 s, RunBite01 dashes at speed 9 for up to 3 s,
    /// RunBite02 plays a 2 s jump bite in place, and Track runs for up to 6 s.
    /// </summary>
    private void InitFightingType(AIFighting Type) {
        g_Fightting = Type;
        if (g_WM.GetIsDead()) {
            g_Fightting = AIFighting.Watch;
        }
        switch (g_Fightting) {
            case AIFighting.Watch:
                g_bNavigation = false;
                g_bLookAtEnable = true;
                g_fWaitTime = 0.2f;
                g_fNavMoveSpeed = g_fRunSpeed;
                break;
            case AIFighting.Bite:
                g_fAttackRotateTime = 1f;
                g_fAttackMoveTime = 1f;
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_Anim.CrossFade("AttackBite", 0.025f * g_fTimeScale, 0, 0f);
                g_fWaitTime = 3f;
                break;
            case AIFighting.RunBite01:
                g_bNavigation = true;
                g_bLookAtEnable = true;
                g_fWaitTime = 3f;
                g_fNavMoveSpeed = g_fDashSpeed;
                g_v3NavTarget = g_Player.position;
                g_Anim.CrossFade("AttackRunBite01", 0.1f * g_fTimeScale, 0, 0f);
                // The dash-bite sound plays when the dash starts, and the bite sound plays later
                // on RunBite02.
                g_Effect.PlaySEDashBite();
                break;
            case AIFighting.RunBite02:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 2f;
                g_Anim.CrossFade("AttackRunBite02", 0.025f * g_fTimeScale, 0, 0f);
                g_Effect.PlaySEBite();
                break;
            case AIFighting.Track:
                g_bNavigation = true;
                g_bLookAtEnable = true;
                g_fWaitTime = 6f;
                g_fNavMoveSpeed = g_fRunSpeed;
                g_v3NavTarget = g_Player.position;
                NPCNavigation();
                break;
        }
    }

    /// <summary>
    /// Example: after the first hit, with the player 3 units away (more than 2.4), 40% of rolls
    /// chase and 60% dash-bite. Otherwise an unseen player is chased, and a seen one is faced for
    /// 0.2 s before a plain Bite, which returns here.
    /// </summary>
    private void FWatch() {
        if (g_bRunBite && g_fPlayerDistance > (g_fAttackRadius * 2f)) {
            if (Random.Range(0f, 1f) <= 0.4f) {
                InitFightingType(AIFighting.Track);
            } else {
                InitFightingType(AIFighting.RunBite01);
            }
        } else if(!g_bSeePlayer) {
            InitFightingType(AIFighting.Track);
        } else if (g_fWaitTime > 0f) {
            g_Move.LookAt(g_v3PlayerDirection);
            g_fWaitTime -= g_fDeltaTime;
        } else {
            InitFightingType(AIFighting.Bite);
        }
    }
    /// <summary>
    /// Refreshes the target to the player every tick for up to 6 s. Losing both the path and sight
    /// leaves Fighting for LookFor, and closing inside attack radius bites.
    /// </summary>
    private void FTrack() {
        if (g_fWaitTime > 0f) {
            g_fWaitTime -= g_fDeltaTime;
            g_v3NavTarget = g_Player.position;
            if (g_bNavigationPath == false && g_bSeePlayer == false) {
                InitStatus(AIStatus.LookFor);
            } else if (g_fPlayerDistance < g_fAttackRadius) {
                InitFightingType(AIFighting.Bite);
            }
        } else if (g_bSeePlayer) {
            InitFightingType(AIFighting.Watch); 
        } else {
            InitStatus(AIStatus.LookFor);
        }
    }
    /// <summary>
    /// Timeline: for the first 1 s the ghost turns toward the player; when the move timer crosses
    /// below zero it lunges once along its forward at speed 4; at 3 s it returns to Watch.
    /// </summary>
    private void FBite() {
        if (g_fWaitTime > 0f) {
            if(g_fAttackRotateTime > 0f) {
                g_Move.LookAt(g_v3PlayerDirection);
                g_fAttackRotateTime -= g_fDeltaTime;
            }
            // Once the lunge fires the move timer stays negative, so this guard keeps the lunge
            // from repeating.
            if(g_fAttackMoveTime >= 0f) {
                g_fAttackMoveTime -= g_fDeltaTime;
                if(g_fAttackMoveTime < 0f) {
                    g_Move.SetActionMove(g_This.transform.forward, 0f, 0.15f, 4f,
                                        g_This.transform.forward, false);
                }
            }
            g_fWaitTime -= g_fDeltaTime;
        }
        else {
            InitFightingType(AIFighting.Watch);
        }
    }
    private void FRunBite01() {
        if (g_bSeePlayer) {
            g_v3NavTarget = g_v3SeePlayerPos;
        }
        // The dash ends in the jump bite when the path fails, when the ghost is within 2.2 units
        // of the target, or after 3 s.
        if (g_bNavigationPath == false || (g_v3NavTarget - g_This.transform.position).magnitude < (g_fAttackRadius + 1f)) {
            InitFightingType(AIFighting.RunBite02);
        } else if (g_fWaitTime > 0f) {
            g_fWaitTime -= g_fDeltaTime;
        } else {
            InitFightingType(AIFighting.RunBite02);
        }
    }
    /// <summary>
    /// Waits out the jump bite animation, then goes back to Watch.
    /// </summary>
    private void FRunBite02() {
        if (g_fWaitTime > 0f) {
            g_fWaitTime -= g_fDeltaTime;
        } else {
            InitFightingType(AIFighting.Watch);
        }
    }
    /**********************************************************
                          Hear
        Hear    聽到
        HearCheck   搜索聲音源
    **********************************************************/
    public override void Hear() {
        if (g_bSeePlayer) {
            g_fSoundSize = 0f;
            g_bHearCheck = false;
            InitStatus(AIStatus.Confirming);
        } else if(g_fWaitTime > 0f) {
            g_fWaitTime -= g_fDeltaTime;
            g_Move.LookAt((g_v3HearPoint - g_This.transform.position).normalized);
        } else {
            if(g_bHearCheck) {
                InitStatus(AIStatus.HearCheck);
            } else {
                g_fSoundSize = 0f;
                g_bHearCheck = false;
                InitStatus(AIStatus.Patrol);
            }
        }
    }
    /// <summary>
    /// The timer only counts down while the ghost is still travelling. The search ends in LookFor
    /// when the path fails, when it gets within 0.2 units of the target, or when time runs out, and
    /// every exit clears the sound state.
    /// </summary>
    public override void HearCheck() {
        if (g_bSeePlayer) {
            g_fSoundSize = 0f;
            g_bHearCheck = false;
            InitStatus(AIStatus.Confirming);
        } else if (g_fWaitTime > 0f) {
            if (g_bNavigationPath == false || (g_v3NavTarget - g_This.transform.position).magnitude < 0.2f) {
                g_fSoundSize = 0f;
                g_bHearCheck = false;
                InitStatus(AIStatus.LookFor);
            } else {
                g_fWaitTime -= g_fDeltaTime;
            }
        } else {
            g_fSoundSize = 0f;
            g_bHearCheck = false;
            InitStatus(AIStatus.LookFor);
        }
    }
    
    /**********************************************************
                          Event
    **********************************************************/
    public override void Damaged() {
        // Counts down the 1 s stagger set by InitStatus, then resumes Fighting.
        if (g_fWaitTime > 0f) {
            g_fWaitTime -= g_fDeltaTime;
        } else {
            InitStatus(AIStatus.Fighting);
        }
    }
    public override void Death() {
        // Lerp factor dt moves the tint about 2% of the remaining gap per frame at 0.02 s, so
        // after 3.5 s it is close to white but not exactly white.
        g_BodyColor = Color.Lerp(g_BodyColor, Color.white, g_fDeltaTime);
        g_Mat.SetColor("_Color", g_BodyColor);
        if (g_fWaitTime > 0f) {
            g_fWaitTime -= g_fDeltaTime;
        } else {
            InitStatus(AIStatus.Destroy);
        }
    }
    /// <summary>
    /// When the 4 s set on entering Destroy are over, the object is deactivated.
    /// </summary>
    public override void Destroy() {
        if (g_fWaitTime > 0f) {
            g_fWaitTime -= g_fDeltaTime;
        } else {
            g_DeathEffect.Stop(true);
            g_This.SetActive(false);
            // Linked events only open and release if the player is alive when the fade finishes,
            // and only those open whose objects are active.
            if (!g_SM.GetPlayerManage().GetIsDead()) {
                for (int i = 0; i < g_NPCM.DeathOpenEvent.Length; i++) {
                    if (g_NPCM.DeathOpenEvent[i].gameObject.activeSelf) {
                        g_NPCM.DeathOpenEvent[i].OpenEvent();
                    }
                }
                for (int i = 0; i < g_NPCM.DeathReleaseEvent.Length; i++) {
                    g_NPCM.DeathReleaseEvent[i].ReleaseEvent();
                }
            }
        }
    }
    /**************************************************
                        Hit
    **************************************************/
    public override void Hit(AttackData Data) {
        base.Hit(Data);
        g_bRunBite = true;
        g_bMoveEnable = true;
        g_Mat.SetColor("_DefaultColor", Color.white);
        switch (Data.GetHit().name) {
            // 頭部
            case "Bone003":
                g_fHitStr *= 2f;
                if(g_AttackDirection == AttackData.AttackDirection.Front) {
                    int i = Random.Range(0, 3);
                    if(i == 0) {
                        g_AttackDirection = AttackData.AttackDirection.Left;
                    } else if(i == 1) {
                        g_AttackDirection = AttackData.AttackDirection.Right;
                    } else {
                        g_AttackDirection = AttackData.AttackDirection.Down;
                    }
                } else if(g_AttackDirection != AttackData.AttackDirection.Up) {
                    g_AttackDirection = AttackData.AttackDirection.Down;
                }
                g_ShakeHead.SetShake(g_v3HitSourceDir, 0.4f, 6f, 0.8f);
                break;
            default:
                g_ShakeBody.SetShake(g_v3HitSourceDir, 0.2f, 6f, 0.8f);
                break;
        }
        // Damage is rounded up, so a 3.2 head hit becomes 6.4 and then 7. The second strength
        // below is applied unrounded and shown as a truncated int.
        g_fHitStr = Mathf.Ceil(g_fHitStr);
        g_CharData.HPLoss(g_fHitStr);
        g_SM.SetHitNumber((int)g_fHitStr, Data.GetHitPos(), Data.GetAttackElement());

        if (Data.GetIsSecond()) {
            g_CharData.HPLoss(Data.GetSecondStrength());
            g_SM.SetHitNumber((int)Data.GetSecondStrength(), Data.GetHitPos(), Data.GetSecondElement());
        }
        // Hits after death still deal damage, but they only push the ghost when the attack forces
        // repulse.
        if (g_Status == AIStatus.Death || g_Status == AIStatus.Destroy) {
            g_NPCM.GetAttackCollision().CloseAttackCollision();
            if (!Data.g_bCertainlyRepulse) {
                return;
            }
        }
        bool bDeath = false;

        if(g_CharData.GetHP() <= 0f) {
            g_NPCM.GetAttackCollision().CloseAttackCollision();
            // A lethal hit adds a full threshold, so with no negative repulse the total reaches
            // g_NPCM.Repulse and the Death branch runs.
            g_fRepulse += g_NPCM.Repulse;
            bDeath = true;
        }
        // Repulse builds up across hits, with head hits counting triple. Example: with a threshold
        // of 10 and 4 already stored, a body hit of 7 makes 11, which causes a stagger and carries
        // 1 over.
        if (Data.g_bCertainlyRepulse) {
            g_fRepulse += g_NPCM.Repulse;
        } else if (Data.GetHit().name == "Bone003") {
            g_fRepulse += Data.g_fRepulse * 3f;
        } else {
            g_fRepulse += Data.g_fRepulse;
        }
        if (g_fRepulse >= g_NPCM.Repulse) {
            g_fRepulse -= g_NPCM.Repulse;
            g_Move.SetActionMove(-g_v3HitSourceDir, 0f, 0.15f, Data.g_fRepulseMoveSpeed,
                g_v3HitSourceDir, false);
            if (bDeath) {
                if (g_Status != AIStatus.Death && g_Status != AIStatus.Destroy) {
                    InitStatus(AIStatus.Death);
                }
            } else {
                // Dot products above -0.2 pick the stagger animation from the attack direction;
                // lower values play DamagedBack with a second push.
                float fTemp = Vector3.Dot(g_This.transform.forward, g_v3HitSourceDir);
                if(fTemp > -0.2f) {
                    switch (g_AttackDirection) {
                        case AttackData.AttackDirection.Front:
                        case AttackData.AttackDirection.Up:
                            g_Anim.CrossFade("DamagedUp", 0f, 0, 0.05f);
                            break;
                        case AttackData.AttackDirection.Down:
                            g_Anim.CrossFade("DamagedFront", 0f, 0, 0.1f);
                            break;
                        case AttackData.AttackDirection.Left:
                            g_Anim.CrossFade("DamagedLeft", 0f, 0, 0.1f);
                            break;
                        case AttackData.AttackDirection.Right:
                            g_Anim.CrossFade("DamagedRight", 0f, 0, 0.1f);
                            break;
                    }
                } else {
                    g_Move.SetActionMove(-g_v3HitSourceDir, 0f, 0.15f, Data.g_fRepulseMoveSpeed,
                                        -g_v3HitSourceDir, false);
                    g_Anim.CrossFade("DamagedBack", 0f, 0, 0.1f);
                }
                InitStatus(AIStatus.Damaged);
            }
        } else {
            // Hits below the threshold do not stagger the ghost, but they pull it into Fighting if
            // it is not already fighting.
            if(g_Status != AIStatus.Fighting) {
                InitStatus(AIStatus.Fighting);
                g_Anim.CrossFade("IdleOrMove", 0.25f, 0);
            }
        }
    }
    /**************************************************
                        Status Event
    **************************************************/
    public override void ReceiveSound(Vector3 v3Source, float fSize, SceneManager.SoundWaveType SoundType) {
        if (!g_bHearEnable) {
            return;
        }
        base.ReceiveSound(v3Source, fSize, SoundType);
        switch (g_Status) {
            case AIStatus.LookFor:
            case AIStatus.GoHome:
            case AIStatus.Idle:
            case AIStatus.Patrol:
                InitStatus(AIStatus.Hear);
                break;
            case AIStatus.Hear:
                if (!g_bHearCheck) {
                    InitStatus(AIStatus.Hear);
                }
                break;
            case AIStatus.Fighting:
                if (SoundType == SceneManager.SoundWaveType.Footstep && !g_bSeePlayer) {
                    g_v3SeePlayerPos = g_v3HearPoint;
                }
                break;
        }
    }

    /// <summary>
    /// Runs base.Resurrection, then Create, then the birth effect.
    /// </summary>
    public override void Resurrection() {
        base.Resurrection();
        Create();
        g_Effect.PlayBirthEffect();
    }
    /// <summary>
    /// Does nothing while g_bDeath is true; this class sets that flag on entering Death and never
    /// clears it. Otherwise it undoes what Death, Destroy and Remove turned off, resets HP, repulse
    /// and hearing, returns the ghost to its origin and enters Idle.
    /// </summary>
    public override void Create() {
        if (g_bDeath) {
            return;
        }
        base.Create();
        g_CharData.ResetData();
        g_MeshRender01.enabled = true;
        g_MeshRender02.enabled = true;
        g_CC.enabled = true;
        g_CC02.enabled = true;

        g_fRepulse = 0f;

        g_NPCM.SetLockPoint(true);
        // Sets the tint to black in both the material and g_BodyColor, so Death's fade toward
        // white starts from black again.
        g_Mat.SetColor("_Color", g_BodyColor = Color.black);
        g_bNavigation = false;
        g_bLookAtEnable = false;
        g_bFeelPlayer = false;
        g_BodyEffect.Play(true);
        g_DeathEffect.Stop(false);
        g_Anim.Play("IdleOrMove");
        g_This.transform.position = g_v3OriginPoint;
        g_fNavMoveSpeed = g_fWalkSpeed;
        g_v3NavTarget = g_v3OriginPoint;
        g_fSoundSize = 0f;
        g_bHearCheck = false;
        g_bRunBite = false;
        g_Effect.PlaySEMove();
        InitStatus(AIStatus.Idle);
    }
    /// <summary>
    /// Hides the ghost and disables its collision like Destroy does, but drops no souls and fires
    /// no death events.
    /// </summary>
    public override void Remove() {
        base.Remove();
        g_MeshRender01.enabled = false;
        g_MeshRender02.enabled = false;
        g_CC.enabled = false;
        g_CC02.enabled = false;
        g_NPCM.SetLockPoint(false);
        g_DeathEffect.Stop(true);
        g_This.SetActive(false);
    }

    /// <summary>
    /// Particles get at least 0.001 simulation speed when the scale is zero or negative, while the
    /// effect helper receives the raw scale.
    /// </summary>
    public override void SetTimeScale(float fTimeScale) {
        base.SetTimeScale(fTimeScale);
        float fTimeScale2 = fTimeScale;
        if(fTimeScale2 <= 0f) {
            fTimeScale2 = 0.001f;
        }
        // MainModule is a handle to the system, so setting a property through the local variable
        // changes the particle system itself.
        var main = g_BodyEffect.main;
        main.simulationSpeed = fTimeScale2;
        main = g_DeathEffect.main;
        main.simulationSpeed = fTimeScale2;

        g_Effect.SetTimeScale(fTimeScale);
    }

    /// <summary>
    /// Outside requests are ignored once the ghost is in Death or Destroy, so those sequences
    /// always finish.
    /// </summary>
    public override void SetAiStatus(AIStatus Status) {
        if (g_Status != AIStatus.Death && g_Status != AIStatus.Destroy) {
            InitStatus(Status);
        }
    }
}
