/*
 * Runs one NPC's perception, navigation and state-machine loop on top of a MoveController, an
 * Animator and an optional look-at IK. Start must run first: it caches the scene, player and
 * component references and builds the mover and the path object. After that, each Update call
 * navigates toward g_v3NavTarget, advances the mover, refreshes sight and the lost-target
 * countdown, and blends the head look-at weight. It then dispatches to the virtual handler for
 * g_Status, and those handlers are empty in this class. The Init methods set the shared fields
 * that the navigation step reads: navigation on or off, speed, target, wait time and look-at. Hit
 * and ReceiveSound record damage and the loudest sound so far.
 */
using UnityEngine;
using RootMotion.FinalIK;


/// <summary>
/// The class has no base class, so Start, Update and LateUpdate are ordinary virtual methods that
/// the owner must call itself each frame.
/// </summary>
public class AI_NPC  {


    /// <summary>
    /// StatusSwich has a case for every value except Non, so Non makes the state step do nothing. A
    /// fresh instance starts in Idle because that is the default value.
    /// </summary>
    public enum AIStatus { Idle, Sky, Patrol, Confirming, Track, Escape, Dodge, LookFor, Hear, HearCheck, TurnPlayer, Prediction, GoHome, Damaged, DamagedDown, DamagedFly, GetUp, Fighting, Death, Destroy, Special, Non };

    //參考物件資料
    protected SceneManager g_SM;
    protected NPCManage g_NPCM;
    protected GameObject g_This;
    protected Vector3 g_v3OriginPoint;
    protected WizardGirlManage g_WM;
    protected Transform g_Player;
    //視野
    protected float g_fVisionDistance = 12f;
    /// <summary>
    /// Vector3.Angle measures from the eye's forward axis, so this is a half-angle: the player is
    /// visible within a 140-degree cone.
    /// </summary>
    protected float g_fVisionAngle = 70f;
    protected bool g_bSeePlayer = false;
    protected float g_fConfirming = 0f;
    protected float g_fConfirmAdd = 0.2f;
    protected float g_fConfirmLess = 0.5f;
    /// <summary>
    /// Set only when FindPlayer actually sees the player; InitTrack uses this last-seen spot as its
    /// navigation target.
    /// </summary>
    protected Vector3 g_v3SeePlayerPos = Vector3.zero;//也能聽見
    protected float g_fDragRotation = 0.4f;
    protected float g_fGravity = 15f;
    //感知
    protected bool g_bFeelPlayer = false;
    //玩家座標
    protected float g_fPlayerDistance = 0f;
    /// <summary>
    /// Normalized direction from the NPC root to the player root. It is zero when the player is
    /// missing or dead, and it is refreshed only while an eye exists.
    /// </summary>
    protected Vector3 g_v3PlayerDirection = Vector3.zero;//也能聽見
    protected Vector3 g_v3HearPoint = Vector3.zero;
    /// <summary>
    /// Holds the loudest sound accepted so far. ReceiveSound rejects anything quieter, and only Hit
    /// resets it to zero.
    /// </summary>
    protected float g_fSoundSize = 0;

