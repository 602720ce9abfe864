/*
 * Drives a ghost enemy as a state machine built on AI_NPC. InitStatus switches g_Status and sets
 * up the new state: navigation, speed, look-at and a countdown in g_fWaitTime. Each overridden
 * state handler counts that timer down and tests sight, navigation success and distance to choose
 * the next state. Fighting runs its own sub-machine through g_Fighting and FightStatusInit, moving
 * between watching, searching, chanting and casting through GhostBEffectPlay. Update smooths the
 * animator parameters and material colors each frame. Hit turns damage and accumulated repulse
 * into knockback, falls or death, and Death and Destroy count down before hiding the body,
 * spawning souls and firing linked events.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI_GhostB : AI_NPC {

    /// <summary>
    /// Sub-states used only while g_Status is Fighting. Watch goes to Song01 when its timer ends,
    /// or to Find when the view is blocked. Find returns to Watch once the view is clear. Song01
    /// goes to Magic01 or Magic01_02, and both casts return to Watch.
    /// </summary>
    enum AIFighting
    {
        Watch,      // 注意動作

        Find,       // 尋找

        Song01,    // 詠唱動作
        Magic01,   // 魔法執行

        Magic01_02 //魔法動作 移動中
    }

    /// <summary>
    /// Spell and birth effects; it receives the last seen player position as the spell target every
    /// frame while a cast runs.
    /// </summary>
    private GhostBEffectPlay g_Effect;

    /// <summary>
    /// Smoothed values written to the animator as fMoveSpeed and fMoveAngle; they carry over
    /// between frames because each frame only lerps toward the new measurement.
    /// </summary>
    private float g_fAniMoveSpeed;
    private float g_fAniMoveAngle;
    /// <summary>
    /// Position at the end of the previous Update, used to measure the actual movement direction
    /// for fMoveAngle.
    /// </summary>
    private Vector3 g_v3PrePosition;

    private Material g_Mat;
    private Color g_EyeColor;
    private Color g_BodyColor;
    /// <summary>
    /// Rest value of the shader's _DefaultColor; Hit sets the material to white and Update fades it
    /// back toward this.
    /// </summary>
    private Color g_DefaultColor;

    private SkinnedMeshRenderer g_MeshRender01;
    private SkinnedMeshRenderer g_MeshRender02;

    private CCController g_CCC;
    private SphereCollider g_CC02;

    private ParticleSystem g_BodyEffect;
    private ParticleSystem g_DeathEffect;

    private Shake g_ShakeHead;
    private Shake g_ShakeBody;

    /// <summary>
    /// Distance bands in FWatch and Track are measured against this: beyond it the ghost tracks,
    /// and below it minus 0.5 it starts chanting.
    /// </summary>
    private float g_fAttackRadius = 16.0f;

    private AIFighting g_Fighting;

    /// <summary>
    /// Shared retry distance for Prediction, Find and Magic01_02; each of them resets it to 10 on
    /// entry, and every failed navigation retry lowers it by 0.2.
    /// </summary>
    private float g_fFindRange;
    
    /// <summary>
    /// Recomputed every Update from g_v3SeePlayerPos, the last known player position, so they
    /// describe where the player was last seen rather than where the player is now.
    /// </summary>
    protected Vector3 g_v3SeePlayerDirection = Vector3.zero;
    protected float g_fSeePlayerDistance;

    /// <summary>
    /// Chooses the stand-up animation in GetUp: true for the front version, false for the back one.
    /// Hit sets it when a launch puts the ghost down.
    /// </summary>
    private bool g_bDamagedDownDirection = true;

    public override void Start(GameObject This, SceneManager SM, NPCManage NPCM)
    {
        base.Start(This, SM, NPCM);

        g_Effect = This.GetComponent<GhostBEffectPlay>();
        g_Effect.InitData(g_SM);

        // The assignment inside the call also stores 0.2 in g_fDragRotation.
        g_Move.SetDragRotation(g_fDragRotation = 0.2f);

        g_fNavMoveSpeed = g_fWalkSpeed;

        g_fVisionDistance = 20.0f;

        if ((g_Mat = g_This.transform.FindChild("GhostB").GetComponent<SkinnedMeshRenderer>().material) == null)
            UnityEngine.Debug.LogError("找不到材質");

        // Starting material colors are read once here. Death later lerps _Color away from
        // g_BodyColor, and Update restores _DefaultColor toward g_DefaultColor.
        g_EyeColor = g_Mat.GetColor("_EyeColor");
        g_BodyColor = g_Mat.GetColor("_Color");
        g_DefaultColor = g_Mat.GetColor("_DefaultColor");

        g_MeshRender01 = g_This.transform.FindChild("GhostB").GetComponent<SkinnedMeshRenderer>();
        if (g_MeshRender01 == null)
            UnityEngine.Debug.LogError("Error");

        g_MeshRender02 = g_This.transform.FindChild("GhostB_ZWrite").GetComponent<SkinnedMeshRenderer>();
        if (g_MeshRender02 == null)
            UnityEngine.Debug.LogError("Error");

        //建立CharacterController，高0.35，半分0.16，中心(0, 0.175, 0)
        g_CCC = new CCController();
        g_CCC.Start(g_SM, g_This.transform, new Vector3(0, 0.175f, 0), 0.16f, 0.35f);

        // The head bone's sphere collider; Hit checks for the same bone name to double damage and
        // repulse.
        g_CC02 = Common.FindChild(g_This.transform, "Bip001 Head").GetComponent<SphereCollider>();

        if (g_CCC == null || g_CC02 == null)
        {
            UnityEngine.Debug.Log("碰撞物件錯誤");
        }

        g_BodyEffect = g_This.transform.FindChild("BodyEffect").GetComponent<ParticleSystem>();
        if (g_BodyEffect == null)
            UnityEngine.Debug.LogError("Error");

        g_DeathEffect = g_This.transform.FindChild("DeathEffect").GetComponent<ParticleSystem>();
        if (g_DeathEffect == null)
        {
            UnityEngine.Debug.LogError("Error");
        }
        else {
            // Stopped at spawn so the death particles only appear when the Death countdown ends.
            g_DeathEffect.Stop(true);
        }

        g_ShakeBody = new Shake();
        g_ShakeBody.Start(Common.FindChild(g_This.transform, "Bip001"), false);

        g_ShakeHead = new Shake();
        g_ShakeHead.Start(Common.FindChild(g_This.transform, "Bip001 Head"), false);

        // Every ghost starts in Idle with the Watch sub-state.
        InitStatus(AIStatus.Idle, AIFighting.Watch);
    }


    /// <summary>
    /// Runs before the state handlers' data is used each frame. It refreshes direction and distance
    /// to the last seen position, then smooths the animator inputs and eye and flash colors.
    /// </summary>
    public override void Update(float fDeltaTime)
    {
        base.Update(fDeltaTime);

        // A zero or negative delta would make the speed division below divide by zero, so nothing
        // is updated while time is stopped.
        if (g_fDeltaTime <= 0.0f)
            return;

        g_v3SeePlayerDirection = g_v3SeePlayerPos - g_This.transform.position;
        g_v3SeePlayerDirection.Normalize();
        g_fSeePlayerDistance = Vector3.Distance(g_v3SeePlayerPos, g_This.transform.position);

        // Horizontal move per frame divided by the frame time gives units per second. The lerp
        // factor of delta times 4 moves the smoothed value 8% of the way each frame at a 0.02 s
        // delta.
        g_fAniMoveSpeed = Mathf.Lerp(g_fAniMoveSpeed, g_Move.GetHorizontalMove().magnitude / g_fDeltaTime, g_fDeltaTime * 4);
        g_Anim.SetFloat("fMoveSpeed", g_fAniMoveSpeed);

        // Direction of the real displacement since the last frame, compared with the facing
        // direction, so sidestep or backward motion drives fMoveAngle.
        Vector3 v3Temp = g_This.transform.position - g_v3PrePosition;
        v3Temp.Normalize();
        g_fAniMoveAngle = Mathf.Lerp(g_fAniMoveAngle, Common.YAxisDegreeBetween2Vector(g_This.transform.forward, v3Temp), g_fDeltaTime * 6);
        g_Anim.SetFloat("fMoveAngle", g_fAniMoveAngle);

        g_v3PrePosition = g_This.transform.position;

        // While the ghost senses the player its eyes fade toward a red tint, otherwise back to
        // white, at a rate of delta times 2.
        if (g_bFeelPlayer)
        {
            g_EyeColor = Color.Lerp(g_EyeColor, new Color(1, 0, 0.39f), g_fDeltaTime * 2);
        }
        else
        {
            g_EyeColor = Color.Lerp(g_EyeColor, new Color(1, 1, 1), g_fDeltaTime * 2);
        }

        g_Mat.SetColor("_EyeColor", g_EyeColor);

        // Reads the current shader value rather than a field so the white flash set in Hit fades
        // back to g_DefaultColor quickly, at delta times 10.
        Color o = g_Mat.GetColor("_DefaultColor");
        o = Color.Lerp(o, g_DefaultColor, g_fDeltaTime * 10);
        g_Mat.SetColor("_DefaultColor", o);
    }


    /// <summary>
    /// Shake offsets are applied after animation so they add on top of the animated bone poses.
    /// </summary>
    public override void LateUpdate()
    {
        g_ShakeHead.Update();
        g_ShakeBody.Update();
    }


    public override void Sky()
    {
        base.Sky();

        // Landing is detected when the ghost is no longer airborne and g_Move.GetJump() reports a
        // negative value. The Land animation starts a quarter of the way in, and the ghost resumes
        // fighting only if it still senses the player.
        if (!g_bIsSky && g_Move.GetJump() < 0)
        {
            // Animator.CrossFade takes state name, transition duration, layer and normalized start
            // time; the same form is used for the other animations here.
            g_Anim.CrossFade("Land", 0.01f, 0, 0.25f);

            if (g_bFeelPlayer)
                InitStatus(AIStatus.Fighting, AIFighting.Watch);
            else
                InitStatus(AIStatus.Idle, AIFighting.Watch);
        }
    }


    /// <summary>
    /// Waits out g_fWaitTime, which InitIdle sets, then patrols; seeing the player switches to
    /// Confirming at once and falling switches to Sky.
    /// </summary>
    public override void Idle()
    {
        if (g_bIsSky)
        {
            InitStatus(AIStatus.Sky, AIFighting.Watch);
            return;
        }

        //------------目標轉換------------

        if (g_bSeePlayer)
        {
            // 狀態ㄧ轉換->Confirming
            InitStatus(AIStatus.Confirming, AIFighting.Watch);
            return;
        }

        //------------狀態更新------------

        if (g_fWaitTime > 0.0f)
            g_fWaitTime -= g_fDeltaTime;
        else
            InitStatus(AIStatus.Patrol, AIFighting.Watch);
    }


    /// <summary>
    /// While the timer runs it checks navigation and arrival. When it expires it restarts Patrol
    /// with the path index wrapped, or goes Idle if there is no patrol path.
    /// </summary>
    public override void Patrol()
    {
        if (g_bIsSky)
        {
            InitStatus(AIStatus.Sky, AIFighting.Watch);
            return;
        }

        //------------目標轉換------------

        // 如果看到目標ㄧ
        if (g_bSeePlayer)
        {
            // 狀態ㄧ轉換->Confirming
            InitStatus(AIStatus.Confirming, AIFighting.Watch);
            return;
        }

        //------------狀態更新------------

        // 等待時間
        if (g_fWaitTime > 0.0f)
        {
            // A failed route clears the patrol path before Patrol restarts, so the restart runs
            // with no patrol path set.
            if (!g_bNavigationPath) // 未導航成功
            {
                g_PatrolPath = null;
                InitStatus(AIStatus.Patrol, AIFighting.Watch);
            }
            else if ((g_v3NavTarget - g_This.transform.position).magnitude < 0.3f)
            {
                // 移動到走到點且還有路徑
                if (g_PatrolPath != null)
                {
                    // Reached a patrol point: navigation stops but the ghost stays in Patrol until
                    // the timer ends, and only then moves on to the next point.
                    g_bNavigation = false;
                }
                else
                {
                    InitStatus(AIStatus.Idle, AIFighting.Watch);
                }
            }

            g_fWaitTime -= g_fDeltaTime;
        }
        else
        {
            if (g_PatrolPath != null)
            {
                // Wraps the index back to the first point once it passes the last one, so the path
                // loops.
                if (g_iPatrolPathIndex >= g_PatrolPath.PathPoint.Length)
                    g_iPatrolPathIndex = 0;

                InitStatus(AIStatus.Patrol, AIFighting.Watch);
            }
            else
            {
                InitStatus(AIStatus.Idle, AIFighting.Watch);
            }
        }
    }


    /// <summary>
    /// Fills g_fConfirming while the player is visible and drains it while not. Full confirmation
    /// starts Fighting, and an empty meter plus an expired wait returns to Patrol.
    /// </summary>
    public override void Confirming() // 確認Player
    {
        //------------目標轉換------------

        // 天空盤
        if (g_bIsSky)
        {
            InitStatus(AIStatus.Sky, AIFighting.Watch);
            return;
        }

        //------------狀態更新------------

        // 如果看到目標
        if (g_bSeePlayer)
        {
            // Turns toward the player while the meter fills.
            g_Move.LookAt(g_v3PlayerDirection);

            // 確認滿了狀態ㄧ轉換->Track
            if (g_fConfirming >= 1.0f)
                InitStatus(AIStatus.Fighting, AIFighting.Watch);

            // 如果離 Player 很近就會增加的快一點
            float f = g_fVisionDistance - g_fPlayerDistance;
            // The rate factor is vision distance minus player distance, never below 1. A player at
            // 15 units gives 20 − 15 = 5, so confirmation fills five times as fast as for a player
            // at 19.5 units, who gets the minimum 1.
            if (f < 1.0f)
                f = 1.0f;

            // The threshold test above runs before this increment, so the switch to Fighting
            // happens on the frame after the meter reaches 1.
            g_fConfirming += g_fConfirmAdd * f * g_fDeltaTime;
        }
        else
        {
            // 還沒有看到目標ㄧ
            if (g_fConfirming <= 0)
            {
                // 且已確認數值到最低 狀態ㄧ轉換->Patrol繼續巡邏
                if (g_fWaitTime <= 0.0f)
                    InitStatus(AIStatus.Patrol, AIFighting.Watch);
                else
                    g_fWaitTime -= g_fDeltaTime;
            }

            // Keeps lowering even after reaching zero; g_fWaitTime only starts counting once the
            // meter is at or below zero.
            g_fConfirming -= g_fConfirmLess * g_fDeltaTime;
        }
    }


    /// <summary>
    /// Runs toward the player while tracking; entered from FWatch when the player is beyond
    /// g_fAttackRadius.
    /// </summary>
    public override void Track()
    {
        if (g_bIsSky)
        {
            InitStatus(AIStatus.Sky, AIFighting.Watch);
            return;
        }

        // While the player stays visible the route target follows the player's latest seen
        // position.
        if (g_bSeePlayer)
            g_v3NavTarget = g_v3SeePlayerPos;

        if (g_fNoSeeTime <= 0)
        {
            // 失去追蹤目標，狀態ㄧ轉換->Prediction
            InitStatus(AIStatus.Prediction, AIFighting.Watch);
        }
        else if (g_fSeePlayerDistance < g_fAttackRadius - 0.5f || !g_bNavigationPath)
        {
            // Chanting starts below 15.5 units, 0.5 inside the 16-unit radius that starts Track. A
            // player standing near the boundary therefore does not flip the ghost between Track
            // and Watch every frame. A failed route also starts the chant from where the ghost
            // stands.
            InitStatus(AIStatus.Fighting, AIFighting.Song01);
        }
    }


    /// <summary>
    /// Runs away until it arrives, its route fails or the 3 s set in InitStatus runs out. It then
    /// turns back to fight, either watching or chanting.
    /// </summary>
    public override void Escape()
    {
        base.Escape();

        if (g_bIsSky)
        {
            InitStatus(AIStatus.Sky, AIFighting.Watch);
            return;
        }

        // 到達目標
        if ((g_v3NavTarget - g_This.transform.position).magnitude < 0.2f || // 到達走回定點
            !g_bNavigationPath || // 未導航成功
            g_fWaitTime < 0.0f) // 時間到
        {
            // 決定回射
            if (Random.Range(0, 2) == 0)
            {
                // Random.Range with int arguments excludes the maximum, so it returns 0 or 1: an
                // even chance of Watch or Song01.
                InitStatus(AIStatus.Fighting, AIFighting.Watch);
            }
            else
            {
                InitStatus(AIStatus.Fighting, AIFighting.Song01);
            }
        }

        // The decrement comes after the test, so the timeout is seen one frame after g_fWaitTime
        // drops below zero.
        g_fWaitTime -= g_fDeltaTime;
    }


    /// <summary>
    /// Counts down the 0.8 s back-step that InitStatus starts, then flees with Escape.
    /// </summary>
    public override void Dodge()
    {
        base.Dodge();

        if (g_fWaitTime > 0.0f)
        {
            g_fWaitTime -= g_fDeltaTime;
        }
        else
        {
            InitStatus(AIStatus.Escape, AIFighting.Watch);
        }
    }


    /// <summary>
    /// Walks to a guessed position after losing sight of the player. It retries failed routes at
    /// shorter range, gives up into LookFor on arrival, timeout or no route, and fights again if
    /// the player reappears.
    /// </summary>
    public override void Prediction()
    {
        base.Prediction();

        // 天空盤
        if (g_bIsSky)
        {
            InitStatus(AIStatus.Sky, AIFighting.Watch);
            return;
        }

        // 如果看到目標
        if (g_bSeePlayer)
        {
            // Clears the look direction used while walking, so it does not keep facing the old
            // seen direction.
            g_v3NavMoveSeeDirection = Vector3.zero;
            InitStatus(AIStatus.Fighting, AIFighting.Watch);
        }
        else if (!g_bNavigationPath && g_fFindRange > 0.2f)
        {    // 如果導航失敗->重新導航
            // Each failed route shortens the guess distance by 0.2 and routes again, one retry per
            // call. Starting from 10, this allows roughly fifty retries before the next branch
            // gives up.
            ReNavigationPath(g_fFindRange -= 0.2f);
        }
        else if (
        (g_v3NavTarget - g_This.transform.position).magnitude < 0.2f || // 到達導航點
        g_fWaitTime <= 0.0f || // 等待時間到
        !g_bNavigationPath) // 完全沒有路徑導航
        {
            g_v3NavMoveSeeDirection = Vector3.zero;
            InitStatus(AIStatus.LookFor, AIFighting.Watch);
        }
        else
        {
            // While walking, the ghost keeps facing the direction of the last seen position.
            g_v3NavMoveSeeDirection = g_v3SeePlayerDirection;
            g_fWaitTime -= g_fDeltaTime;
        }
    }


    /// <summary>
    /// Stands searching for the 7 s set in InitStatus. A sighting goes back to Confirming and the
    /// timeout sends it home.
    /// </summary>
    public override void LookFor()
    {
        base.LookFor();

        // 天空盤
        if (g_bIsSky)
        {
            InitStatus(AIStatus.Sky, AIFighting.Watch);
        }
        // 如果看到目標
        else if (g_bSeePlayer)
        {
            InitStatus(AIStatus.Confirming, AIFighting.Watch);
        }
        // 預測狀態等待時間到，回到原始據點
        else if (g_fWaitTime <= 0.0f)
        {
            InitStatus(AIStatus.GoHome, AIFighting.Watch);
        }
        // 等待時間
        else
            g_fWaitTime -= g_fDeltaTime;

        return;
    }


    /// <summary>
    /// Walks back to g_v3OriginPoint within 5 s and becomes Idle on arrival or timeout.
    /// </summary>
    public override void GoHome()
    {
        base.GoHome();

        if (g_bIsSky)
        {
            InitStatus(AIStatus.Sky, AIFighting.Watch);
            return;
        }
        else if (g_bSeePlayer)
        {
            InitStatus(AIStatus.Confirming, AIFighting.Watch);
            return;
        }


        //------------狀態更新------------

        // 等待時間
        if (g_fWaitTime > 0.0f)
        {
            if (!g_bNavigationPath) // 未導航成功
            {
                // If home cannot be reached, the current position becomes the new origin point
                // before patrolling.
                g_v3OriginPoint = g_This.transform.position;
                InitStatus(AIStatus.Patrol, AIFighting.Watch);
            }
            // 移動到走回定點且還有路徑
            else if ((g_v3NavTarget - g_This.transform.position).magnitude < 0.2f)
            {
                InitStatus(AIStatus.Idle, AIFighting.Watch);
            }
            else
                g_fWaitTime -= g_fDeltaTime;
        }
        else
        {       // 等待時間到
            InitStatus(AIStatus.Idle, AIFighting.Watch);
        }
    }


    /// <summary>
    /// Faces the sound position while g_fWaitTime runs. It then investigates if g_bHearCheck is
    /// set, or otherwise forgets the sound and patrols.
    /// </summary>
    public override void Hear()
    {
        base.Hear();

        if (g_bIsSky)
        {
            InitStatus(AIStatus.Sky, AIFighting.Watch);
            return;
        }

        //------------目標轉換------------

        else if (g_bSeePlayer)
        {
            // Sound state is cleared on each exit to a non-hearing state, so an old sound does not
            // carry into the next Hear.
            g_fSoundSize = 0.0f;
            g_bHearCheck = false;
            InitStatus(AIStatus.Confirming, AIFighting.Watch);
        }

        //------------狀態更新------------

        // 等待時間
        else if (g_fWaitTime > 0.0f)
        {
            g_fWaitTime -= g_fDeltaTime;
            // Turns toward the sound each frame without moving.
            g_Move.LookAt((g_v3HearPoint - g_This.transform.position).normalized);
        }
        // 進入探查聲音
        else if (g_bHearCheck)
        {
            InitStatus(AIStatus.HearCheck, AIFighting.Watch);
        }
        else
        {
            // 離開Receive狀態
            g_fSoundSize = 0.0f;
            g_bHearCheck = false;
            InitStatus(AIStatus.Patrol, AIFighting.Watch);
        }
    }


    /// <summary>
    /// Walks to the sound position. Arrival, a failed route or the timeout all end in LookFor with
    /// the sound state cleared, and seeing the player ends in Confirming.
    /// </summary>
    public override void HearCheck()
    {
        base.HearCheck();

        if (g_bIsSky)
        {
            InitStatus(AIStatus.Sky, AIFighting.Watch);
        }
        else if (g_bSeePlayer)
        {
            g_fSoundSize = 0.0f;
            g_bHearCheck = false;
            InitStatus(AIStatus.Confirming, AIFighting.Watch);
        }
        else if (g_fWaitTime > 0.0f)
        {
            // 已到達Check點
            if (!g_bNavigationPath || (g_v3NavTarget - g_This.transform.position).magnitude < 0.2f)
            {
                g_fSoundSize = 0.0f;
                g_bHearCheck = false;
                InitStatus(AIStatus.LookFor, AIFighting.Watch);
            }
            // 等待時間
            else
                g_fWaitTime -= g_fDeltaTime;
        }
        else
        {
            // 等待時間到
            g_fSoundSize = 0.0f;
            g_bHearCheck = false;
            InitStatus(AIStatus.LookFor, AIFighting.Watch);
        }
    }


    /// <summary>
    /// Holds the 1 s hit reaction, then resumes fighting in Watch.
    /// </summary>
    public override void Damaged()
    {
        base.Damaged();

        if (g_bIsSky)
        {
            InitStatus(AIStatus.Sky, AIFighting.Watch);
            return;
        }

        if (g_fWaitTime > 0.0f)
            g_fWaitTime -= g_fDeltaTime;
        else
            InitStatus(AIStatus.Fighting, AIFighting.Watch);
    }


    /// <summary>
    /// Lies down for 2.5 s. It then dies if HP is gone, or otherwise stands up.
    /// </summary>
    public override void DamagedDown()
    {
        base.DamagedDown();

        if (g_fWaitTime > 0.0f)
        {
            g_fWaitTime -= g_fDeltaTime;
        }
        else if (g_CharData.GetHP() <= 0)
        {
            InitStatus(AIStatus.Death, AIFighting.Watch);
        }
        else
        {
            InitStatus(AIStatus.GetUp, AIFighting.Watch);
        }
    }


    /// <summary>
    /// Waits for the launched ghost to land, then either dies or lies down depending on HP.
    /// </summary>
    public override void DamagedFly()
    {
        base.DamagedFly();

        if (g_Move.GetJump() < 0 && !g_bIsSky)
        {
            // Starts the landing clip 5% in.
            g_Anim.CrossFade("DamagedFlyLand", 0.01f, 0, 0.05f);
            if (g_CharData.GetHP() <= 0)
                InitStatus(AIStatus.Death, AIFighting.Watch);
            else
                InitStatus(AIStatus.DamagedDown, AIFighting.Watch);
        }
    }


    /// <summary>
    /// Counts down the 1.85 s stand-up, then blends to the locomotion state and fights again.
    /// </summary>
    public override void GetUp()
    {
        base.GetUp();

        if (g_fWaitTime > 0.0f)
        {
            g_fWaitTime -= g_fDeltaTime;
        }
        else
        {
            g_Anim.CrossFade("IdleOrMove", 0.1f, 0);
            InitStatus(AIStatus.Fighting, AIFighting.Watch);
        }
    }


    /// <summary>
    /// The body color fades toward white for the 3.5 s set in InitStatus. When the timer ends, the
    /// body is hidden and rewards are spawned.
    /// </summary>
    public override void Death()
    {
        base.Death();

        // Resurrection sets the body to black, so dying blends from black toward white.
        g_BodyColor = Color.Lerp(g_BodyColor, Color.white, g_fDeltaTime);
        g_Mat.SetColor("_Color", g_BodyColor);

        if (g_fWaitTime > 0.0f)
        {
            g_fWaitTime -= g_fDeltaTime;
        }
        else
        {
            // Both renderers, the controller and the head collider are turned off, and the lock
            // point is released, so the dead ghost can no longer be seen, hit or targeted.
            g_MeshRender01.enabled = false;
            g_MeshRender02.enabled = false;
            g_CCC.SetEnable(false);
            g_CC02.enabled = false;
            g_NPCM.SetLockPoint(false);

            g_DeathEffect.Play(true);

            g_WM.GetCamera().SetRandomShake(0.1f, 2f, 1f);
            // Souls spawn at the first lock point's transform, and the amounts come from
            // NPCManage.
            Vector3 v = g_NPCM.GetLockPosition()[0].GetTransform().position;

            g_SM.CreateSoul(SoulSystem.SoulType.Money, v, g_NPCM.DeathMoney);
            g_SM.CreateSoul(SoulSystem.SoulType.HP, v, g_NPCM.DeathHP);
            g_SM.CreateSoul(SoulSystem.SoulType.MP, v, g_NPCM.DeathMP);

            InitStatus(AIStatus.Destroy, AIFighting.Watch);
        }
    }


    /// <summary>
    /// After the 4 s set in InitStatus it stops the death particles and deactivates the object.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();

        if (g_fWaitTime > 0.0f)
        {
            g_fWaitTime -= g_fDeltaTime;
        }
        else
        {
            g_DeathEffect.Stop(true);

            // The GameObject is deactivated before the linked events run.
            g_This.SetActive(false);

            // Linked events open and release only if the player is alive; only active events open.
            if (!g_SM.GetPlayerManage().GetIsDead())
            {
                for (int i = 0; i < g_NPCM.DeathOpenEvent.Length; i++)
                {
                    if (g_NPCM.DeathOpenEvent[i].gameObject.activeSelf)
                        g_NPCM.DeathOpenEvent[i].OpenEvent();
                }
                for (int i = 0; i < g_NPCM.DeathReleaseEvent.Length; i++)
                {
                    g_NPCM.DeathReleaseEvent[i].ReleaseEvent();
                }
            }
        }
    }


    /// <summary>
    /// Central state switch. It records the new state and applies its per-state setup, including
    /// any timer that the state's handler then counts down. FightStatus is only used when Status is
    /// Fighting.
    /// </summary>
    private void InitStatus(AIStatus Status, AIFighting FightStatus = AIFighting.Watch)
    {
        g_Status = Status;

        switch (g_Status)
        {

            case AIStatus.Idle:
                InitIdle();
                break;

            case AIStatus.Patrol:
                InitPatrol();
                break;

            case AIStatus.Confirming:
                InitConfirming();
                break;

            case AIStatus.Track:
                // Tracking runs toward the last seen position at run speed.
                g_v3NavTarget = g_v3SeePlayerPos;
                g_bNavigation = true;
                g_bFeelPlayer = true;
                g_fNavMoveSpeed = g_fRunSpeed;
                g_bLookAtEnable = true;
                break;

            case AIStatus.Dodge:
                g_bNavigation = false;
                g_bFeelPlayer = true;

                g_Anim.CrossFade("DodgeBack", 0.05f, 0, 0.05f);
                // A quick back-step away from the player lasting until the 0.8 s timer below ends.
                g_Move.SetActionMove(-g_v3PlayerDirection, 0.083f, 0.35f, 6f, g_v3PlayerDirection);
                g_fWaitTime = 0.8f;
                g_bLookAtEnable = true;

                break;

            case AIStatus.Escape:
                g_bFeelPlayer = true;
                g_bNavigation = true;
                // The flee target is opposite the player's direction, at a random distance between
                // half and all of the random patrol radius.
                g_v3NavTarget = g_This.transform.position + -(g_v3PlayerDirection) * Random.Range(g_fRandomPatrolRadius / 2, g_fRandomPatrolRadius);
                g_fNavMoveSpeed = g_fRunSpeed;

                g_fWaitTime = 3.0f;
                g_bLookAtEnable = true;
                break;

            case AIStatus.Prediction:
                Vector3 v3RD = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
                v3RD.Normalize();

                g_fFindRange = 10f;
                // Guess target: last seen position, pushed 10 units along the direction from the
                // player's current position to that seen position, plus a random unit offset on
                // XZ. With the player seen at (0,0,0) and now at (0,0,5), the target is about
                // (0,0,−10).
                g_v3NavTarget = g_v3SeePlayerPos + (g_v3SeePlayerPos - g_Player.position).normalized * g_fFindRange + v3RD;
                g_bNavigation = true;
                g_bFeelPlayer = true;
                g_fNavMoveSpeed = g_fWalkSpeed;
                g_fWaitTime = 8.0f;
                g_bLookAtEnable = false;
                break;


            case AIStatus.LookFor:
                g_Anim.CrossFade("LookFor", 0.1f, 0);

                g_bNavigation = false;
                g_bFeelPlayer = false;
                g_fWaitTime = 7.0f;

                g_bLookAtEnable = false;
                break;


            case AIStatus.GoHome:
                g_bNavigation = true;
                g_bFeelPlayer = false;
                g_fWaitTime = 5.0f;
                // Home is g_v3OriginPoint, which GoHome may reset when routing fails.
                g_v3NavTarget = g_v3OriginPoint;

                g_bLookAtEnable = false;
                break;


            case AIStatus.Hear:
                InitHear();
                break;

            case AIStatus.HearCheck:
                InitHearCheck();
                break;

            case AIStatus.Fighting:
                g_Anim.CrossFade("IdleOrMove", 0.1f, 0);

                // Entering Fighting points navigation at the last seen player position before the
                // sub-state setup runs.
                g_v3NavTarget = g_v3SeePlayerPos;
                g_bFeelPlayer = true;

                FightStatusInit(FightStatus);

                g_bLookAtEnable = true;
                break;


            case AIStatus.Sky:
                g_bNavigation = false;
                g_Anim.CrossFade("Fall", 0.1f, 0);

                g_bLookAtEnable = false;
                break;


            case AIStatus.Damaged:
                g_bNavigation = false;
                g_fWaitTime = 1.0f;

                g_bLookAtEnable = false;
                break;


            case AIStatus.DamagedDown:
                g_bNavigation = false;
                g_fWaitTime = 2.5f;

                // Switches the controller to its lying shape; GetUp calls SetOriginal to restore
                // it.
                g_CCC.SetLie(0);

                g_bLookAtEnable = false;
                break;


            case AIStatus.DamagedFly:
                g_bNavigation = false;

                g_bLookAtEnable = false;
                break;


            case AIStatus.Death:
                g_bNavigation = false;
                // Death stops the idle body particles and sets g_bDeath; the death animation
                // itself is started by Hit or SetAiStatus.
                g_fWaitTime = 3.5f;

                g_BodyEffect.Stop(true);

                g_bLookAtEnable = false;
                g_bDeath = true;
                break;


            case AIStatus.Destroy:
                g_bNavigation = false;
                g_fWaitTime = 4.0f;
                break;


            case AIStatus.GetUp:          // 躺下起身
                // Restores the standing controller shape set aside by SetLie in DamagedDown.
                g_CCC.SetOriginal();

                g_bNavigation = false;

                // The flag set by Hit chooses which stand-up animation matches the way the ghost
                // fell.
                if (g_bDamagedDownDirection)
                {
                    g_Anim.CrossFade("DamagedStandUp_Front", 0.1f);
                }
                else
                {
                    g_Anim.CrossFade("DamagedStandUp_Back", 0.1f);
                }

                g_fWaitTime = 1.85f;

                g_bLookAtEnable = false;
                break;
        }
    }


    /// <summary>
    /// Sets up a Fighting sub-state: it records g_Fighting and sets that sub-state's navigation,
    /// timer, animation and spell effects. Fighting then dispatches on g_Fighting every call.
    /// </summary>
    private void FightStatusInit(AIFighting FightStatus)
    {
        g_Fighting = FightStatus;

        switch (g_Fighting)
        {
            case AIFighting.Watch:           // 靜止注意
                g_bNavigation = false;
                g_fWaitTime = 1.5f;

                // Any running spell stops whenever the ghost returns to watching.
                g_Effect.StopAllMagic();

                break;


            case AIFighting.Find:       // 尋敵
                g_bNavigation = true;

                Vector3 v3D = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
                v3D.Normalize();

                g_fFindRange = 10f;
                // Same guess target as Prediction, but searched at run speed with a 15 s limit.
                g_v3NavTarget = g_v3SeePlayerPos + (g_v3SeePlayerPos - g_Player.position).normalized * g_fFindRange + v3D;
                g_fNavMoveSpeed = g_fRunSpeed;

                g_fWaitTime = 15;
                break;


            case AIFighting.Song01:    // 魔法前置動作
                g_bLookAtEnable = false;
                g_bNavigation = false;
                // A 2.5 s chant with the magic animation; look-at is off during it and FSong01
                // turns the ghost manually.
                g_fWaitTime = 2.5f;

                g_Anim.CrossFade("Magic", 0.1f);
                g_Effect.PlaySong();
                break;


            case AIFighting.Magic01:   // 魔法執行
                g_bNavigation = false;
                g_fWaitTime = 4.0f;

                g_Anim.CrossFade("IdleOrMove", 0.1f);
                // Both casting sub-states play the chant-success effect and the spell; they differ
                // in whether the ghost moves while casting.
                g_Effect.PlaySongSuccess();
                g_Effect.PlayMagic01();

                break;

            case AIFighting.Magic01_02: // 魔法 移動中
                // Moves to a guessed position at walk speed while the spell plays, for the cases
                // where the player was not visible when the chant ended.
                g_bNavigation = true;

                Vector3 v3D02 = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
                v3D02.Normalize();

                g_fFindRange = 10f;
                g_v3NavTarget = g_v3SeePlayerPos + (g_v3SeePlayerPos - g_Player.position).normalized * g_fFindRange + v3D02;
                g_fNavMoveSpeed = g_fWalkSpeed;

                g_fWaitTime = 4.0f;

                g_Anim.CrossFade("IdleOrMove", 0.1f);
                g_Effect.PlaySongSuccess();
                g_Effect.PlayMagic01();
                break;
        }
    }


    /// <summary>
    /// Holds position for up to 1.5 s. It checks line of sight and picks a reaction by distance,
    /// then starts the chant when the timer ends.
    /// </summary>
    private void FWatch()
    {
        if (g_bIsSky)
        {
            InitStatus(AIStatus.Sky);
            return;
        }
        else if (g_fNoSeeTime <= 0.0f)
        {
            InitStatus(AIStatus.Prediction);
            return;
        }

        if (g_fWaitTime <= 0.0f)
        {
            FightStatusInit(AIFighting.Song01);
        }
        else
        {
            g_fWaitTime -= g_fDeltaTime;

            // Keeps a point 1.2 units behind the ghost, away from the player, as the route target.
            g_v3NavTarget = g_This.transform.position + -g_v3PlayerDirection * 1.2f;

            RaycastHit rh;
            // The ray starts at the last seen position, raised by the world's original center
            // offset, and aims back at the eye. Its length is the full gap, so any hit means
            // geometry lies between them.
            Vector3 v3Target = g_v3SeePlayerPos + g_WM.GetOriginalCenter();
            Vector3 v3Dir = g_Eye.position - v3Target;
            float fDistance = v3Dir.magnitude;
            v3Dir.Normalize();

            // A zero shifted left is still zero, so only the Default and Floor layers are tested
            // and characters or items never block the view.
            LayerMask MASK = 1 << LayerMask.NameToLayer("Default") |
                                1 << LayerMask.NameToLayer("Floor") |
                                 0 << LayerMask.NameToLayer("Character") |
                                  0 << LayerMask.NameToLayer("Item");

            // A blocked view sends the ghost into Find to search for the player.
            if (Physics.Raycast(v3Target, v3Dir, out rh, fDistance, MASK))
            {
                FightStatusInit(AIFighting.Find);
            }
            else
            {
                // Beyond 16 units it tracks. Under 2.5 units it dodges if it has a route, or else
                // chants. Between 2.5 and 5 it escapes, and between 5 and 16 it keeps watching.
                if (g_fSeePlayerDistance > g_fAttackRadius)
                {
                    InitStatus(AIStatus.Track, AIFighting.Watch);
                }
                else if (g_fSeePlayerDistance < 2.5f)
                {
                    if (g_bNavigationPath)
                    {
                        InitStatus(AIStatus.Dodge, AIFighting.Watch);
                    }
                    else
                    {
                        FightStatusInit(AIFighting.Song01);
                    }
                }
                else if (g_fSeePlayerDistance < 5.0f)
                {
                    InitStatus(AIStatus.Escape, AIFighting.Watch);
                }

                // Also runs after a state change above, so the ghost faces the player on the frame
                // it switches.
                g_Move.LookAt(g_v3SeePlayerDirection);
            }
        }
    }


    /// <summary>
    /// Runs toward a guessed spot until it regains line of sight and returns to Watch. A failed
    /// route is retried at shorter range, and timeouts or an exhausted range fall back to
    /// Prediction.
    /// </summary>
    private void FFind()
    {
        if (g_bIsSky)
        {
            InitStatus(AIStatus.Sky);
            return;
        }
        else if (g_fWaitTime <= 0.0f || g_fNoSeeTime <= 0.0f)
        {
            InitStatus(AIStatus.Prediction);
            return;
        }

        // Retries a failed route at 0.2 units less range each call; once the range is 0.2 or less,
        // the next branch gives up to Prediction.
        if (!g_bNavigationPath && g_fFindRange > 0.2f)
        {    // 如果導航失敗->重新導航
            ReNavigationPath(g_fFindRange -= 0.2f);
        }
        else if (!g_bNavigationPath)
        {
            InitStatus(AIStatus.Prediction);
        }
        else
        {
            RaycastHit rh;
            Vector3 v3Target = g_v3SeePlayerPos + g_WM.GetOriginalCenter();
            Vector3 v3Dir = g_Eye.position - v3Target;
            float fDistance = v3Dir.magnitude;
            v3Dir.Normalize();

            LayerMask MASK = 1 << LayerMask.NameToLayer("Default") |
                                1 << LayerMask.NameToLayer("Floor") |
                                 0 << LayerMask.NameToLayer("Character") |
                                  0 << LayerMask.NameToLayer("Item");

            // The same ray test as FWatch; a clear line returns to Watch.
            if (!Physics.Raycast(v3Target, v3Dir, out rh, fDistance, MASK))
            {
                FightStatusInit(AIFighting.Watch);
            }
            else
            {
                g_fWaitTime -= g_fDeltaTime;
            }
        }
    }

    // 魔法初始化
    private void FSong01()
    {
        // During the chant the ghost keeps turning toward the last seen position. At the end it
        // casts in place if the player is visible, or casts while moving if not.
        if (g_fWaitTime > 0.0f)
        {
            g_fWaitTime -= g_fDeltaTime;

            g_Move.LookAt(g_v3SeePlayerDirection);
        }
        else
        {
            g_bLookAtEnable = true;
            if (g_bSeePlayer)
                FightStatusInit(AIFighting.Magic01);
            else
                FightStatusInit(AIFighting.Magic01_02);
        }
    }

    // 魔法
    private void Magic01()
    {
        // For 4 s the spell target follows the last seen position 0.8 units up while the ghost
        // faces it, then it goes back to Watch.
        if (g_fWaitTime > 0.0f)
        {
            g_fWaitTime -= g_fDeltaTime;

            // The 0.8 offset aims the spell above the recorded ground position.
            g_Effect.UpdateTarget(g_v3SeePlayerPos + new Vector3(0, 0.8f, 0));

            g_Move.LookAt(g_v3SeePlayerDirection);
        }
        else
        {
            FightStatusInit(AIFighting.Watch);
            g_v3NavMoveSeeDirection = Vector3.zero;
        }
    }

    // 魔法移動釋放
    private void Magic01_02()
    {
        // Casts for 4 s while walking to the guessed target. The spell tracks the last seen
        // position throughout, and the ghost returns to Watch when the time is up.
        if (g_fWaitTime > 0.0f)
        {
            g_fWaitTime -= g_fDeltaTime;

            g_Effect.UpdateTarget(g_v3SeePlayerPos + new Vector3(0, 0.8f, 0));

            Debug.DrawLine(g_This.transform.position, g_v3NavTarget, Color.red);

            if (!g_bNavigationPath && g_fFindRange > 0.2f) // 如果導航失敗->重新導航
            {
                ReNavigationPath(g_fFindRange -= 0.2f);
            }
            else if (!g_bNavigationPath ||                 // 完全沒有路徑導航
                Vector3.Distance(g_v3NavTarget, g_This.transform.position) < 0.2f) // 到達導航點
            {
                // Arrival or giving up only stops movement; the cast continues until the timer
                // ends.
                g_bNavigation = false;
            }

            g_v3NavMoveSeeDirection = g_v3SeePlayerDirection;
        }
        else
        {
            FightStatusInit(AIFighting.Watch);
            g_v3NavMoveSeeDirection = Vector3.zero;
        }
    }


    /// <summary>
    /// Runs the shared base fighting update, then the handler for the current sub-state.
    /// </summary>
    public override void Fighting()
    {
        base.Fighting();

        switch (g_Fighting)
        {
            case AIFighting.Watch:
                FWatch();
                break;
            case AIFighting.Find:
                FFind();
                break;
            case AIFighting.Song01:
                FSong01();
                break;
            case AIFighting.Magic01:
                Magic01();
                break;
            case AIFighting.Magic01_02:
                Magic01_02();
                break;
        }
    }


    /// <summary>
    /// Builds a new guess target at the given range with a fresh random offset, snaps it to the
    /// ground below, and navigates there again.
    /// </summary>
    private void ReNavigationPath(float fDistance)
    {
        Vector3 v3Temp = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
        v3Temp.Normalize();

        // Uses the same formula as the Prediction and Find targets, but with the shortened
        // distance.
        g_v3NavTarget = g_v3SeePlayerPos + (g_v3SeePlayerPos - g_Player.position).normalized * fDistance + v3Temp;

        // 計算Y軸
        Ray r = new Ray(g_v3NavTarget + new Vector3(0, 2.5f, 0), -Vector3.up);
        RaycastHit rh;
        // The ray starts 2.5 units above the target and reaches 5 units down, so only ground
        // within 2.5 units above or below the target's height moves it. If nothing is hit, the
        // height is kept.
        if (Physics.Raycast(r, out rh, 5))
        {
            g_v3NavTarget.y = rh.point.y;
        }

        // Routing to the new target is left to NPCNavigation.
        NPCNavigation();
    }


    /// <summary>
    /// Applies damage and shows hit numbers every time. It then adds repulse and, once the
    /// NPCManage threshold is reached, chooses a hit reaction, launch, knockdown or death from the
    /// facing, attack type and direction.
    /// </summary>
    public override void Hit(AttackData Data)
    {
        base.Hit(Data);

        // Flashes the shader's default color white; Update fades it back.
        g_Mat.SetColor("_DefaultColor", Color.white);
        // Being hit reveals the player's real position to the ghost.
        g_v3SeePlayerPos = g_Player.position;
        switch (Data.GetHit().name)
        {
            case "Bip001 Head":
                // Head hits double the strength. A normal attack to the head that is not coming
                // from above is treated as coming from below, which plays the DamagedDown
                // reaction.
                g_fHitStr *= 2;
                g_ShakeHead.SetShake(g_v3HitSourceDir, 0.3f, 6, 0.8f, 0, false);

                if (g_AttackDirection != AttackData.AttackDirection.Up && Data.GetAttackType() == AttackData.AttackType.Normal)
                    g_AttackDirection = AttackData.AttackDirection.Down;
                break;

            default:
            g_ShakeBody.SetShake(g_v3HitSourceDir, 0.1f, 6, 0.8f, 0, false);
            break;
        }

        // Damage is rounded up to a whole number before use. A head hit of 3.6 becomes 7.2 and
        // then 8.
        g_fHitStr = Mathf.Ceil(g_fHitStr);

        g_CharData.HPLoss(g_fHitStr);
        g_SM.SetHitNumber((int)g_fHitStr, Data.GetHitPos(), Data.GetAttackElement());

        // A secondary element adds its own HP loss and hit number.
        if (Data.GetIsSecond())
        {
            g_CharData.HPLoss(Data.GetSecondStrength());
            g_SM.SetHitNumber((int)Data.GetSecondStrength(), Data.GetHitPos(), Data.GetSecondElement());
        }

        // A dying or destroyed ghost still takes damage but only reacts to attacks flagged
        // g_bCertainlyRepulse.
        if (((g_Status == AIStatus.Death || g_Status == AIStatus.Destroy) && !Data.g_bCertainlyRepulse))
        {
            return;
        }

        bool isDead = false;

        // A killing blow adds a full threshold of repulse so the knockback branch below is always
        // reached.
        if (g_CharData.GetHP() <= 0)
        {
            g_fRepulse += g_NPCM.Repulse;
            isDead = true;
        }

        // While launched or lying down, hits only switch the ghost to Death when they kill.
        if (g_Status == AIStatus.DamagedFly || g_Status == AIStatus.DamagedDown)
        {
            if (isDead)
                InitStatus(AIStatus.Death, AIFighting.Watch);

            return;
        }

        // Standing up can only be interrupted by a killing hit.
        if (g_Status == AIStatus.GetUp && !isDead)
            return;

        // Repulse builds up across hits. With a threshold of 10 and body hits of 4, the totals go
        // 4, 8, then 12, which triggers a reaction and leaves 2.
        if (Data.g_bCertainlyRepulse)
            g_fRepulse += g_NPCM.Repulse;
        else if (Data.GetHit().name == "Bip001 Head")
            g_fRepulse += Data.g_fRepulse * 2f;
        else
            g_fRepulse += Data.g_fRepulse;

        // Subtracting the threshold rather than resetting keeps any excess for the next hit.
        if (g_fRepulse >= g_NPCM.Repulse)
        {
            g_fRepulse -= g_NPCM.Repulse;

            g_Effect.StopAllMagic();

            // A dot product above −0.2 counts as a front hit, which takes in most side hits too.
            float f = Vector3.Dot(g_This.transform.forward, g_v3HitSourceDir);

            // 正面打擊
            if (f > -0.2f)
            {
                if (Data.GetAttackType() == AttackData.AttackType.Normal)
                {
                    g_Move.SetActionMove(-g_v3HitSourceDir, 0, 0.15f, Data.g_fRepulseMoveSpeed, g_v3HitSourceDir);

                    if (isDead)
                    {
                        g_Anim.CrossFade("Dead", 0, 0, 0.1f);
                        if (g_Status != AIStatus.Death && g_Status != AIStatus.Destroy)
                            InitStatus(AIStatus.Death, AIFighting.Watch);
                    }
                    else
                    {
                        switch (g_AttackDirection)
                        {
                            // Left and Right attack directions play the opposite-sided animation
                            // names.
                            case AttackData.AttackDirection.Front:
                            case AttackData.AttackDirection.Up:
                                g_Anim.CrossFade("DamagedFront", 0, 0, 0.15f);
                                break;
                            case AttackData.AttackDirection.Down:
                                g_Anim.CrossFade("DamagedDown", 0, 0, 0.07f);
                                break;
                            case AttackData.AttackDirection.Left:
                                g_Anim.CrossFade("DamagedRight", 0, 0, 0.08f);
                                break;
                            case AttackData.AttackDirection.Right:
                                g_Anim.CrossFade("DamagedLeft", 0, 0, 0.066666f);
                                break;
                        }
                        InitStatus(AIStatus.Damaged);
                    }
                }
                else
                {
                    // A non-normal front hit launches the ghost. Down attacks send it flying up
                    // into DamagedFly, and other directions knock it onto its back into
                    // DamagedDown; both stand up with the front animation.
                    g_bDamagedDownDirection = true;

                    switch (g_AttackDirection)
                    {
                        case AttackData.AttackDirection.Down:
                            g_Move.SetActionMove(-g_v3HitSourceDir, 0, 1.5f, Data.g_fRepulseMoveSpeed, g_v3HitSourceDir);
                            g_Anim.CrossFade("DamagedFly_Down", 0, 0, 0.05f);
                            // The upward launch is 2.2 times the attack's repulse move speed.
                            g_Move.Jump(Data.g_fRepulseMoveSpeed * 2.2f);
                            InitStatus(AIStatus.DamagedFly);
                            break;
                        default:
                            g_Move.SetActionMove(-g_v3HitSourceDir, 0, 0.6f, Data.g_fRepulseMoveSpeed, g_v3HitSourceDir);
                            g_Anim.CrossFade("DamagedFly_Front", 0, 0, 0.066666f);
                            InitStatus(AIStatus.DamagedDown);
                            break;
                    }
                }
            }
            else if (Data.GetAttackType() == AttackData.AttackType.Normal)
            {
                g_Move.SetActionMove(-g_v3HitSourceDir, 0, 0.15f, Data.g_fRepulseMoveSpeed, -g_v3HitSourceDir);
                if (isDead)
                {
                    g_Anim.CrossFade("Dead", 0, 0, 0.1f);
                    if (g_Status != AIStatus.Death && g_Status != AIStatus.Destroy)
                        InitStatus(AIStatus.Death, AIFighting.Watch);
                }
                else
                {
                    g_Anim.CrossFade("DamagedBack", 0, 0, 0.1f);
                    InitStatus(AIStatus.Damaged);
                }
            }
            else
            {
                switch (g_AttackDirection)
                {
                    case AttackData.AttackDirection.Down:
                        g_Move.SetActionMove(-g_v3HitSourceDir, 0, 1.5f, Data.g_fRepulseMoveSpeed, -g_v3HitSourceDir);
                        g_bDamagedDownDirection = true;
                        g_Anim.CrossFade("DamagedFly_Down", 0, 0, 0.05f);
                        g_Move.Jump(Data.g_fRepulseMoveSpeed * 2.2f);
                        InitStatus(AIStatus.DamagedFly);
                        break;
                    default:
                        g_Move.SetActionMove(-g_v3HitSourceDir, 0, 0.6f, Data.g_fRepulseMoveSpeed, -g_v3HitSourceDir);
                        // A knockdown from behind uses the back stand-up animation.
                        g_bDamagedDownDirection = false;
                        g_Anim.CrossFade("DamagedFly_Back", 0, 0, 0.1f);
                        InitStatus(AIStatus.DamagedDown);
                        break;
                }
            }
        }
        else if (g_Status != AIStatus.Fighting)
        {
            InitStatus(AIStatus.Fighting);
        }
    }

    /// <summary>
    /// Reacts to a sound only when hearing is enabled. Calm states switch to Hear, and in Fighting
    /// an unseen footstep updates the last seen position.
    /// </summary>
    public override void ReceiveSound(Vector3 v3Source, float fSize, SceneManager.SoundWaveType SoundType)
    {
        if (!g_bHearEnable)
            return;

        base.ReceiveSound(v3Source, fSize, SoundType);

        switch (g_Status)
        {
            case AIStatus.Hear:
            case AIStatus.HearCheck:
            case AIStatus.GoHome:
            case AIStatus.Idle:
            case AIStatus.Patrol:
                // Re-entering Hear from Hear or HearCheck restarts the listening with the new
                // sound.
                InitStatus(AIStatus.Hear);
                break;
            case AIStatus.Fighting:
                if (SoundType == SceneManager.SoundWaveType.Footstep && !g_bSeePlayer)
                {
                    // Uses the hear point as left by the base call, so the ghost fights toward the
                    // footstep.
                    g_v3SeePlayerPos = g_v3HearPoint;
                    g_v3SeePlayerDirection = (g_v3HearPoint - g_This.transform.position).normalized;
                }
                break;
        }
    }


    /// <summary>
    /// Returns the ghost to a fresh Idle at its origin point. HP, colliders, renderers, lock point,
    /// navigation, sound state and effects are all reset.
    /// </summary>
    public override void Resurrection()
    {
        base.Resurrection();
        
        g_CharData.ResetData();
        g_MeshRender01.enabled = true;
        g_MeshRender02.enabled = true;
        g_CCC.SetEnable(true);
        g_CCC.SetOriginal();
        g_CC02.enabled = true;
        g_fRepulse = 0;
        g_NPCM.SetLockPoint(true);
        // The body is set to black, and Death later fades it toward white.
        g_Mat.SetColor("_Color", g_BodyColor = Color.black);
        g_bNavigation = false;
        g_bLookAtEnable = false;
        g_bFeelPlayer = false;
        g_BodyEffect.Play(true);
        g_DeathEffect.Stop(false);
        g_Effect.PlayBirthEffect();
        g_Anim.Play("IdleOrMove");
        // The previous position is reset along with the position so the next Update does not read
        // the teleport as movement.
        g_This.transform.position = g_v3OriginPoint;
        g_v3PrePosition = g_v3OriginPoint;
        g_fNavMoveSpeed = g_fWalkSpeed;
        g_v3NavTarget = g_v3OriginPoint;
        g_v3NavMoveSeeDirection = Vector3.zero;
        g_fSoundSize = 0;
        g_bHearCheck = false;

        InitStatus(AIStatus.Idle, AIFighting.Watch);
    }


    public override void Create()
    {
        // A dead ghost is not rebuilt here; only Resurrection clears the death flag.
        if (g_bDeath)
            return;

        base.Create();

        // Re-enables the parts that Remove and Death turn off.
        g_MeshRender01.enabled = true;
        g_MeshRender02.enabled = true;
        g_CCC.SetEnable(true);
        g_CC02.enabled = true;
        g_NPCM.SetLockPoint(true);
    }


    /// <summary>
    /// Hides the ghost without the Death sequence: no souls, no events, no countdown.
    /// </summary>
    public override void Remove()
    {
        base.Remove();

        g_MeshRender01.enabled = false;
        g_MeshRender02.enabled = false;
        g_CCC.SetEnable(false);
        g_CC02.enabled = false;
        g_NPCM.SetLockPoint(false);

        g_DeathEffect.Stop(true);

        g_This.SetActive(false);
    }


    /// <summary>
    /// Passes the time scale to the base, to both particle systems and to the spell effects.
    /// </summary>
    public override void SetTimeScale(float fTimeScale)
    {
        base.SetTimeScale(fTimeScale);

        float fValue = fTimeScale;

        // The particle systems get at least 0.001, while g_Effect receives the unclamped value.
        if (fValue <= 0)
            fValue = 0.001f;

        var main = g_BodyEffect.main;
        main.simulationSpeed = fValue;

        main = g_DeathEffect.main;
        main.simulationSpeed = fValue;

        g_Effect.SetTimeScale(fTimeScale);
    }


    /// <summary>
    /// Forces a state from outside.
    /// </summary>
    public override void SetAiStatus(AIStatus Status)
    {
        // InitStatus does not stop spells or start an animation for Death, so both are done here
        // first.
        if (Status == AIStatus.Death)
        {
            g_Effect.StopAllMagic();
            g_Anim.CrossFade("Dead", 0, 0, 0.1f);
        }

        InitStatus(Status);
    }
}
