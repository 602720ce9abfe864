/*
 * Wraps one enemy or NPC object and forwards calls to an AI object chosen by AIType. Start does
 * nothing, so InitData must run before Update, LateUpdate or any forwarded call. InitData creates
 * the AI, the attack-collision helper and the lock points. Update then drives the AI and the
 * attack collision with world time scaled by a temporary pause. Hits, sounds, camera shakes,
 * push-back and scene events reach the AI through the public methods.
 */
using UnityEngine;

public class NPCManage : MonoBehaviour {

    public enum AILevel {
        Monster,
        Boss,
        NPC
    }

    public enum AIType {
        Null,
        GhostA,
        GhostB,
        GhostC,
        GhostC_B,
        BossAct01
    }

    private SceneManager        g_SM;
    /// <summary>
    /// The ID is what the scene manager uses to show this enemy's HP bar.
    /// </summary>
    private int                 g_iID;
    public AILevel              g_AILevel;
    public AIType               g_sAICharacter;
    /// <summary>
    /// Other code takes the first lock point as this enemy's hit position, so it needs at least one
    /// entry.
    /// </summary>
    public LockPoint[]          g_LockPosition;
    public int                  DeathMoney;
    public int                  DeathHP;
    public int                  DeathMP;
    public SceneEvent[]         DeathOpenEvent;
    public SceneEvent[]         DeathReleaseEvent;
    public GameObject           DeployScene;
    
    private AI_NPC              g_AI;
    public float                Repulse = 50f;
    public float                FrocePushWidth;
    private MoveController      g_Move;
    private WizardGirlManage    g_Player;
    private AnimAttackCollision g_AttackCollision;
    protected bool g_bPauseEnable;
    protected float g_fPauseTimeScale = 1f;
    protected float g_fPauseTime;

    public AI_NPC.AIStatus      ShowCurrentlyStatus;

    void Start() {

    }
	
	// Update is called once per frame
	void Update () {

        // The pause scale is folded into this frame's delta, so a pause with scale 0 skips the AI
        // and attack collision until it expires; the pause countdown below still runs.
        float fDelta = g_SM.GetWorldDeltaTime() * g_fPauseTimeScale;
        if (fDelta > 0) {
            g_AI.Update(fDelta);
            g_AttackCollision.Update(fDelta);
        }

        if (g_bPauseEnable) {
            if (g_fPauseTime > 0f) {
                // The pause counts down with unscaled world time, so its length stays the same
                // even when the pause scale is 0.
                g_fPauseTime -= g_SM.GetWorldDeltaTime();
            } else {
                g_bPauseEnable = false;
                g_fPauseTimeScale = 1f;
                // When the pause ends, the AI's time scale goes back to the plain world scale.
                SetTimeScale(g_SM.GetWorldTimeScale() * g_fPauseTimeScale);
            }
        }



	}

    void LateUpdate() {
        g_AI.LateUpdate();
    }

    public void OpenAttackCollision(string sName) {
        if (sName != null) {
            g_AttackCollision.OpenAttackCollision(sName);
        }
    }

    /// <summary>
    /// Reports whether the hit landed; a hit on a dying or destroyed enemy is ignored by its AI and
    /// reports false, so callers such as Absorb grant no mana for it.
    /// </summary>
    public bool Hit(AttackData Data) {

        if (g_AILevel == AILevel.Monster) {
            // Only Monster-level characters open the shared enemy HP display. Boss and NPC levels
            // skip it.
            g_SM.OpenEnemyHP(g_iID);
        }

        // The status is read before the hit is applied, so the blow that kills the enemy still
        // counts as landed.
        AI_NPC.AIStatus Status = g_AI.GetStatus();
        g_AI.Hit(Data);

        return Status != AI_NPC.AIStatus.Death && Status != AI_NPC.AIStatus.Destroy;
    }

    public void ReceiveSound(Vector3 v3Source, float fSize, SceneManager.SoundWaveType SoundType) {
        g_AI.ReceiveSound(v3Source, fSize, SoundType);
    }

    /// <summary>
    /// 呼叫初始化
    /// </summary>
    public void InitData(SceneManager SM, int ID) {
        g_SM = SM;

        if (g_SM == null) {
            Debug.LogError("找不到SceneManager");
        }

        g_iID = ID;
        
        g_Player = g_SM.GetPlayerManage();
        if (g_Player == null) {
            Debug.LogError(this.transform.name + " : 找不到玩家");
        }

        // Null and any unlisted type fall back to the base AI_NPC.
        switch (g_sAICharacter) {

            case AIType.GhostA:
                g_AI = new AI_GhostA();
                break;

            case AIType.GhostB:
                g_AI = new AI_GhostB();
                break;

            case AIType.GhostC:
                g_AI = new AI_GhostC();
                break;

            case AIType.GhostC_B:
                g_AI = new AI_GhostC_B();
                break;

            case AIType.BossAct01:
                g_AI = new AI_Boss_Act01();
                break;

            default:
                g_AI = new AI_NPC();
                break;

        }

        // The AI must be started before GetMove, because the movement controller comes from the
        // started AI.
        g_AI.Start(gameObject, g_SM, this);

        g_Move = g_AI.GetMove();

        // Every lock point is switched on, so a re-initialised enemy can be targeted again.
        for (int i = 0; i < g_LockPosition.Length; i++) {
            g_LockPosition[i].SetLockEnable(true);
        }

        g_AttackCollision = new AnimAttackCollision();
        g_AttackCollision.Start(this.transform, g_SM);

        // The AI starts at the current world time scale, without any pause factor.
        SetTimeScale(g_SM.GetWorldTimeScale());
    }