    /// <summary>
    /// Set by ReceiveSound for sounds louder than 5, and cleared only by Hit.
    /// </summary>
    protected bool g_bHearCheck = false;
    //巡邏路徑
    protected EnemyPatrolPath g_PatrolPath;
    /// <summary>
    /// Points at the next patrol point to take. InitPatrol wraps it to 0 once it runs past the end.
    /// </summary>
    protected int g_iPatrolPathIndex = 0;
    /// <summary>
    /// Start sets this to 10, so random patrol targets land between 1 and 10 units from the spawn
    /// point.
    /// </summary>
    protected float g_fRandomPatrolRadius;
    //移動速度
    protected float g_fWalkSpeed = 1.5f;
    protected float g_fRunSpeed = 4f;
    protected float g_fDashSpeed = 6f;
    //移動系統
    protected MoveController g_Move;
    //受傷
    protected float g_fHitStr;
    protected AttackData.AttackDirection g_AttackDirection;
    protected Vector3 g_v3HitSourceDir;
    protected float g_fRepulse;
    //人工智慧簡易導航系統
    protected bool g_bNavigationSystem = true;
    protected bool g_bNavigation = false;
    /// <summary>
    /// Result of the last NavMesh.CalculatePath call. While it is false, no movement or facing
    /// happens.
    /// </summary>
    protected bool g_bNavigationPath = false;
    protected float g_fNavMoveSpeed = 0f;
    private UnityEngine.AI.NavMeshPath g_NavPath;
    protected Vector3 g_v3NavTarget = Vector3.zero;
    /// <summary>
    /// When zero, the NPC faces the way it walks; otherwise it walks along the path while facing
    /// this direction.
    /// </summary>
    protected Vector3 g_v3NavMoveSeeDirection = Vector3.zero;
    /// <summary>
    /// Starts at -1, which fails the bounds check, so nothing moves before the first path
    /// calculation. It also stops movement after the last corner until the next recalculation.
    /// </summary>
    private int g_iPathIndex = -1;
    private float g_fNavUpdate = 0f;
    /// <summary>
    /// The timed navigation overload recalculates the path once the accumulated time exceeds this
    /// many seconds.
    /// </summary>
    private float g_fNavUpdateTime = 1f;
    //眼睛
    protected Transform g_Eye;
    //注視IK
    private RootMotion.FinalIK.LookAtIK g_LookAt;
    protected bool g_bLookAtEnable = false;
    /// <summary>
    /// Eased toward 1 only while the player is seen and look-at is enabled; otherwise it eases
    /// toward 0.
    /// </summary>
    private float g_fLookAtWeight = 0f;
    //失去目標時間計算
    protected float g_fNoSeeTime = 0f;
    /// <summary>
    /// The countdown resets to this value whenever the player is seen. There is no clamp, so it
    /// keeps going negative while the player stays out of sight.
    /// </summary>
    protected float g_fNoSeeTimeMax = 30f;
    //動畫組件
    protected Animator g_Anim;//組件
    //角色說明
    protected CharacterBaseData g_CharData;
    //狀態機
    protected AIStatus g_Status;
    //等待
    protected float g_fWaitTime;
    //是否能聽到聲音
    protected bool g_bHearEnable = true;
    //是否是穿越的
    protected bool g_bIsSky = false;
    //是否可以移動
    protected bool g_bMoveEnable = true;
    //時間
    protected float g_fTimeScale;
    /// <summary>
    /// Kept so the parameterless NPCNavigation overload can use the last frame's step length.
    /// </summary>
    protected float g_fDeltaTime;
    //是否死亡
    protected bool g_bDeath = false;
    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Start(GameObject This, SceneManager SM,NPCManage NPCM)
    {
        // Missing references are only logged, not thrown, so Start carries on with whatever it
        // found.
        g_SM = SM;
        if(g_SM == null)
            Debug.LogError("SceneManager錯誤");

        if((g_This = This) == null)
            Debug.LogError("NPC初始化錯誤");

        if((g_NPCM = NPCM) == null)
            Debug.LogError("NPC管理錯誤");

        if((g_Player = g_SM.GetPlayerTransfrom()) == null)
            Debug.LogError("找不到玩家");
        g_WM = g_SM.GetPlayerManage();
        if(g_WM == null)
            Debug.LogError("找不到玩家管理");
        //判斷組件眼睛
        if((g_Eye = Common.FindChild(g_This.transform, "Eye")) == null)
            UnityEngine.Debug.Log(g_NPCM.name + "找不到眼睛部位");

        //原始出生點
        g_v3OriginPoint = g_This.transform.position;
        //建立移動控制
        g_Move = new MoveController();
        // The mover gets this transform, gravity 15 and drag rotation 0.4 before any movement
        // call.
        g_Move.SetThis(g_This.transform);
        g_Move.SetGravity(g_fGravity);
        g_Move.SetDragRotation(g_fDragRotation);
        //路徑
        g_NavPath = new UnityEngine.AI.NavMeshPath();
        // Walking speed is the navigation default until a state's Init method changes it.
        g_fNavMoveSpeed = g_fWalkSpeed;
        //巡邏路徑
        g_PatrolPath = null;
        g_iPatrolPathIndex = 0;
        g_fRandomPatrolRadius = 10;

        //找到動畫器
        g_Anim = g_This.GetComponent<Animator>();
        if(g_Anim == null)
        {
            Debug.LogError(g_This.name + "找不到動畫系統");
        }
        //設定角色能力
        g_CharData = This.GetComponent<CharacterBaseData>();
        if(g_CharData == null)
        {
            Debug.LogError(g_This.name + "角色資料讀取錯誤");
        }

        g_CharData.InitData(g_SM);

        // The IK rig is optional. When it is present, it aims at the player's
        // "AimLookHereRotation" child and starts at weight 0, so the head only turns once Update
        // blends the weight up.
        Transform IK = g_This.transform.FindChild("IK");
        if(IK == null)
            Debug.Log(g_This.name + "找不到LookAtIK");
        else
        {
            g_LookAt = IK.GetComponent<RootMotion.FinalIK.LookAtIK>();
            g_LookAt.solver.target = g_Player.FindChild("AimLookHereRotation");
            g_LookAt.solver.SetLookAtWeight(g_fLookAtWeight);
        }

        g_fRepulse = 0;
        g_bDeath = false;
    }
    public virtual void Update(float fDeltaTime)
    {
        g_fTimeScale = g_SM.GetWorldTimeScale();
        g_fDeltaTime = fDeltaTime;
        // A zero or negative step skips the whole frame, including the state handler.
        if(g_fDeltaTime <= 0)
            return;

        //導航系統
        NPCNavigation(g_fDeltaTime);
        //推動系統
        g_Move.Update(g_fDeltaTime);
        //檢查
        g_bIsSky = g_Move.GetIsSky();
        //搜索玩家
        if(g_Eye != null)
        {
            // The assignment keeps g_bSeePlayer current for this frame; with no eye it keeps its
            // previous value.
            if(g_bSeePlayer = FindPlayer(g_Eye))
            {
                g_fNoSeeTime = g_fNoSeeTimeMax;
            }
            else
            {
                g_fNoSeeTime -= fDeltaTime;
            }
        }
        //注視系統
        if(g_LookAt != null)
        {
            bool LookAt = false;
            if(g_bSeePlayer && g_bLookAtEnable)
            {
                LookAt = true;
            }
            // Lerp with t equal to the frame time eases the weight toward its target. At 60 fps
            // each frame closes about 1.7% of the remaining gap, which covers roughly 64% of it
            // after one second.
            if(LookAt)
                g_fLookAtWeight = Mathf.Lerp(g_fLookAtWeight, 1f, g_fDeltaTime);
            else
                g_fLookAtWeight = Mathf.Lerp(g_fLookAtWeight, 0f, g_fDeltaTime);
            g_LookAt.solver.SetLookAtWeight(g_fLookAtWeight);
        }
        //狀態機
        StatusSwich();


    }
    public virtual void LateUpdate()
    {

    }
    public virtual void Special()
    {

    }
    public void InitIdle()
    {
        g_fNavMoveSpeed = g_fWalkSpeed;
        // Idle lasts a random 3 to 6 seconds.
        g_fWaitTime = Random.Range(3f, 6f);
        g_bFeelPlayer = false;
        g_bNavigation = false;
        g_bLookAtEnable = false;
    }
    public virtual void Idle()
    {

    }
    public virtual void Sky()
    {

    }
    public void InitPatrol()
    {
        g_bNavigation = true;
        g_bFeelPlayer = false;
        g_bLookAtEnable = false;
        g_fNavMoveSpeed = g_fWalkSpeed;
        if(g_PatrolPath != null)
        {
            // The index is wrapped before use and incremented after, so it always names the point
            // after the one just chosen. MoveTime must have at least as many entries as PathPoint.
            if(g_iPatrolPathIndex >= g_PatrolPath.PathPoint.Length)
                g_iPatrolPathIndex = 0;
            g_fWaitTime = g_PatrolPath.MoveTime[g_iPatrolPathIndex];
            g_v3NavTarget = g_PatrolPath.PathPoint[g_iPatrolPathIndex].position;
            ++g_iPatrolPathIndex;
        }
        else
        {
            // A random horizontal direction. If both random values are near zero, Unity's
            // Normalize returns zero and the target becomes the spawn point itself.
            Vector3 v3Target = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
            v3Target.Normalize();
            // The distance lies between 0.1 and 1.0 times the radius. For example, with a radius
            // of 10 and a roll of 7, the target is 7 units from the spawn point.
            g_v3NavTarget = g_v3OriginPoint + (v3Target * Random.Range(g_fRandomPatrolRadius * 0.1f, g_fRandomPatrolRadius));
            g_fWaitTime = Random.Range(6.0f, 10.0f);
        }
    }
    public virtual void Patrol()
    {

    }
    public void InitConfirming()
    {
        g_bNavigation = false;
        g_bFeelPlayer = false;
        g_fConfirming = 0;
        g_fWaitTime = 5f;
        g_bLookAtEnable = true;
    }
    public virtual void Confirming()
    {

    }
    public void InitTrack()
    {
        g_bFeelPlayer = true;
        g_bNavigation = true;
        g_bLookAtEnable = true;
        g_fNavMoveSpeed = g_fRunSpeed;
        // The target is the last seen position, not the live player, so the path heads there until
        // something updates the target.
        g_v3NavTarget = g_v3SeePlayerPos;
        g_fWaitTime = 30;
    }
    public virtual void Track()
    {

    }
    public virtual void Escape()
    {

    }
    public virtual void Dodge()
    {

    }
    public void InitLookFor()
    {
        g_bNavigation = false;
        g_bFeelPlayer = true;
        g_fWaitTime = 5f;
        g_bLookAtEnable = false;
    }
    public virtual void LookFor()
    {

    }
    public void InitTurnPlayer()
    {
        g_bNavigation = false;
        g_bFeelPlayer = true;
        g_fWaitTime = 3;
        g_bLookAtEnable = true;
    }
    public virtual void TurnPlayer()
    {

    }
    public virtual void Prediction()
    {

    }
    public virtual void GoHome()
    {

    }
    public void InitHear()
    {
        // The wait equals the sound size, capped at 3 seconds: a size of 2 waits 2 seconds, and a
        // size of 7 waits 3.
        if(g_fSoundSize < 3f)
        {
            g_fWaitTime = g_fSoundSize;
        }
        else
        {
            g_fWaitTime = 3f;
        }
        g_bNavigation = false;
        g_bFeelPlayer = false;
        g_bLookAtEnable = false;
    }
    public virtual void Hear()
    {

    }
    public void InitHearCheck()
    {
        g_fWaitTime = g_fSoundSize;
        g_bNavigation = true;
        g_bFeelPlayer = false;
        g_fNavMoveSpeed = g_fRunSpeed;
        // The target is scattered up to 2 units on x and z around the heard point. Unlike
        // InitHear, the wait time here is the full, uncapped sound size.
        g_v3NavTarget = g_v3HearPoint + new Vector3(Random.Range(-2f, 2f), 0, Random.Range(-2f, 2f));
        g_bLookAtEnable = false;
    }
    public virtual void HearCheck()
    {

    }
    public void InitFighting()
    {
        g_bNavigation = false;
        g_bFeelPlayer = true;
        g_bLookAtEnable = true;
    }
    public virtual void Fighting()
    {

    }
    public virtual void Damaged()
    {

    }
    public virtual void DamagedDown()
    {

    }
    public virtual void DamagedFly()
    {

    }
    public virtual void GetUp()
    {

    }

