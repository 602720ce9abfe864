/*
 * Runs a boss enemy as a timed state machine on top of AI_NPC. Start must run first, because it
 * creates the effect player, the player blocker and the bone shakes that every other override
 * uses. Fighting sends the current AIFighting state to a handler that counts g_fWaitTime down by
 * the frame delta. Only InitFightStatus assigns g_Fightting, and it sets each state's animation,
 * length, move and turn windows, and the follow-up in g_FightCombo, so handlers only decide when
 * to leave. From AWatch the next attack is rolled by distance band, with harsher tables once HP
 * first falls to half. Hit scales damage by the collider struck and can force the Damaged or Death
 * chain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//======================================================================
//【BossAct01】
//======================================================================
public class AI_Boss_Act01 : AI_NPC
{
    /// <summary>
    /// Effect and sound player taken from the same GameObject in Start. Most attack and hit states
    /// play a sound through it, and second mode, the assault lunge, staggers and death switch its
    /// visual effects.
    /// </summary>
    private BossAct01EffectPlay g_Effect;

    //============================================
    //動作間隔
    //============================================
    private float g_fAttackMoveTime;
    /// <summary>
    /// Countdown windows set per attack in InitFightStatus. g_fAttackMoveTime, above, bounds how
    /// long the boss steps. This one bounds how long it keeps turning toward the player, and
    /// g_fComboTime sets when a chained follow-up is checked. Each window runs out on its own,
    /// while g_fWaitTime ends the whole state.
    /// </summary>
    private float g_fAttackTurnTime;
    /// <summary>
    /// Only states with a follow-up assign this, so other states keep an older value. Every state
    /// routed to Attack() that skips it sets g_FightCombo to Null, and Attack() checks for Null, so
    /// the stale value never chains.
    /// </summary>
    private float g_fComboTime;

    /// <summary>
    /// Smoothed horizontal speed in units per second, written to the animator's fMoveSpeed
    /// parameter in Update.
    /// </summary>
    private float g_fAniMoveSpeed;

    /// <summary>
    /// The far radius defines every distance band used to choose attacks: half of it (3.25 units),
    /// itself (6.5), one and a half times (9.75) and twice (13).
    /// </summary>
    private float g_fAttackRadiusFar = 6.5f;
    /// <summary>
    /// Inside this radius an attack's move window backs the boss away from the player. The
    /// dash-rotate charge stops once it is within twice this value, 6 units.
    /// </summary>
    private float g_fAttackRadiusNear = 3f;
    //============================================
    //動作User
    //============================================
    private CharacterController g_CCBlock;

    //============================================
    //ShakeUser
    //============================================
    private Shake g_ShakeHead;
    /// <summary>
    /// One Shake per bone, found by name under the model in Start. Hit starts a random shake on the
    /// bone whose collider was struck, and LateUpdate advances all ten.
    /// </summary>
    private Shake g_ShakeBody;
    private Shake g_ShakeShoulderR;
    private Shake g_ShakeShoulderL;
    private Shake g_ShakeHandR;
    private Shake g_ShakeHandL;
    private Shake g_ShakeWenpon;
    private Shake g_ShakeShield;
    private Shake g_ShakeSmoke01;
    private Shake g_ShakeSmoke02;
    //============================================

    //============================================
    //戦闘
    //============================================
    private AIFighting g_Fightting;
    /// <summary>
    /// The state AWait enters when the current state times out, and the follow-up Attack() enters
    /// when its combo window closes. Null means no follow-up.
    /// </summary>
    private AIFighting g_FightCombo;

    /// <summary>
    /// Player position read once when AttackDashRoataeMove begins. The charge heads for this fixed
    /// point rather than following the player.
    /// </summary>
    private Vector3 g_v3AttackDashRotateTarget;

    /// <summary>
    /// Set true only in AWatch, the first time HP is at or below half. It switches the attack
    /// tables to SecondMode, lets Attack() chain combos at any distance, and stops attacks from
    /// stepping toward a far player.
    /// </summary>
    private bool g_bSecondMode;
    /// <summary>
    /// Fight states. Fighting maps each one to its per-frame handler and InitFightStatus maps it to
    /// its setup. The explicit values keep each member's number fixed if the list is reordered.
    /// </summary>
    private enum AIFighting
    {
        Null = 0,
        Opening01=1,
        Opening02=2,
        AWatch=3,
        ATrack=4,
        Attack01=5,
        Attack02=6,
        Attack03=7,
        Attack04=8,
        ComboAttack02=9,
        ComboAttack03=10,
        ComboAttack04=11,
        AttackShield=12,
        AttackSwordEnergy=13,
        AttackSkill01=14,
        AttackSkill01_02=15,
        AttackAssault=16,
        /// <summary>
        /// The dash-rotate attack runs as three states in order: Ready turns toward the player,
        /// Move charges, and AttackDashRoatae performs the spin.
        /// </summary>
        AttackDashRoataeReady=17,
        AttackDashRoataeMove=18,
        AttackDashRoatae=19,
        ComboAssault=20,
        /// <summary>
        /// Damaged returns to AWatch when its timer ends. Death leads to DeathLoop and then End,
        /// each reached through g_FightCombo.
        /// </summary>
        Damaged=21,
        Death=22,
        DeathLoop=23,
        End=24,
    }
    //============================================

    //============================================
    //Managed
    //============================================
    //===============
    //ストラクチャマネージャ
    //===============
    //CutScene Event
    static private Dictionary<string, int> g_CutSceneEvents;
    //===============

    //============================================
    public override void Start
    (
        GameObject This,
        SceneManager SM,
        NPCManage NPCM
    )
    {
        // The base class starts first, so the speeds set below replace anything it assigns.
        base.Start(This, SM, NPCM);

        // Walk speed drives stepping in and out during attacks. Run speed drives tracking and
        // Attack02's retreat, and dash speed drives the assault lunge and the dash-rotate charge.
        this.g_fWalkSpeed = 3f;
        this.g_fRunSpeed = 6f;
        this.g_fDashSpeed = 35f;
        this.g_Move.SetDragMove(8f);

        //============================================
        //アニメーションオブジェクトの取得
        //============================================
        this.g_Effect = This.GetComponent<BossAct01EffectPlay>();
        this.g_Effect.InitData(this.g_SM);
        //============================================
        //コンポーネントの取得
        //============================================
        this.g_CCBlock = This.transform.FindChild("PlayerBlock").GetComponent<CharacterController>();

        // Each bone name must exist in the model's hierarchy for its Shake to have a transform.
        // The weapon shake sits on the left hand and the shield shake on the right.
        this.g_ShakeHead = new Shake();
        this.g_ShakeHead.Start(Common.FindChild(This.transform, "Bip001 Head"), false);

        this.g_ShakeBody = new Shake();
        this.g_ShakeBody.Start(Common.FindChild(This.transform, "Bip001 Spine"), false);

        this.g_ShakeShoulderR = new Shake();
        this.g_ShakeShoulderR.Start(Common.FindChild(This.transform, "Bone_Shoulder_R01"), false);

        this.g_ShakeShoulderL = new Shake();
        this.g_ShakeShoulderL.Start(Common.FindChild(This.transform, "Bone_Shoulder_L01"), false);

        this.g_ShakeHandR = new Shake();
        this.g_ShakeHandR.Start(Common.FindChild(This.transform, "Bip001 R Forearm"), false);

        this.g_ShakeHandL = new Shake();
        this.g_ShakeHandL.Start(Common.FindChild(This.transform, "Bip001 L Forearm"), false);

        this.g_ShakeWenpon = new Shake();
        this.g_ShakeWenpon.Start(Common.FindChild(This.transform, "Bip001 L Hand"), false);

        this.g_ShakeShield = new Shake();
        this.g_ShakeShield.Start(Common.FindChild(This.transform, "Bip001 R Hand"), false);

        this.g_ShakeSmoke01 = new Shake();
        this.g_ShakeSmoke01.Start(Common.FindChild(This.transform, "Bone004"), false);

        this.g_ShakeSmoke02 = new Shake();
        this.g_ShakeSmoke02.Start(Common.FindChild(This.transform, "Bone006"), false);
        //============================================
        //戦闘
        //============================================
        this.g_bSecondMode = false;
        // Non keeps Hit from dealing damage, and it lets the first SetAiStatus(Fighting) start the
        // opening.
        this.g_Status = AIStatus.Non;
    }
    //============================================
    public override void Update
    (
        float fDeltaTime
    )
    {
        base.Update(fDeltaTime);
        // Leaving on a zero or negative g_fDeltaTime also protects the division by the delta
        // below.
        if (g_fDeltaTime <= 0)
        {
            return;
        }

        // Example: at 60 fps g_fDeltaTime is about 0.0167, so a horizontal step of 0.1 units gives
        // a target of 6 units per second. The blend factor is about 0.033, closing roughly 3% of
        // the gap each frame.
        this.g_fAniMoveSpeed = Mathf.Lerp(
            this.g_fAniMoveSpeed,
            this.g_Move.GetHorizontalMove().magnitude / g_fDeltaTime,
            g_fDeltaTime*2
        );
        this.g_Anim.SetFloat("fMoveSpeed", this.g_fAniMoveSpeed);
    }
    //============================================
    public override void LateUpdate()
    {
        // All ten bone shakes advance here, after the base late update, so shakes started by Hit
        // play out on the following calls.
        base.LateUpdate();
        this.g_ShakeHead.Update();
        this.g_ShakeBody.Update();
        this.g_ShakeShoulderR.Update();
        this.g_ShakeShoulderL.Update();
        this.g_ShakeHandR.Update();
        this.g_ShakeHandL.Update();
        this.g_ShakeWenpon.Update();
        this.g_ShakeShield.Update();
        this.g_ShakeSmoke01.Update();
        this.g_ShakeSmoke02.Update();
    }
    //============================================
    public override void SetAiStatus(AIStatus Status)
    {
        //For Cut Scene
        if (Status == AIStatus.Special)
        {
            // Special skips the opening. The boss snaps to IdleOrMove with no blend, opens its eye
            // and other effects directly, shows the boss HP bar, and begins fighting in AWatch.
            this.g_Anim.CrossFade("IdleOrMove", 0, 0, 0);
            this.g_Effect.OpenEyeEffect();
            this.g_Effect.OpenAllEffectSkip();

            this.g_SM.GetUIController().SetBossHP(
                this.g_CharData
                , this.g_SM.GetSystemUI().GetSystemUILanguage().GetBossAct02());
            this.g_Status = AIStatus.Fighting;
            this.InitFightStatus(AIFighting.AWatch);
            // The lock point taken here, and when the opening starts, is released only in
            // DeathLoop and Remove.
            this.g_NPCM.SetLockPoint(true);
            return;
        }
        //===
        if (Status == AIStatus.Fighting
             && this.g_Status == AIStatus.Non)
        {
            // The first Fighting request made while in Non begins Opening01. Any later call while
            // an opening stage is active advances the opening one stage, whatever Status is,
            // because those stages never time out on their own.
            this.g_Status = Status;
            this.InitFightStatus(AIFighting.Opening01);
            this.g_NPCM.SetLockPoint(true);
        }
        else if (this.g_Fightting == AIFighting.Opening01)
        {
            this.InitFightStatus(AIFighting.Opening02);
        }
        else if (this.g_Fightting == AIFighting.Opening02)
        {
            this.InitFightStatus(AIFighting.AWatch);
            // When the boss enters the fight through the opening, the HP bar appears only after
            // the second stage ends.
            this.g_SM.GetUIController().SetBossHP(
                this.g_CharData
                , this.g_SM.GetSystemUI().GetSystemUILanguage().GetBossAct02());
        }
    }
    //============================================
    public override void Fighting()
    {
        // Null and End do nothing, so the boss stays inert after End has fired its events.
        // DeathLoop is listed separately but uses the same countdown as the other waiting states.
        switch (this.g_Fightting)
        {
            case AIFighting.Null:
                break;
            case AIFighting.Opening01:
            case AIFighting.Opening02:
            case AIFighting.Damaged:
            case AIFighting.Death:
                AWait();
                break;
            case AIFighting.AWatch:
                AWatch();
                break;
            case AIFighting.ATrack:
                ATrack();
                break;
            case AIFighting.Attack01:
            case AIFighting.Attack03:
            case AIFighting.Attack04:
            case AIFighting.ComboAttack03:
            case AIFighting.ComboAttack04:
            case AIFighting.AttackShield:
            case AIFighting.AttackSwordEnergy:
            case AIFighting.AttackSkill01:
            case AIFighting.AttackSkill01_02:
            case AIFighting.AttackDashRoatae:
                Attack();
                break;
            case AIFighting.Attack02:
            case AIFighting.ComboAttack02:
                Attack02();
                break;
            case AIFighting.AttackAssault:
            case AIFighting.ComboAssault:
                AttackAssault();
                break;
            case AIFighting.AttackDashRoataeReady:
                AttackDashRoataeReady();
                break;
            case AIFighting.AttackDashRoataeMove:
                AttackDashRoataeMove();
                break;
            case AIFighting.DeathLoop:
                AWait();
                break;
            case AIFighting.End:
                break;
        }
    }
    //===============
    private void ExitFightStatus(AIFighting Status)
    {
        // Every state entry first re-enables the player blocker. Most attack, damage and death
        // states disable it again right away. States that leave it alone, such as AWatch, ATrack,
        // the openings and both skills, keep it enabled.
        this.g_CCBlock.enabled = true;
    }
    //===============
    private void InitFightStatus(AIFighting Status)
    {
        // ExitFightStatus receives the old state, before g_Fightting is overwritten.
        ExitFightStatus(this.g_Fightting);
        this.g_Fightting = Status;
        // While g_WM.GetIsDead() is true, every request, Death included, is replaced by AWatch.
        // The boss keeps returning to AWatch after each roll.
        if (this.g_WM.GetIsDead())
        {
            this.g_Fightting = AIFighting.AWatch;
        }
        // Each case sets the same group of values. These are navigation and look-at, g_fWaitTime
        // as the state's total length, and the animation cross-fade, with its blend scaled by
        // g_fTimeScale. Most cases also set the blocker, the move, turn and combo windows, and the
        // follow-up in g_FightCombo.
        switch (this.g_Fightting)
        {
            case AIFighting.Opening01:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                // 86400 seconds is long enough that AWait effectively never ends the opening
                // stages, so SetAiStatus is what moves the opening forward.
                g_fWaitTime = 86400.0f;
                this.g_Effect.OpenEyeEffect();
                g_FightCombo = AIFighting.Opening02;
                break;
            case AIFighting.Opening02:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 86400.0f;
                this.g_Anim.CrossFade("Birth", 0, 0, 0);
                g_FightCombo = AIFighting.AWatch;
                break;
            case AIFighting.AWatch:
                g_bNavigation = false;
                g_bLookAtEnable = true;
                // A random pause of 0.5 to 3 seconds, spent facing the player, before the next
                // attack is chosen.
                g_fWaitTime = UnityEngine.Random.Range(0.5f, 3f);
                break;
            case AIFighting.ATrack:
                g_bNavigation = true;
                g_fNavMoveSpeed = g_fRunSpeed;
                g_bLookAtEnable = true;
                // Tracking gives up after 10 seconds and returns to AWatch, unless ATrack reaches
                // attack range first.
                g_fWaitTime = 10f;
                g_v3NavTarget = this.g_Player.transform.position;
                NPCNavigation();

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.Attack01:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 2.3f;
                this.g_Anim.CrossFade("Attack01", 0.025f * this.g_fTimeScale, 0, 0);
                this.g_CCBlock.enabled = false;
                g_fAttackMoveTime = 0.55f;
                g_fAttackTurnTime = 0.5f;
                g_fComboTime = 1.0f;
                // Attack01 chains into ComboAttack02 after one second if Attack() allows it. Its
                // 2.3-second length applies only when the chain is skipped.
                g_FightCombo = AIFighting.ComboAttack02;

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.Attack02:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                // Attack02 sets no g_FightCombo, because Attack02() picks its own follow-up when
                // the 1.15-second combo window ends.
                g_fWaitTime = 2.4f;
                this.g_Anim.CrossFade("Attack02", 0.025f * this.g_fTimeScale, 0, 0);
                this.g_CCBlock.enabled = false;
                g_fAttackMoveTime = 0.7f;
                g_fAttackTurnTime = 0.7f;
                g_fComboTime = 1.15f;

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.Attack03:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 3.45f;
                this.g_Anim.CrossFade("Attack03", 0.025f * this.g_fTimeScale, 0, 0);
                this.g_CCBlock.enabled = false;
                // A zero move window means Attack03 holds its ground while turning for 1.3
                // seconds, then chains into ComboAttack04 at 2 seconds.
                g_fAttackMoveTime = 0.0f;
                g_fAttackTurnTime = 1.3f;
                g_fComboTime = 2.0f;
                g_FightCombo = AIFighting.ComboAttack04;

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.Attack04:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 2.9f;
                this.g_Anim.CrossFade("Attack04", 0.025f * this.g_fTimeScale, 0, 0);
                this.g_CCBlock.enabled = false;
                g_fAttackMoveTime = 1.0f;
                g_fAttackTurnTime = 1.0f;
                g_FightCombo = AIFighting.Null;

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.ComboAttack02:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 2.25f;
                // Combo entries blend over a longer 0.1-second cross-fade. ComboAttack02 also
                // starts its clip at normalized time 0.1, so the chained swing begins partway into
                // the animation.
                this.g_Anim.CrossFade("Attack02", 0.1f * this.g_fTimeScale, 0, 0.1f);
                this.g_CCBlock.enabled = false;
                g_fAttackMoveTime = 0.45f;
                g_fAttackTurnTime = 0.4f;
                g_fComboTime = 0.95f;

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.ComboAttack03:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 3.45f;
                this.g_Anim.CrossFade("Attack03", 0.1f * this.g_fTimeScale, 0, 0);
                this.g_CCBlock.enabled = false;
                g_fAttackMoveTime = 0.0f;
                g_fAttackTurnTime = 1.0f;
                g_fComboTime = 2.0f;
                g_FightCombo = AIFighting.ComboAttack04;

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.ComboAttack04:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 2.9f;
                this.g_Anim.CrossFade("Attack04", 0.1f * this.g_fTimeScale, 0, 0);
                this.g_CCBlock.enabled = false;
                g_fAttackMoveTime = 0.8f;
                g_fAttackTurnTime = 0.75f;
                g_FightCombo = AIFighting.Null;

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.AttackShield:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 1.9f;
                this.g_Anim.CrossFade("AttackShield", 0.025f * this.g_fTimeScale, 0, 0);
                this.g_CCBlock.enabled = false;
                g_fAttackMoveTime = 0.0f;
                g_fAttackTurnTime = 0.5f;
                g_FightCombo = AIFighting.Null;

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.AttackSwordEnergy:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 6.5f;
                this.g_Anim.CrossFade("AttackSwordEnergy", 0.025f * this.g_fTimeScale, 0, 0);
                this.g_CCBlock.enabled = false;
                g_fAttackMoveTime = 0.0f;
                g_fAttackTurnTime = 3.9f;
                g_FightCombo = AIFighting.Null;

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.AttackSkill01:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 6.5f;
                this.g_Anim.CrossFade("AttackSkill01", 0.025f * this.g_fTimeScale, 0, 0);
                // AttackSkill01 is the skill that announces second mode. It leaves the blocker
                // enabled, and Hit will not stagger the boss out of it.
                g_fAttackMoveTime = 0.0f;
                g_fAttackTurnTime = 4.6f;
                g_FightCombo = AIFighting.Null;

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.AttackSkill01_02:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 4.9f;
                this.g_Anim.CrossFade("AttackSkill01_02", 0.025f * this.g_fTimeScale, 0, 0);
                g_fAttackMoveTime = 0.0f;
                g_fAttackTurnTime = 2.9f;
                g_FightCombo = AIFighting.Null;

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.AttackAssault:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 2.45f;
                this.g_Anim.CrossFade("AttackAssault", 0.025f * this.g_fTimeScale, 0, 0);
                this.g_CCBlock.enabled = false;
                // The 0.6-second turn window ends just before the 0.7-second move window, whose
                // expiry fires the lunge. The dash therefore follows the facing from a moment
                // earlier rather than tracking the player's last step.
                g_fAttackMoveTime = 0.7f;
                g_fAttackTurnTime = 0.6f;
                g_FightCombo = AIFighting.Null;

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.ComboAssault:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 2.45f;
                this.g_Anim.CrossFade("AttackAssault", 0.1f * this.g_fTimeScale, 0, 0);
                this.g_CCBlock.enabled = false;
                g_fAttackMoveTime = 0.725f;
                g_fAttackTurnTime = 0.68f;
                g_FightCombo = AIFighting.Null;

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.AttackDashRoataeReady:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                // No move or turn windows are set here, because AttackDashRoataeReady turns toward
                // the player on every frame for its 1.2 seconds.
                g_fWaitTime = 1.2f;
                this.g_Anim.CrossFade("AttackDashRotate01", 0.025f * this.g_fTimeScale, 0, 0);
                this.g_CCBlock.enabled = false;

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.AttackDashRoataeMove:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 3.0f;
                this.g_Anim.CrossFade("AttackDashRotate02", 0.025f * this.g_fTimeScale, 0, 0);
                this.g_CCBlock.enabled = false;
                // AttackDashRoataeMove steers toward this captured point for up to 3 seconds.
                this.g_v3AttackDashRotateTarget = this.g_Player.position;

                this.g_Effect.PlaySEDash();
                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.AttackDashRoatae:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 2.3f;
                this.g_Anim.CrossFade("AttackDashRotate03", 0.025f * this.g_fTimeScale, 0, 0.15f);
                this.g_CCBlock.enabled = false;
                g_fAttackMoveTime = 0.0f;
                g_fAttackTurnTime = 0.0f;
                g_FightCombo = AIFighting.Null;

                this.g_Effect.PlaySEDashRotate();
                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.Damaged:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 4.8f;
                this.g_Anim.CrossFade("Damaged", 0, 0, 0.05f);
                
                // A stagger cancels any attack in progress. Effects stop and the attack collision
                // closes, so an interrupted swing's hit volume is shut.
                this.g_Effect.StopAttackEffect();
                //============================================
                this.g_NPCM.GetAttackCollision().CloseAttackCollision();
                this.g_CCBlock.enabled = false;
                g_FightCombo = AIFighting.AWatch;
                //============================================
                this.g_SM.SetPlayerPauseTime(0.6f, 0.4f);
                this.g_SM.SetWorldPauseTime(0.6f, 0.4f);
                this.g_SM.GetCameraController().SetRandomShake(1.5f, 4.0f, 0.8f, 0, false);

                this.g_Effect.PlaySEMetal();
                break;
            case AIFighting.Death:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                g_fWaitTime = 6f;
                this.g_Anim.CrossFade("Death", 0, 0, 0);
                this.g_Effect.StopAttackEffect();
                //============================================
                this.g_NPCM.GetAttackCollision().CloseAttackCollision();
                this.g_CCBlock.enabled = false;
                g_FightCombo = AIFighting.DeathLoop;
                //============================================
                this.g_SM.SetScriptTimeScele(0.25f, 5f);
                this.g_SM.GetCameraController().SetRandomShake(1.5f, 4.0f, 0.8f, 0, false);
                break;
            case AIFighting.DeathLoop:
                g_bNavigation = false;
                g_bLookAtEnable = false;
                this.g_Anim.CrossFade("DeathLoop", 0, 0,0.05f);

                // DeathLoop clears all effects, removes the boss HP bar by passing null, and
                // releases the lock point. Five seconds later, AWait enters End.
                this.g_Effect.CloseAllEffect();
                //============================================
                this.g_CCBlock.enabled = false;
                g_FightCombo = AIFighting.End;
                //============================================
                this.g_SM.GetUIController().SetBossHP(
                    null
                    , this.g_SM.GetSystemUI().GetSystemUILanguage().GetBossAct02());
                g_fWaitTime = 5f;
                this.g_NPCM.SetLockPoint(false);
                break;
            case AIFighting.End:
                //============================================
                //死亡時 => イベントオープン
                //============================================
                if (!this.g_SM.GetPlayerManage().GetIsDead())
                {
                    for (int i = 0; i < this.g_NPCM.DeathOpenEvent.Length; ++i)
                    {
                        this.g_NPCM.DeathOpenEvent[i].OpenEvent();
                    }
                    for (int i = 0; i < this.g_NPCM.DeathReleaseEvent.Length; ++i)
                    {
                        this.g_NPCM.DeathReleaseEvent[i].ReleaseEvent();
                    }
                }
                break;
        }
    }
    //============================================
    private void AWait()
    {
        // Shared countdown for states with no per-frame behaviour, which then enters g_FightCombo.
        // Example: Damaged sets 4.8 seconds and AWatch, so the boss resumes watching after 4.8
        // seconds of positive deltas.
        if (g_fWaitTime > 0)
        {
            g_fWaitTime -= g_fDeltaTime;
            return;
        }

        InitFightStatus(g_FightCombo);
    }
    /// <summary>
    /// The half-HP check runs before any attack roll, so the move to second mode happens only here
    /// and always opens with AttackSkill01. Example: with g_fHealthPoints at 1000, the first AWatch
    /// to finish its pause at HP 500 or below triggers it.
    /// </summary>
    private void AWatch()
    {
        //下記の確率的処理は、100%では無い割合、何回も発動するため、主に間隔に影響
        if (g_fWaitTime > 0)
        {
            g_fWaitTime -= g_fDeltaTime;
            g_Move.LookAt(g_v3PlayerDirection);
            return;
        }
        //===
        if (!this.g_bSecondMode
            &&this.g_CharData.GetHP()<=this.g_CharData.g_fHealthPoints*0.5f)
        {
            InitFightStatus(AIFighting.AttackSkill01);
            this.g_bSecondMode = true;
            this.g_Effect.OpenSecondMode();
            return;
        }
        //===
        if (!this.g_bSecondMode)
        {
            FirstMode();
        }
        else
        {
            SecondMode();
        }
    }
    //============================================
    private void FirstMode()
    {
        // Bands: up to 3.25 units it is mostly the shield bash (50%), and up to 6.5 a melee mix.
        // Up to 13 it is tracking, AttackSwordEnergy, assault or dash-rotate, and beyond 13 only
        // tracking, AttackSwordEnergy or dash-rotate. Example: r = 0.55 at 2 units is past 0.5 but
        // below 0.6, so it gives Attack04.
        float r = UnityEngine.Random.Range(0f, 1f);
        if (this.g_fPlayerDistance <= this.g_fAttackRadiusFar * 0.5f)
        {
            if (r < 0.5f)
            {
                InitFightStatus(AIFighting.AttackShield);
            }
            else if (r < 0.6f)
            {
                InitFightStatus(AIFighting.Attack04);
            }
            else if (r < 0.8f)
            {
                InitFightStatus(AIFighting.Attack01);
            }
            else
            {
                InitFightStatus(AIFighting.Attack02);
            }
        }
        else if (this.g_fPlayerDistance <= this.g_fAttackRadiusFar)
        {
            if (r < 0.2f)
            {
                InitFightStatus(AIFighting.Attack04);
            }
            else if (r < 0.5f)
            {
                InitFightStatus(AIFighting.Attack01);
            }
            else if (r < 0.75f)
            {
                InitFightStatus(AIFighting.Attack02);
            }
            else if (r < 0.8f)
            {
                InitFightStatus(AIFighting.AttackAssault);
            }
            else
            {
                InitFightStatus(AIFighting.Attack03);
            }
        }
        else if (this.g_fPlayerDistance <= this.g_fAttackRadiusFar * 2f)
        {
            if (r < 0.3f)
            {
                InitFightStatus(AIFighting.ATrack);
            }
            else if (r < 0.55f)
            {
                InitFightStatus(AIFighting.AttackSwordEnergy);
            }
            else if (r < 0.8f)
            {
                InitFightStatus(AIFighting.AttackAssault);
            }
            else
            {
                InitFightStatus(AIFighting.AttackDashRoataeReady);
            }
        }
        else
        {
            if (r < 0.3f)
            {
                InitFightStatus(AIFighting.ATrack);
            }
            else if (r < 0.6f)
            {
                InitFightStatus(AIFighting.AttackSwordEnergy);
            }
            else
            {
                InitFightStatus(AIFighting.AttackDashRoataeReady);
            }
        }
    }
    //============================================
    private void SecondMode()
    {
        // Second mode drops AttackSwordEnergy, adds the dash-rotate to every band, and adds
        // AttackSkill01_02 to all but the closest band. Beyond 13 units AttackSkill01_02 takes the
        // top 40%. Example: r = 0.85 at 5 units lands in the 0.8 to 0.9 slice and starts the
        // dash-rotate.
        float r = UnityEngine.Random.Range(0f, 1f);
        if (this.g_fPlayerDistance <= this.g_fAttackRadiusFar * 0.5f)
        {
            if (r < 0.4f)
            {
                InitFightStatus(AIFighting.AttackShield);
            }
            else if (r < 0.8f)
            {
                InitFightStatus(AIFighting.AttackDashRoataeReady);
            }
            else if (r < 0.85f)
            {
                InitFightStatus(AIFighting.Attack04);
            }
            else if (r < 0.95f)
            {
                InitFightStatus(AIFighting.Attack01);
            }
            else
            {
                InitFightStatus(AIFighting.Attack02);
            }
        }
        else if (this.g_fPlayerDistance <= this.g_fAttackRadiusFar)
        {
            if (r < 0.1f)
            {
                InitFightStatus(AIFighting.Attack04);
            }
            else if (r < 0.3f)
            {
                InitFightStatus(AIFighting.Attack01);
            }
            else if (r < 0.5f)
            {
                InitFightStatus(AIFighting.Attack02);
            }
            else if (r < 0.7f)
            {
                InitFightStatus(AIFighting.AttackAssault);
            }
            else if (r < 0.8)
            {
                InitFightStatus(AIFighting.Attack03);
            }
            else if (r < 0.9)
            {
                InitFightStatus(AIFighting.AttackDashRoataeReady);
            }
            else
            {
                InitFightStatus(AIFighting.AttackSkill01_02);
            }
        }
        else if (this.g_fPlayerDistance <= this.g_fAttackRadiusFar * 2f)
        {
            if (r < 0.2f)
            {
                InitFightStatus(AIFighting.ATrack);
            }
            else if (r < 0.4f)
            {
                InitFightStatus(AIFighting.Attack01);
            }
            else if (r < 0.6f)
            {
                InitFightStatus(AIFighting.Attack02);
            }
            else if (r < 0.7f)
            {
                InitFightStatus(AIFighting.AttackAssault);
            }
            else if (r < 0.8)
            {
                InitFightStatus(AIFighting.Attack03);
            }
            else if (r < 0.9)
            {
                InitFightStatus(AIFighting.AttackDashRoataeReady);
            }
            else
            {
                InitFightStatus(AIFighting.AttackSkill01_02);
            }
        }
        else
        {
            if (r < 0.1f)
            {
                InitFightStatus(AIFighting.ATrack);
            }
            else if (r < 0.25f)
            {
                InitFightStatus(AIFighting.Attack01);
            }
            else if (r < 0.4f)
            {
                InitFightStatus(AIFighting.Attack02);
            }
            else if (r < 0.6)
            {
                InitFightStatus(AIFighting.AttackDashRoataeReady);
            }
            else
            {
                InitFightStatus(AIFighting.AttackSkill01_02);
            }
        }
    }
    //============================================
    private void ATrack()
    {
        // Each frame the navigation target is moved to the player. Once the player is within 6.5
        // units a melee attack is rolled: Attack04 20%, Attack01 30%, Attack02 25%, AttackAssault
        // 25%. The return still follows, so the new state runs from the next frame.
        if (g_fWaitTime > 0)
        {
            g_fWaitTime -= g_fDeltaTime;
            g_v3NavTarget = this.g_Player.transform.position;
            if (this.g_fPlayerDistance <= this.g_fAttackRadiusFar)
            {
                float r = UnityEngine.Random.Range(0f, 1f);
                if (r < 0.2f)
                {
                    InitFightStatus(AIFighting.Attack04);
                }
                else if (r < 0.5f)
                {
                    InitFightStatus(AIFighting.Attack01);
                }
                else if (r < 0.75f)
                {
                    InitFightStatus(AIFighting.Attack02);
                }
                else
                {
                    InitFightStatus(AIFighting.AttackAssault);
                }
            }
            return;
        }
        InitFightStatus(AIFighting.AWatch);
    }
    /// <summary>
    /// Handler for single swings, skills and the dash-rotate spin. During the move window the boss
    /// backs off at walk speed inside 3 units. In first mode only, it steps in beyond 6.5 units,
    /// and between the two it holds its position.
    /// </summary>
    private void Attack()
    {
        if (g_fWaitTime > 0)
        {
            g_fWaitTime -= g_fDeltaTime;
            //Move
            if (g_fAttackMoveTime > 0)
            {
                g_fAttackMoveTime -= g_fDeltaTime;
                if (this.g_fPlayerDistance < this.g_fAttackRadiusNear)
                {
                    this.g_Move.Move(-g_v3PlayerDirection, this.g_fWalkSpeed, this.g_This.transform.forward);
                }
                else if (this.g_fPlayerDistance > this.g_fAttackRadiusFar && !this.g_bSecondMode)
                {
                    this.g_Move.Move(g_v3PlayerDirection, this.g_fWalkSpeed, this.g_This.transform.forward);
                }
            }
            //Turn
            if (g_fAttackTurnTime > 0)
            {
                g_fAttackTurnTime -= g_fDeltaTime;
                this.g_Move.LookAt(g_v3PlayerDirection);
            }
            //Combo
            if (g_fComboTime > 0 && g_FightCombo != AIFighting.Null)
            {
                // The combo is checked once, on the frame the timer crosses zero. In first mode it
                // is dropped when the player is 6.5 units or more away, and the attack plays out
                // until g_fWaitTime ends. In second mode it always chains.
                g_fComboTime -= g_fDeltaTime;
                if (g_fComboTime <= 0)
                {
                    if (!this.g_bSecondMode)
                    {
                        if(this.g_fPlayerDistance < this.g_fAttackRadiusFar)
                        {
                            InitFightStatus(g_FightCombo);
                        }
                    }
                    else
                    {
                        InitFightStatus(g_FightCombo);
                    }
                }
            }
            return;
        }

        // When the full state length passes without a chain, the boss returns to AWatch for a
        // fresh pause and roll.
        InitFightStatus(AIFighting.AWatch);
    }
    /// <summary>
    /// Used by Attack02 and ComboAttack02. It has the same move and turn windows as Attack(), but
    /// the retreat inside 3 units uses run speed and the follow-up is chosen here instead of read
    /// from g_FightCombo.
    /// </summary>
    private void Attack02()
    {
        if (g_fWaitTime > 0)
        {
            g_fWaitTime -= g_fDeltaTime;
            //Move
            if (g_fAttackMoveTime > 0)
            {
                g_fAttackMoveTime -= g_fDeltaTime;
                if (this.g_fPlayerDistance < this.g_fAttackRadiusNear)
                {
                    this.g_Move.Move(-g_v3PlayerDirection, this.g_fRunSpeed, this.g_This.transform.forward);
                }
                else if (this.g_fPlayerDistance > this.g_fAttackRadiusFar && !this.g_bSecondMode)
                {
                    this.g_Move.Move(g_v3PlayerDirection, this.g_fWalkSpeed, this.g_This.transform.forward);
                }
            }
            //Turn
            if (g_fAttackTurnTime > 0)
            {
                g_fAttackTurnTime -= g_fDeltaTime;
                this.g_Move.LookAt(g_v3PlayerDirection);
            }
            //Combo
            if (g_fComboTime > 0)
            {
                // First mode: under 9.75 units the follow-up is ComboAttack03 or ComboAssault at
                // even odds, and from 9.75 to under 13 it is only ComboAssault. At 13 or more
                // there is no follow-up. Second mode always chains: even odds under 13, otherwise
                // ComboAttack03.
                g_fComboTime -= g_fDeltaTime;
                if (g_fComboTime <= 0)
                {
                    if (!this.g_bSecondMode)
                    {
                        if (this.g_fPlayerDistance < this.g_fAttackRadiusFar * 1.5f)
                        {
                            float r = UnityEngine.Random.Range(0f, 1f);
                            if (r < 0.5f)
                            {
                                InitFightStatus(AIFighting.ComboAttack03);
                            }
                            else
                            {
                                InitFightStatus(AIFighting.ComboAssault);
                            }
                        }
                        else if (this.g_fPlayerDistance < this.g_fAttackRadiusFar * 2f)
                        {
                            InitFightStatus(AIFighting.ComboAssault);
                        }
                    }
                    else
                    {
                        if (this.g_fPlayerDistance < this.g_fAttackRadiusFar * 2f)
                        {
                            float r = UnityEngine.Random.Range(0f, 1f);
                            if (r < 0.5f)
                            {
                                InitFightStatus(AIFighting.ComboAttack03);
                            }
                            else
                            {
                                InitFightStatus(AIFighting.ComboAssault);
                            }
                        }
                        else
                        {
                            InitFightStatus(AIFighting.ComboAttack03);
                        }
                    }
                }
            }
            return;
        }

        InitFightStatus(AIFighting.AWatch);
    }
    /// <summary>
    /// Shared by AttackAssault and ComboAssault. The lunge and its effect fire once, on the frame
    /// the move timer drops below zero, and SetActionMove pushes the boss along its current forward
    /// at g_fDashSpeed.
    /// </summary>
    private void AttackAssault()
    {
        if (g_fWaitTime > 0)
        {
            g_fWaitTime -= g_fDeltaTime;
            //Move
            if (g_fAttackMoveTime > 0)
            {
                g_fAttackMoveTime -= g_fDeltaTime;
                if (g_fAttackMoveTime < 0)
                {
                    //Move
                    this.g_Move.SetActionMove(this.g_This.transform.forward, 0f, 0.1f, this.g_fDashSpeed, this.g_This.transform.forward,false);
                    //Effect
                    this.g_Effect.PlayAttackAssault();
                }
            }
            //Turn
            if (g_fAttackTurnTime > 0)
            {
                g_fAttackTurnTime -= g_fDeltaTime;
                this.g_Move.LookAt(g_v3PlayerDirection);
            }
            return;
        }

        InitFightStatus(AIFighting.AWatch);
    }
    /// <summary>
    /// Winds up for 1.2 seconds, turning toward the player every frame, then hands over to the
    /// charge.
    /// </summary>
    private void AttackDashRoataeReady()
    {
        if (g_fWaitTime > 0)
        {
            g_fWaitTime -= g_fDeltaTime;
            //Turn
            this.g_Move.LookAt(g_v3PlayerDirection);
            return;
        }

        InitFightStatus(AIFighting.AttackDashRoataeMove);
    }
    /// <summary>
    /// Moves along the normalized offset to the stored point at g_fDashSpeed. Within 6 units it
    /// enters AttackDashRoatae, and if 3 seconds pass first it gives up and returns to AWatch.
    /// Example: starting 20 units away at 35 units per second, it covers the 14 units to the 6-unit
    /// ring in about 0.4 seconds.
    /// </summary>
    private void AttackDashRoataeMove()
    {
        if (g_fWaitTime > 0)
        {
            g_fWaitTime -= g_fDeltaTime;
            //Move
            Vector3 v = this.g_v3AttackDashRotateTarget - this.g_This.transform.position;
            this.g_Move.Move(v.normalized, this.g_fDashSpeed, v.normalized);
            //Close
            if (v.magnitude < this.g_fAttackRadiusNear*2)
            {
                InitFightStatus(AIFighting.AttackDashRoatae);
            }
            return;
        }

        InitFightStatus(AIFighting.AWatch);
    }
    //============================================
    public override void Hit
    (
        AttackData Data
    )
    {
        // The base hit handling runs first. The cases below then adjust g_fHitStr in place before
        // any damage is applied.
        base.Hit(Data);
        //============================================
        //ヒットされた部分動作用の設定
        //============================================
        switch (Data.GetHit().name)
        {
            // Each collider name picks both the bone to shake and a damage rule. The head is ×1.2,
            // the body ×0.8, the arms ×0.9 and the two smoke bones ×1.5, while shoulders, shield
            // and weapon take 20 off. Example: 100 becomes 120 on the head or 80 on a shoulder,
            // and unlisted names leave it unchanged.
            case "ColliderHead":
                this.g_ShakeHead.SetRandomShake(0.4f, 6.0f, 1.0f, 0f, false);
                this.g_fHitStr *= 1.2f;
                break;
            case "ColliderBody":
                this.g_ShakeBody.SetRandomShake(0.1f, 6.0f, 1.0f, 0f, false);
                this.g_fHitStr *=0.8f;
                break;
            case "ColliderShoulderL":
                this.g_ShakeShoulderL.SetRandomShake(0.2f, 6.0f, 1.0f, 0f, false);
                this.g_fHitStr -= 20f;
                break;
            case "ColliderShoulderR":
                this.g_ShakeShoulderR.SetRandomShake(0.2f, 6.0f, 1.0f, 0f, false);
                this.g_fHitStr -= 20f;
                break;
            case "ColliderUpperArmL":
            case "ColliderForearmL":
                this.g_ShakeHandL.SetRandomShake(0.3f, 6.0f, 1.0f, 0f, false);
                this.g_fHitStr *= 0.9f;
                break;
            case "ColliderUpperArmR":
            case "ColliderForearmR":
                this.g_ShakeHandR.SetRandomShake(0.3f, 6.0f, 1.0f, 0f, false);
                this.g_fHitStr *= 0.9f;
                break;
            case "ColliderShield":
                this.g_ShakeShield.SetRandomShake(0.2f, 6.0f, 1.0f, 0f, false);
                this.g_fHitStr -= 20f;
                break;
            case "ColliderWeapon":
                this.g_ShakeWenpon.SetRandomShake(0.2f, 6.0f, 1.0f, 0f, false);
                this.g_fHitStr -= 20f;
                break;
            case "Bone004_Scale":
                this.g_ShakeSmoke01.SetRandomShake(0.5f, 6.0f, 1.0f, 0f, false);
                this.g_fHitStr *= 1.5f;
                break;
            case "Bone006_Scale":
            case "Bone007":
                this.g_ShakeSmoke02.SetRandomShake(0.5f, 6.0f, 1.0f, 0f, false);
                this.g_fHitStr *= 1.5f;
                break;
        }
        //============================================
        if (this.g_Status == AIStatus.Non||this.g_Fightting==AIFighting.Opening01||this.g_Fightting==AIFighting.Opening02||this.g_Fightting==AIFighting.DeathLoop)
        {
            // The shake above still plays, but no damage is dealt before the fight, during either
            // opening stage, or in DeathLoop.
            return;
        }
        //============================================
        this.g_fHitStr = Mathf.Ceil(this.g_fHitStr);
        this.g_CharData.HPLoss(this.g_fHitStr);
        //Damage Font Out
        this.g_SM.SetHitNumber((int)this.g_fHitStr, Data.GetHitPos(), Data.GetAttackElement());
        //========
        //属性
        //========
        if (Data.GetIsSecond())
        {
            // The elemental second hit subtracts its own strength without rounding. Its displayed
            // number is cast to int, which drops the fraction.
            g_CharData.HPLoss(Data.GetSecondStrength());
            //Damage Font Out
            this.g_SM.SetHitNumber((int)Data.GetSecondStrength(), Data.GetHitPos(), Data.GetSecondElement());
        }
        //============================================
        if(this.g_Fightting == AIFighting.Death
            || g_Fightting == AIFighting.DeathLoop
            || g_Fightting == AIFighting.End)
        {
            // While already dying, the damage above is still taken, but the attack collision is
            // shut again and the death chain is not restarted.
            this.g_NPCM.GetAttackCollision().CloseAttackCollision();
            return;
        }
        // Zero HP takes priority over a stagger. Otherwise, a hit whose g_fRepulse reaches the NPC
        // manager's Repulse threshold knocks the boss back along the hit direction and enters
        // Damaged, except during AttackSkill01.
        if (this.g_CharData.GetHP() <= 0)
        {
            this.g_Move.SetActionMove(-this.g_v3HitSourceDir, 0, 0.3f, Data.g_fRepulseMoveSpeed, this.g_v3HitSourceDir,false);
            InitFightStatus(AIFighting.Death);
        }
        else if (Data.g_fRepulse >= this.g_NPCM.Repulse&&this.g_Fightting!=AIFighting.AttackSkill01)
        {
            this.g_Move.SetActionMove(-this.g_v3HitSourceDir, 0, 0.3f, Data.g_fRepulseMoveSpeed, this.g_v3HitSourceDir,false);
            InitFightStatus(AIFighting.Damaged);
        }
    }
    //============================================
    public override void SetTimeScale
    (
        float fTimeScale
    )
    {
        // The effect player receives the same factor, so effect playback follows the character's
        // time scale.
        base.SetTimeScale(fTimeScale);
        this.g_Effect.SetTimeScale(fTimeScale);
    }
    //============================================
    public override void Remove()
    {
        // Removal releases the lock point before the object is hidden; Create and Resurrection
        // take it again.
        base.Remove();
        //============================================
        //そこにいないために、強制終了
        //============================================
        this.g_NPCM.SetLockPoint(false);
        this.g_This.SetActive(false);
    }
    //============================================
    public override void Create()
    {
        // The object is reactivated before g_Effect.Create runs, and the lock point is taken last.
        base.Create();
        //============================================
        //そこにいないために、強制終了ここまで
        //============================================
        this.g_This.SetActive(true);
        //============================================
        this.g_Effect.Create();

        g_NPCM.SetLockPoint(true);
    }
    //============================================
    public override void Resurrection()
    {
        // Resurrection takes the lock point again, matching Create; DeathLoop and Remove are what
        // release it.
        base.Resurrection();
        g_NPCM.SetLockPoint(true);
    }
}