    public void Resurrection() {
        g_AI.Resurrection();
    }

    public void Create() {
        g_AI.Create();
    }

    public void Remove() {
        g_AI.Remove();
    }

    /// <summary>
    /// 玩家畫面震動
    /// </summary>
    public void CareamShake(float fStrength = 0) {
        // A strength of 0 means the default of 2, which passes 0.5 and 2 as the first two shake
        // values.
        if (fStrength == 0) {
            fStrength = 2f;
        }

        Vector3 v3 = new Vector3(0f, -1f, 0f);

        g_Player.GetCamera().SetShake(v3, fStrength * 0.25f, fStrength, 1f, 0f, false);
    }

    public void CareamShakeWind(float fStrength = 0) {
        // A strength of 0 means the default of 8, which gives a random shake of 0.08 and 8.
        if (fStrength == 0) {
            fStrength = 8f;
        }
        
        g_Player.GetCamera().SetRandomShake(fStrength * 0.01f, fStrength, 4f, 4f, false);
    }
    /// <summary>
    /// 攻擊到玩家的時候
    /// </summary>
    public void SetForcePush(Vector3 v3Driection, float fMove) {
        // The push is the direction scaled by both fMove and FrocePushWidth. For example, (1,0,0)
        // with a move of 2 and a width of 3 gives (6,0,0).
        g_Move.SetForcePush(v3Driection * fMove * FrocePushWidth);
    }

    public void SetTimeScale(float fTimeScale) {
        g_AI.SetTimeScale(fTimeScale);
    }

    public void SetPauseTime(float fPauseTime, float fPauseTimeScale) {
        // A new pause replaces any running one and changes the AI's time scale at once, not on the
        // next frame.
        g_bPauseEnable = true;
        g_fPauseTime = fPauseTime;
        g_fPauseTimeScale = fPauseTimeScale;
        SetTimeScale(g_SM.GetWorldTimeScale() * g_fPauseTimeScale);
    }

    public AnimAttackCollision GetAttackCollision() {
        return g_AttackCollision;
    }

    public AI_NPC.AIStatus GetAIStatus() {
        // Before InitData there is no AI, so the status reads as Idle.
        if (g_AI != null) {
            return g_AI.GetStatus();
        }

        return AI_NPC.AIStatus.Idle;
    }

    public LockPoint[] GetLockPosition() {
        // Returns the serialized array itself, so changes to its elements affect this enemy.
        return g_LockPosition;
    }

    ////////////////////////////////////////
    /// 外部呼叫接口
    ////////////////////////////////////////
    #region Public

    /// <summary>
    /// 設定鍵定點
    /// </summary>
    public void SetLockPoint(bool bEnable) {
        for (int i = 0; i < g_LockPosition.Length; i++) {
            g_LockPosition[i].SetLockEnable(bEnable);
        }
    }

    /// <summary>
    /// 設定巡邏路線
    /// </summary>
    public void SetPatrolPath(EnemyPatrolPath EPP) {
        g_AI.SetPatrolPath(EPP);
    }

    /// <summary>
    /// 設定接收聲音開關
    /// </summary>
    public void SetHearEnable(bool bHearEnable) {
        g_AI.SetHearEnable(bHearEnable);
    }

    /// <summary>
    /// 強制關閉怪物自行運行，歸屬事件呼叫
    /// </summary>
    public void SetMoveEnable(bool bMoveEnable) {
        g_AI.SetMoveEnable(bMoveEnable);
    }

    /// <summary>
    /// 設置狀態
    /// </summary>
    public void SetAIStatus(AI_NPC.AIStatus Status) {
        g_AI.SetAiStatus(Status);
    }

    /// <summary>
    /// 取得物件等級
    /// </summary>
    public AILevel GetAILevel() {
        return g_AILevel;
    }

    /// <summary>
    /// 取得眼睛座標
    /// </summary>
    public Transform GetEye() {
        return g_AI.GetEye();
    }

    /// <summary>
    /// 呼叫動作
    /// </summary>
    public void AniCrossFade(string sAnimationName, float fBlendTime = 0.05f) {
        g_AI.AniCrossFade(sAnimationName, fBlendTime);
    }

    /// <summary>
    /// 設置死亡事件
    /// </summary>
    public void SetDeathOpenEvent(SceneEvent[] Event) {
        DeathOpenEvent = Event;
    }

    /// <summary>
    /// 設置死亡解除事件
    /// </summary>
    public void SetDeathReleaseEvent(SceneEvent[] Event) {
        DeathReleaseEvent = Event;
    }

    /// <summary>
    /// 設置必需動態載入的場景物件
    /// </summary>
    public void SetDeployScene(GameObject Scene) {
        DeployScene = Scene;
    }

    public GameObject GetDeployScene() {
        return DeployScene;
    }

    /// <summary>
    /// 取得是否死亡
    /// </summary>
    public bool GetIsDeath() {
        return g_AI.GetIsDeath();
    }

    public void SetShowCurrentlyStatus(AI_NPC.AIStatus Status) {
        ShowCurrentlyStatus = Status;
    }

    #endregion
}