    public virtual void Death()
    {

    }
    public virtual void Destroy()
    {

    }


    /// <summary>
    /// 狀態機
    /// </summary>
    private void StatusSwich()
    {
        // Non has no case and falls through silently.
        switch(g_Status)
        {
            //待機
            case AIStatus.Special:
                Special();
                break;
            case AIStatus.Idle:
                Idle();
                break;
            //穿越
            case AIStatus.Sky:
                Sky();
                break;
            //巡邏
            case AIStatus.Patrol:
                Patrol();
                break;
            //確認視野內目標
            case AIStatus.Confirming:
                Confirming();
                break;
            //追蹤視野內目標
            case AIStatus.Track:
                Track();
                break;
            //閃避
            case AIStatus.Dodge:
                Dodge();
                break;
            //逃離
            case AIStatus.Escape:
                Escape();
                break;
            //尋找丟失的目標
            case AIStatus.LookFor:
                LookFor();
                break;
            //轉向玩家
            case AIStatus.TurnPlayer:
                TurnPlayer();
                break;
            //預測
            case AIStatus.Prediction:
                Prediction();
                break;
            //回家
            case AIStatus.GoHome:
                GoHome();
                break;
            //聽見
            case AIStatus.Hear:
                Hear();
                break;
            //確認聽見
            case AIStatus.HearCheck:
                HearCheck();
                break;
            //戰鬥中
            case AIStatus.Fighting:
                Fighting();
                break;
            //受傷
            case AIStatus.Damaged:
                Damaged();
                break;
            case AIStatus.DamagedDown:
                DamagedDown();
                break;
            case AIStatus.DamagedFly:
                DamagedFly();
                break;
            case AIStatus.GetUp:
                GetUp();
                break;
            //死亡
            case AIStatus.Death:
                Death();
                break;
            case AIStatus.Destroy:
                Destroy();
                break;
        }
    }
    public virtual void Resurrection()
    {
        g_bDeath = false;
    }
    public virtual void Create()
    {

    }
    public virtual void Remove()
    {

    }
    protected bool FindPlayer(Transform FaceFront)
    {

        // A missing player short-circuits before g_WM is used. Distance and direction are zeroed
        // so callers never read stale values.
        if(g_Player == null || g_WM.GetIsDead())//如果玩家不存在或玩家已死亡，不會追蹤。
        {
            g_fPlayerDistance = 0;
            g_v3PlayerDirection = Vector3.zero;
            return false;
        }
        // The direction runs from root to root, while the angle test applies it against the eye's
        // forward axis.
        g_v3PlayerDirection = g_Player.position - g_This.transform.position;
        g_fPlayerDistance = g_v3PlayerDirection.magnitude;
        g_v3PlayerDirection.Normalize();

        //視角判斷
        if(Vector3.Angle(FaceFront.forward, g_v3PlayerDirection) > g_fVisionAngle)
        {
            return false;
        }


        //碰撞到的物件
        RaycastHit[] HitObject;
        // Rays test only the Default, Floor and Character layers; all other layers neither block
        // nor reveal.
        LayerMask Mask = 1 << LayerMask.NameToLayer("Default"); ;
        Mask |= 1 << LayerMask.NameToLayer("Floor");

        Mask |= 1 << LayerMask.NameToLayer("Character");

        //法術目標為玩家上面
        //判斷視線
        Vector3 v3EyeLook = g_WM.GetCenter() - FaceFront.position;
        // Draws only in the editor's scene view, as a visual aid for the sight line.
        Debug.DrawLine(FaceFront.position, g_WM.GetCenter(), Color.red);
        float fEyeLookDistance = v3EyeLook.magnitude;
        // Range is measured from the eye to the player's centre point, so the player must be
        // within 12 units of it.
        if(fEyeLookDistance <= g_fVisionDistance)
        {
            v3EyeLook.Normalize();
            //進行射線偵測
            HitObject = Physics.RaycastAll(FaceFront.position, v3EyeLook, fEyeLookDistance, (int)Mask);

            //對有碰撞到的物件進行逐一判斷
            for(int i = 0; i < HitObject.Length; i++)
            {
                //如果碰到是角色層 就會判斷是否為玩家
                if(HitObject[i].transform.gameObject.layer == LayerMask.NameToLayer("Character"))
                {
                    // Within the hit array, a Player-tagged Character returns true, another
                    // Character is skipped, and any non-Character hit returns false. An empty
                    // array falls through to false.
                    if(HitObject[i].transform.tag == "Player")
                    {                    //看到玩家
                        // Records the player's root position rather than the centre used for the
                        // ray.
                        g_v3SeePlayerPos = g_Player.position;
                        return true;
                    }
                }
                else//其他障礙物
                {
                    return false;
                }
            }
        }
        // Also reached when the player is beyond vision distance.
        return false;
    }
    /// <summary>
    /// NPC路徑追蹤系統
    /// </summary>
    protected void NPCNavigation(float fDeltaTime)
    {
        //計算
        g_fNavUpdate += fDeltaTime;
        // The timer has already advanced even while navigation is off. So if navigation was off
        // for over a second, the path is recalculated on the first frame it is switched on.
        if(!g_bNavigationSystem || !g_bNavigation)
            return;

        if(g_fNavUpdate > g_fNavUpdateTime)
        {
            g_fNavUpdate = 0;
            // An area mask of -1 allows every NavMesh area. Resetting the index restarts
            // corner-following from the new path's first corner.
            g_bNavigationPath = UnityEngine.AI.NavMesh.CalculatePath(g_This.transform.position, g_v3NavTarget, -1, g_NavPath);//建立新的路徑
            g_iPathIndex = 0;
        }

        //路徑不存在時，不進行移動
        if(!g_bNavigationPath)
            return;
        //移動
        if(!g_bMoveEnable)
        {
            //不能移動時，面向
            g_Move.LookAt((g_v3NavTarget - g_This.transform.position).normalized);
        }
        else if(g_NavPath.corners.Length > 1 && g_iPathIndex >= 0 && g_iPathIndex < g_NavPath.corners.Length)//可以移動時
        {
            // Corners and position are compared with height removed, so a corner at a different
            // height but the same x and z counts as reached.
            if(SetYZero(g_NavPath.corners[g_iPathIndex]) != SetYZero(g_This.transform.position))
            {
                Vector3 v3Direction = SetYZero(g_NavPath.corners[g_iPathIndex]) - SetYZero(g_This.transform.position);
                float fDistance = v3Direction.magnitude;
                v3Direction.Normalize();
                // A corner counts as reached when it is within one frame's step. For example, at
                // run speed 4 and a step of 0.02 s, anything within 0.08 units makes the index
                // advance, and the NPC does not move that frame.
                if(fDistance > (g_fNavMoveSpeed * fDeltaTime))//還沒到目標點
                {
                    if(g_v3NavMoveSeeDirection == Vector3.zero)
                        g_Move.Move(v3Direction, g_fNavMoveSpeed, v3Direction);
                    else
                        g_Move.Move(v3Direction, g_fNavMoveSpeed, g_v3NavMoveSeeDirection);
                }
                else//到達目標點，路徑+1
                    ++g_iPathIndex;
            }
            else//這個路徑點已是自己目前位置，換下一個路徑點
                ++g_iPathIndex;
        }
    }
    /// <summary>
    /// This overload recalculates the path at once and resets the one-second timer. It uses the
    /// delta time stored by the last Update, and when movement is disabled it only faces the target.
    /// </summary>
    protected void NPCNavigation()
    {
        // Because the index restarts at 0 on every call, one call moves only toward corner 0, and
        // only when that corner is more than one step away; otherwise it just advances the index.
        if(!g_bNavigationSystem || !g_bNavigation)
            return;

        g_fNavUpdate = 0;
        g_bNavigationPath = UnityEngine.AI.NavMesh.CalculatePath(g_This.transform.position, g_v3NavTarget, -1, g_NavPath);//建立新的路徑
        g_iPathIndex = 0;
        //路徑不存在時，不進行移動
        if(!g_bNavigationPath)
            return;
        //移動
        if(!g_bMoveEnable)
        {
            //不能移動時，面向
            g_Move.LookAt((g_v3NavTarget - g_This.transform.position).normalized);
        }
        else if(g_NavPath.corners.Length > 1 && g_iPathIndex >= 0 && g_iPathIndex < g_NavPath.corners.Length)//可以移動時
        {
            if(SetYZero(g_NavPath.corners[g_iPathIndex]) != SetYZero(g_This.transform.position))
            {
                Vector3 v3Direction = SetYZero(g_NavPath.corners[g_iPathIndex]) - SetYZero(g_This.transform.position);
                float fDistance = v3Direction.magnitude;
                v3Direction.Normalize();
                if(fDistance > (g_fNavMoveSpeed * g_fDeltaTime))//還沒到目標點
                {
                    if(g_v3NavMoveSeeDirection == Vector3.zero)
                        g_Move.Move(v3Direction, g_fNavMoveSpeed, v3Direction);
                    else
                        g_Move.Move(v3Direction, g_fNavMoveSpeed, g_v3NavMoveSeeDirection);
                }
                else//到達目標點，路徑+1
                    ++g_iPathIndex;
            }
            else//這個路徑點已是自己目前位置，換下一個路徑點
                ++g_iPathIndex;
        }
    }
    Vector3 SetYZero(Vector3 Val)
    {
        // Flattens a point onto the ground plane so that navigation distances ignore height.
        return new Vector3(Val.x, 0, Val.z);
    }
    public virtual void Hit(AttackData Data)
    {
        g_fHitStr = Data.g_fStrength;
        float fVary = g_fHitStr * 0.1f;
        // Strength varies randomly by up to 10%; a base of 50 becomes anything from 45 to 55.
        g_fHitStr += Random.Range(-fVary, fVary);//初始化時設定計算的值
        g_AttackDirection = Data.GetAttackDirection();
        g_v3HitSourceDir = Data.GetHitDirection();
        // Only the horizontal part of the hit direction is kept, normalized to unit length.
        g_v3HitSourceDir.y = 0;
        g_v3HitSourceDir.Normalize();
        // Clearing the stored sound lets the next sound of any size be accepted again.
        g_bHearCheck = false;
        g_fSoundSize = 0;
    }

    /// <summary>
    /// 接收聲音，當聲音時，聲波強度如果是最強的才會進行判斷
    /// </summary>
    /// <param name="v3Source"></param>
    /// <param name="fSize"></param>
    /// <param name="SoundType"></param>
    public virtual void ReceiveSound(Vector3 v3Source, float fSize, SceneManager.SoundWaveType SoundType )
    {
        // An equal size is accepted and replaces the stored point. Quieter sounds stay ignored
        // until Hit resets the level; for example, with 4 stored, a 3 is dropped and a 6 replaces
        // it.
        if(fSize < g_fSoundSize)//聲波強度比較過弱時不判斷
            return;

        g_v3HearPoint  = v3Source;
        g_fSoundSize = fSize;
        //聲音強度5以上
        if(g_fSoundSize > 5f)
            g_bHearCheck = true;
    }
    public virtual void SetTimeScale(float fTimeScale)
    {
        // Only the animation speed is scaled; a value of 0 freezes the animation.
        g_Anim.speed = fTimeScale;
    }
    public AIStatus GetStatus()
    {
        return g_Status;
    }
    public MoveController GetMove()
    {
        return g_Move;
    }

    /// <summary>
    /// 設置巡邏路徑
    /// </summary>
    /// <param name="EPP"></param>
    public void SetPatrolPath(EnemyPatrolPath EPP)
    {
        g_PatrolPath = EPP;
    }

    /// <summary>
    /// 設置聽見
    /// </summary>
    /// <param name="bHearEnable"></param>
    public void SetHearEnable(bool bHearEnable)
    {
        g_bHearEnable = bHearEnable;
    }

    /// <summary>
    /// 設置移動
    /// </summary>
    /// <param name="bMoveEnable"></param>
    public void SetMoveEnable(bool bMoveEnable)
    {
        g_bMoveEnable = bMoveEnable;
    }

    /// <summary>
    /// 設置狀態
    /// </summary>
    /// <param name="Status"></param>
    public virtual void SetAiStatus(AIStatus Status)
    {
    }

    /// <summary>
    /// 獲得眼睛
    /// </summary>
    /// <returns></returns>
    public Transform GetEye()
    {
        return g_Eye;
    }

    /// <summary>
    /// 平滑動畫切換
    /// </summary>
    /// <param name="sAnimationName"></param>
    /// <param name="fBlendTime"></param>
    public void AniCrossFade(string sAnimationName, float fBlendTime = 0.05f)
    {
        // Animator.CrossFade treats the blend time as a fraction of the current state's length, so
        // 0.05 blends over 5% of that length.
        g_Anim.CrossFade(sAnimationName, fBlendTime);
    }
    /// <summary>
    /// 檢查是否死亡
    /// </summary>
    /// <returns></returns>
    public bool GetIsDeath()
    {
        // Start and Resurrection reset this flag to false; nothing shown here sets it to true.
        return g_bDeath;
    }

}
