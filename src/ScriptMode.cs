/*
 * Plays a cutscene from a step table. LoadScript loads the table from resources, plus an optional
 * text table for dialog, checks the version entry and runs step 1. Each RunStep then reads one
 * step's cells and, for each non-empty cell, sends a command to the UI, the player manager and
 * animators, the camera, scene events, music or the scene switcher. Update is fed the caller's
 * delta time; it advances auto-timed steps, walks the character to a target and types dialog one
 * character per tick. ReceiveConfirm and SkipScript are the player's controls. InitData must run
 * before LoadScript because RunStep queries the player manager it stores.
 */
using UnityEngine;

public class ScriptMode
{
    #region 參數

    SceneManager g_SM;
    UIController g_UI;
    WizardGirlManage g_WGM;
    AnimatorController g_PlayerAni;
    VoiceController g_Voice;
    PlayerCamera g_CameraEff;

    /// <summary>
    /// Scene events and script cameras come from LoadScript; step cells 5 and 6 index g_Event, and
    /// cell 21 indexes g_Camera.
    /// </summary>
    SceneEvent[] g_Event;
    Transform[] g_Camera;
    /// <summary>
    /// Step table whose entry (0, 0) holds the version text; playback reads steps from 1 up.
    /// g_ScriptLanguage, when loaded, is read by the dialog id from cell 27.
    /// </summary>
    FileController g_ScriptData;
    FileController g_ScriptLanguage;   //腳本文字語系檔

    /// <summary>
    /// Current step. ReceiveConfirm and Update increment it before calling RunStep, so the number
    /// advances even when RunStep returns early.
    /// </summary>
    int g_iStep;                       //步驟數
    /// <summary>
    /// Step count reported by the table. RunStep ignores any step at or beyond it, and
    /// ReceiveConfirm stops there.
    /// </summary>
    int g_iStepMax;                    //步驟上限

    /// <summary>
    /// Set for each step from cell 3. While true, Update counts g_fAutoStep down and then runs the
    /// next step, and ReceiveConfirm is ignored.
    /// </summary>
    bool g_bAutoStep;                  //自動跳一下步驟
    float g_fAutoStep;                 //自動跳步驟時間

    /// <summary>
    /// Set for each step from cell 16. Update keeps steering toward g_v3MovePosition at
    /// g_iMoveSpeed until a later step changes it.
    /// </summary>
    bool g_bMove;                      //角色移動
    int g_iMoveSpeed;                  //移動速度
    Vector3 g_v3MovePosition;          //移動到的位置

    bool g_bDialog;                    //對話
    string g_sDialogText;              //對話內容
    string g_sDialogSpeaker;           //說話者
    /// <summary>
    /// Number of characters of g_sDialogText currently shown; it is the length passed to Substring.
    /// </summary>
    int g_sDialogTextNum;              //對話字數
    float g_fDialogSpeed;              //對話速度
    /// <summary>
    /// Time accumulated toward the next character. RunStep resets it to -0.25, so every step waits
    /// an extra quarter second before the first tick.
    /// </summary>
    float g_fDialogSpeedVal;           //對話速度計時
    /// <summary>
    /// -50 means the step has no voice. A value of 0 or more is a clip that RunStep plays once.
    /// Values between -50 and 0 make Update call PlayDefaultVoice on each typed character.
    /// </summary>
    int g_iVoiceIndex;

    /// <summary>
    /// Step that SkipScript jumps to. Only values above 1 are stored, and RunStep clears it on
    /// every step, so it applies only while that step is current.
    /// </summary>
    int g_iSkipID;                     //可跳過劇本位置
    /// <summary>
    /// Set by cell 35. After that, Update and RunStep return at once until InitData clears it.
    /// </summary>
    bool g_bSwitchScene;
    /// <summary>
    /// Set by cell 10. RunStep refuses to run while it is true, so only LoadScript or InitData
    /// clear it.
    /// </summary>
    bool g_bStop;                      //暫停腳本

    /// <summary>
    /// Must equal the table's entry (0, 0), or LoadScript fails.
    /// </summary>
    string g_sVersionText = "V009";    //腳本檔版本
   
    #endregion

    #region 初始化
    void Start()
    {

    }
    /// <summary>
    /// 腳本初始化
    /// </summary>
    /// <param name="SM">場景管理</param>
    /// <param name="UI">UI管理</param>
    public void InitData(SceneManager SM,UIController UI)
    {
        // These references must be in place before LoadScript, because its first RunStep queries
        // g_WGM.
        g_SM = SM;
        g_UI = UI;

        // The animator controller and the camera effects both come from the player manager, not
        // from the scene manager.
        g_WGM = g_SM.GetPlayerManage();
        g_PlayerAni = g_WGM.GetPlayerAnimCon();
        g_CameraEff = g_WGM.GetCamera();

        g_bStop = false;
        // 0 means no skip point, so GetIsSkip reports false until a step sets one.
        g_iSkipID = 0;
        g_iVoiceIndex = -2;
        g_bSwitchScene = false;
    }
    #endregion

    #region 更新
    /// <summary>
    /// 腳本更新
    /// </summary>
    /// <param name="fDeltaTime"></param>
    public void Update(float fDeltaTime)
    {
        // Once a scene switch is requested, the script freezes, including dialog and movement.
        if (g_bSwitchScene) { return;}
        // A zero or negative delta, as when the world is paused, halts the timers, movement and
        // dialog.
        if (fDeltaTime <= 0){ return; }

        #region 自動跳步驟
        if (g_bAutoStep)
        {
            // Counts down by the delta. When it is no longer positive, the next step runs and
            // reloads g_fAutoStep from its own cell 3. Example: a cell 3 of 1.5 advances after
            // about 1.5 seconds of deltas.
            if (g_fAutoStep > 0)
                g_fAutoStep -= fDeltaTime;
            else
                RunStep(++g_iStep);
        }
        #endregion

        #region 移動
        if (g_bMove)
        {
            // The direction is recomputed each frame from the current position. Within 0.5 units
            // the character is no longer driven, but g_bMove stays set until the next step.
            Vector3 dir = g_v3MovePosition - g_WGM.transform.position;
            float fDis = dir.magnitude;
            if (fDis > 0.5f)
            {
                dir.Normalize();
                // MoveCharacter receives a unit vector, so g_iMoveSpeed alone sets the pace.
                g_WGM.MoveCharacter(dir, g_iMoveSpeed);
            }
        }
        #endregion

        #region 對話
        if (g_bDialog)
        {
            // A tick happens when the accumulator reaches g_fDialogSpeed. The frame that ticks
            // adds no time, so each interval is rounded up to whole frames.
            if (g_fDialogSpeedVal < g_fDialogSpeed)
                g_fDialogSpeedVal += fDeltaTime;
            else
            {
                g_fDialogSpeedVal = 0;

                // The first tick shows an empty string, because the post-increment passes the old
                // count, so a text of length n takes n + 1 ticks. Example: "Hi" shows "", then
                // "H", then "Hi", and the third tick ends the dialog.
                if (g_sDialogTextNum <= g_sDialogText.Length)
                {
                    g_UI.SetDialogText(g_sDialogSpeaker, g_sDialogText.Substring(0, g_sDialogTextNum++));

                    if (g_sDialogTextNum > g_sDialogText.Length)
                    {
                        // Ending the typing closes the speaking layer and, on steps the player
                        // must confirm, shows the continue arrow.
                        g_bDialog = false;
                        g_PlayerAni.SetSpeakLayerWeight(false, 0);

                        if (!g_bAutoStep)
                            g_UI.SetDialogArrowEnable(true);

                    }

                    // Runs on every tick, including the empty first one, so the default voice
                    // repeats per character.
                    if (g_iVoiceIndex < 0 && g_iVoiceIndex > -50 && g_Voice != null)
                        g_Voice.PlayDefaultVoice(g_iVoiceIndex);
                }
            }
        }
        #endregion

    }
    #endregion

    #region 接收按下確認鍵
    /// <summary>
    /// 接收按下確認鍵
    /// </summary>
    public void ReceiveConfirm()
    {
        // Confirm does nothing on the last step or while the step advances on its own timer.
        if (g_iStep >= g_iStepMax || g_bAutoStep) { return; }

        // A press during typing shows the whole line at once instead of advancing; the next press
        // then moves on.
        if (g_bDialog)
        {
            g_sDialogTextNum = g_sDialogText.Length;
            g_UI.SetDialogText(g_sDialogSpeaker, g_sDialogText.Substring(0, g_sDialogTextNum));

            g_bDialog = false;
            g_PlayerAni.SetSpeakLayerWeight(false, 0);

            if (!g_bAutoStep)
                g_UI.SetDialogArrowEnable(true);
        }
        else {

            g_UI.SetDialogArrowEnable(false);
            // g_iStep is advanced before the step runs, so the number moves even if RunStep
            // returns early.
            RunStep(++g_iStep);
        }
    }
    #endregion

    #region 跳過
    public void SkipScript()
    {
       // Values of 1 or less mean no skip point; RunStep never stores such values.
       if(g_iSkipID <= 1){ return; }

       // The skip target becomes the current step before it runs, so later confirms continue from
       // there.
       RunStep(g_iStep = g_iSkipID);
    }
    #endregion

    #region 執行步驟
    /// <summary>
    /// 執行步驟
    /// </summary>
    /// <param name="iStep"></param>
    public void RunStep(int iStep)
    {
        // Nothing runs while the script is paused by cell 10, after a scene switch, or once the
        // player is dead.
        if (g_bStop || g_bSwitchScene || g_WGM.GetIsDead()) { return; }

        if (iStep >= g_iStepMax){ return; }
        string sTmp;

        #region 開幕關幕
        // Cells hold text, and an empty cell leaves that feature as it was. Numbers go through
        // int.Parse or float.Parse, which throw on text that is not a number. In on/off cells like
        // this one, 0 or less passes false and any positive value passes true.
        sTmp = g_ScriptData.getString(1, iStep);
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            if (iTmp <= 0)
                g_UI.SetBlack(false,true);
            else
                g_UI.SetBlack(true, true);
        }
        #endregion

        #region 上下黑框
        sTmp = g_ScriptData.getString(2, iStep);
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            if (iTmp <= 0)
                g_UI.SetBlackFrame(false);                
            else
                g_UI.SetBlackFrame(true);
        }
        #endregion

        #region 自動跳步驟
        // Read on every step. A positive value turns on auto-advance after that many seconds;
        // anything else turns it off.
        g_fAutoStep = g_ScriptData.getFloat(3,iStep);
        if (g_fAutoStep > 0)
            g_bAutoStep = true;
        else
            g_bAutoStep = false;
        #endregion

        #region 關閉/開啟玩家訊息
        sTmp = g_ScriptData.getString(4, iStep);
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            if (iTmp <= 0)
                g_UI.SetPlayerInformation(false);                
            else
                g_UI.SetPlayerInformation(true);
        }
        #endregion

        #region 開啟事件
        // Cell 5 opens and cell 6 releases a scene event by index. Indexes at or beyond the array
        // length are logged instead of used.
        sTmp = g_ScriptData.getString(5, iStep);
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            if (iTmp < g_Event.Length)
                g_Event[iTmp].OpenEvent();
            else
                Debug.LogError("開啟事件編號錯誤 : " + iTmp);
        }
        #endregion

        #region 關閉事件
        sTmp = g_ScriptData.getString(6, iStep);
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            if (iTmp < g_Event.Length)
                g_Event[iTmp].ReleaseEvent();
            else
                Debug.LogError("解除事件編號錯誤 : " + iTmp);
        }
        #endregion

        #region 慢動作
        // Two comma-separated floats, such as "0.2,1.5", are passed in order to
        // SetScriptTimeScele. Any other count is only logged.
        sTmp = g_ScriptData.getString(7, iStep);
        if (sTmp != string.Empty)
        {
            string[] sArrayTmp = sTmp.Split(',');
            if (sArrayTmp.Length == 2)
                g_SM.SetScriptTimeScele(float.Parse(sArrayTmp[0]), float.Parse(sArrayTmp[1]));
            else
                Debug.Log("腳本慢動作錯誤");               
        }
        #endregion

        #region 玩家狀態
        // Code 0, 1 or 2 selects a game status, and code 2 also cancels the player's charge. Other
        // codes are ignored.
        sTmp = g_ScriptData.getString(8, iStep);
        if (sTmp != string.Empty){

            switch (int.Parse(sTmp))
            {
                case 0: 
                    g_SM.SetGameStatus(SceneManager.GameStatus.Normal);
                    break;
                case 1: 
                    g_SM.SetGameStatus(SceneManager.GameStatus.Death);
                    break;
                case 2:
                    g_SM.SetGameStatus(SceneManager.GameStatus.Script);
                    g_WGM.SetScriptCancelCharge();
                    break;
            }
        }
        #endregion

        #region 可跳過劇本位置
        sTmp = g_ScriptData.getString(9, iStep);
        // Cleared on every step, so a skip point lasts only until the next step runs.
        g_iSkipID = 0;
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            if (iTmp > 1)
                g_iSkipID = iTmp;
        }
        #endregion

        #region 暫停腳本
        sTmp = g_ScriptData.getString(10, iStep);
        // Cleared on every step, then set when cell 10 is positive. The step still finishes its
        // remaining cells.
        g_bStop = false;
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            if (iTmp > 0)
                g_bStop = true;
        }
        #endregion

        #region 玩家輸入控制
        sTmp = g_ScriptData.getString(11, iStep);
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            if (iTmp <= 0)
                g_WGM.SetPlayerInput(false);
            else
                g_WGM.SetPlayerInput(true);
        }
        #endregion

        #region 戰鬥模式
        sTmp = g_ScriptData.getString(12, iStep);
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            if (iTmp <= 0)
                g_PlayerAni.SetBattleStatus(false);
            else
                g_PlayerAni.SetBattleStatus(true);
        }
        #endregion

        // Cell 20 sets the cross-fade time shared by the body animation in cell 13 and the face
        // animation in cell 17, so it is read before both. It defaults to 0.05 seconds.
        float fCrossFadeTime = 0.05f;
        sTmp = g_ScriptData.getString(20, iStep);
        if (sTmp != string.Empty)
            fCrossFadeTime = float.Parse(sTmp);

        #region 播放動畫
        // The cell text is an animator state name, cross-faded on layer 0.
        sTmp = g_ScriptData.getString(13, iStep);
        if (sTmp != string.Empty)
            g_PlayerAni.GetAnimator().CrossFade(sTmp, fCrossFadeTime, 0);
        #endregion

        #region 角色瞬移
        // A teleport takes "x,y,z" in world space. Any other count is only logged.
        sTmp = g_ScriptData.getString(14, iStep);
        if (sTmp != string.Empty)
        {
            string[] sArrayTmp = sTmp.Split(',');
            if (sArrayTmp.Length == 3)
                g_WGM.transform.position = new Vector3(float.Parse(sArrayTmp[0]), float.Parse(sArrayTmp[1]), float.Parse(sArrayTmp[2]));
            else
                Debug.Log("腳本順移位置錯誤");
        }
        #endregion

        #region 角色移動
        // Speed is read on every step. A missing or malformed target in cell 16 ends any movement
        // left from the previous step.
        g_iMoveSpeed = g_ScriptData.getInt(15,iStep);
        sTmp = g_ScriptData.getString(16, iStep);
        if (sTmp != string.Empty)
        {
            string[] sArrayTmp = sTmp.Split(',');
            if (sArrayTmp.Length == 3)
            {
                g_bMove = true;
                g_v3MovePosition = new Vector3(float.Parse(sArrayTmp[0]), float.Parse(sArrayTmp[1]), float.Parse(sArrayTmp[2]));
            }
            else
                g_bMove = false;
        }
        else
            g_bMove = false;
        #endregion

        #region 播放表情動畫
        sTmp = g_ScriptData.getString(17, iStep);
        if (sTmp != string.Empty)
            g_PlayerAni.GetFaceAnimator().CrossFade(sTmp, fCrossFadeTime, 0);
        #endregion

        #region 說話口型
        // Unlike most cells, an empty cell here turns the speaking layer off. Otherwise the number
        // is passed as the second argument.
        sTmp = g_ScriptData.getString(18, iStep);
        if (sTmp == string.Empty)
            g_PlayerAni.SetSpeakLayerWeight(false, 0);
        else
        {
            int iTmp = int.Parse(sTmp);
            g_PlayerAni.SetSpeakLayerWeight(true, iTmp);
        }
        #endregion

        #region 恐懼
        // Only codes 0 and 1 change fear; other codes are ignored.
        sTmp = g_ScriptData.getString(19, iStep);
        if (sTmp != string.Empty)
        {
            switch (int.Parse(sTmp))
            {
                case 0:
                    g_PlayerAni.SetFear(false);
                    break;
                case 1:
                    g_PlayerAni.SetFear(true);
                    break;
            }
        }
        #endregion

        #region 攝影機

        // Cell 21 picks a script camera by index, and the later camera cells of the same step use
        // it. It stays null when the cell is empty or out of range.
        Transform tCamera = null;
        //指定攝影機
        sTmp = g_ScriptData.getString(21, iStep);
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            if (iTmp < g_Camera.Length)
                tCamera = g_Camera[iTmp];
        }

        //鏡頭切換
        sTmp = g_ScriptData.getString(22, iStep);
        // Codes 1 and 4 need the camera from cell 21 and do nothing without it. Unknown codes fall
        // through default to Normal.
        if (sTmp != string.Empty)
        {
            switch (int.Parse(sTmp))
            {
                default:
                case 0:
                    g_SM.GetCameraController().SetMode(PlayerCamera.CameraMode.Normal, null);
                    break;
                case 1:
                    if (tCamera != null)
                        g_SM.GetCameraController().SetMode(PlayerCamera.CameraMode.Script, tCamera);
                    break;
                case 2:
                    g_SM.GetCameraController().SetMode(PlayerCamera.CameraMode.Dead, null);
                    break;
                case 3:
                    g_SM.GetCameraController().SetMode(PlayerCamera.CameraMode.PlayerFace, null);
                    break;
                case 4:
                    if (tCamera != null)
                        g_SM.GetCameraController().SetMode(PlayerCamera.CameraMode.ScriptNoLerp, tCamera);
                    break;
                case 5:
                    g_SM.GetCameraController().SetMode(PlayerCamera.CameraMode.LerpNormal, null);
                    break;
            }
        }

        //動畫
        sTmp = g_ScriptData.getString(23, iStep);
        // Cell 23 names a state to play at once on the chosen camera's Animator. A missing camera
        // or Animator is logged.
        if (sTmp != string.Empty)
        {
            if (tCamera != null)
            {
                Animator Anim = tCamera.GetComponent<Animator>();
                
                if (Anim == null)
                    Debug.LogError("找不到鏡頭Animator元件");
                else
                    Anim.CrossFade(sTmp, 0, 0, 0);
            }
            else
                Debug.LogError("未指定攝影機");
        }

        //復歸
        sTmp = g_ScriptData.getString(24, iStep);
        // Only the value 0 resets the camera.
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            if (iTmp == 0)
                g_SM.GetCameraController().CameraReset();
        }
        #endregion

        #region 攝影機打光
        // Needs exactly five values. The first three are red, green and blue, with alpha 1, and
        // the last two are passed to SetScriptLight. Other counts are ignored without a log.
        sTmp = g_ScriptData.getString(25, iStep);
        if (sTmp != string.Empty)
        {
            string[] sArrayTmp = sTmp.Split(',');
            if (sArrayTmp.Length == 5)
            {
                Color Tmp = new Color(float.Parse(sArrayTmp[0]), float.Parse(sArrayTmp[1]), float.Parse(sArrayTmp[2]));
                g_CameraEff.SetScriptLight(Tmp, float.Parse(sArrayTmp[3]), float.Parse(sArrayTmp[4]));
            }
        }
        #endregion

        #region 關閉/開啟對應框
        sTmp = g_ScriptData.getString(26, iStep);
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            if (iTmp <= 0)
                g_UI.SetDialogEnable(false);
            else
                g_UI.SetDialogEnable(true);
        }
        #endregion

        #region 設定對話
        // Cell 27 is a row id in the text table. It is ignored when no text table loaded or when
        // the id is 0 or less.
        sTmp = g_ScriptData.getString(27, iStep);
        if (sTmp != string.Empty && g_ScriptLanguage!= null)
        {
            int iTmp = int.Parse(sTmp);

            if (iTmp > 0)
            {
                // The language setting picks a speaker/text column pair: 1-2 for traditional and
                // generic Chinese, 3-4 for simplified Chinese, 7-8 for Japanese, and 5-6 for
                // English and every other language.
                switch ((SystemLanguage)Config.iSystemLanguage)
                {
                    case SystemLanguage.ChineseTraditional:
                    case SystemLanguage.Chinese:
                        g_sDialogSpeaker = g_ScriptLanguage.getString(iTmp, 1);
                        g_sDialogText = g_ScriptLanguage.getString(iTmp, 2);
                        break;

                    case SystemLanguage.ChineseSimplified:
                        g_sDialogSpeaker = g_ScriptLanguage.getString(iTmp, 3);
                        g_sDialogText = g_ScriptLanguage.getString(iTmp, 4);
                        break;

                    default:
                    case SystemLanguage.English:
                        g_sDialogSpeaker = g_ScriptLanguage.getString(iTmp, 5);
                        g_sDialogText = g_ScriptLanguage.getString(iTmp, 6);
                        break;

                    case SystemLanguage.Japanese:
                        g_sDialogSpeaker = g_ScriptLanguage.getString(iTmp, 7);
                        g_sDialogText = g_ScriptLanguage.getString(iTmp, 8);
                        break;
                }
                // Restarting the count at zero and clearing the box makes Update type the new line
                // from the start.
                g_sDialogTextNum = 0;
                g_bDialog = true;
                g_UI.SetDialogText(string.Empty, string.Empty);
            }
        }
        // Reset on every step, even without new dialog. With the default speed of 0.1, the first
        // tick comes after about 0.35 seconds.
        g_fDialogSpeedVal = -0.25f;
        #endregion

        #region 對話速度
        // Seconds per character, 0.1 when the cell is empty.
        sTmp = g_ScriptData.getString(29, iStep);
        if (sTmp != string.Empty)
            g_fDialogSpeed = float.Parse(sTmp);
        else
            g_fDialogSpeed = 0.1f;
        #endregion

        #region 語音
        // Reset to -50 on every step, so a per-character default voice from an earlier step does
        // not carry over.
        g_iVoiceIndex = -50;
        sTmp = g_ScriptData.getString(30, iStep);
        if (sTmp != string.Empty)
        {
            g_iVoiceIndex = int.Parse(sTmp);
            if (g_iVoiceIndex >= 0 && g_Voice != null)
                g_Voice.PlayVoice(g_iVoiceIndex);
        }
        #endregion

        #region 自動對位目標1
        // Cells 31 and 32 are world points turned into unit directions from the player. A missing
        // cell, a wrong count or a point at the player's position leaves the zero vector, which
        // skips the action move.
        Vector3 v3PointTmp = Vector3.zero;
        sTmp = g_ScriptData.getString(31, iStep);
        if (sTmp != string.Empty)
        {
            string[] sArrayTmp = sTmp.Split(',');
            if (sArrayTmp.Length == 3)
            {
                Vector3 v3Tmp = new Vector3(float.Parse(sArrayTmp[0]), float.Parse(sArrayTmp[1]), float.Parse(sArrayTmp[2]));
                v3PointTmp = v3Tmp - g_WGM.transform.position;
                v3PointTmp.Normalize();
            }
        }
        #endregion

        #region 自動對位目標2
        Vector3 v3DirTmp = Vector3.zero;
        sTmp = g_ScriptData.getString(32, iStep);
        if (sTmp != string.Empty)
        {
            string[] sArrayTmp = sTmp.Split(',');
            if (sArrayTmp.Length == 3)
            {
                Vector3 v3Tmp = new Vector3(float.Parse(sArrayTmp[0]), float.Parse(sArrayTmp[1]), float.Parse(sArrayTmp[2]));
                v3DirTmp = v3Tmp - g_WGM.transform.position;
                v3DirTmp.Normalize();
            }
        }
        #endregion

        #region 自動對位
        // The move needs both directions and three values in cell 33. The values go to
        // SetActionMove in order, between the direction from cell 31 and the one from cell 32.
        if (v3DirTmp != Vector3.zero && v3PointTmp != Vector3.zero)
        {
            sTmp = g_ScriptData.getString(33, iStep);
            if (sTmp != string.Empty)
            {
                string[] sArrayTmp = sTmp.Split(',');
                if (sArrayTmp.Length == 3)
                    g_WGM.GetMoveController().SetActionMove(v3PointTmp, float.Parse(sArrayTmp[0]), float.Parse(sArrayTmp[1]), float.Parse(sArrayTmp[2]), v3DirTmp,false);
            }
        }
        #endregion

        #region 切換音樂
        sTmp = g_ScriptData.getString(34, iStep);
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            g_SM.GetBGM().PlayBGM(iTmp);
        }
        #endregion

        #region 切換場景
        // Cell 35 is a scene index, passed with the save file number and the game time. The flag
        // is set first, so no later Update or RunStep runs, while the remaining cells of this step
        // still execute.
        sTmp = g_ScriptData.getString(35, iStep);
        if (sTmp != string.Empty)
        {
            g_bSwitchScene = true;
            int iTmp = int.Parse(sTmp);
            g_SM.GetSystemUI().SetSwitchScene(iTmp, SaveData.iFileNumber, SaveData.fGameTime);
        }
        #endregion

        #region 瞳孔縮小
        sTmp = g_ScriptData.getString(36, iStep);
        if (sTmp != string.Empty)
            g_WGM.SetPupilSmallWeight(float.Parse(sTmp));
        #endregion

        #region 畫面震動
        // Five values: four floats passed in order to SetShake along world up, and a fifth that
        // loops the shake only when it is 1.
        sTmp = g_ScriptData.getString(37, iStep);
        if (sTmp != string.Empty)
        {
            string[] sArrayTmp = sTmp.Split(',');
            if (sArrayTmp.Length == 5)
            {
                bool bLoop = false;
                if (int.Parse(sArrayTmp[4]) == 1)
                    bLoop = true;

                g_CameraEff.SetShake(new Vector3(0, 1, 0), float.Parse(sArrayTmp[0]), float.Parse(sArrayTmp[1]), float.Parse(sArrayTmp[2]), float.Parse(sArrayTmp[3]), bLoop);
            }
        }
        #endregion

        #region 關閉畫面震動
        // Only the value 1 stops a looping shake.
        sTmp = g_ScriptData.getString(38, iStep);
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            if (iTmp == 1)
                g_CameraEff.SetShakeLoopStop();
        }
        #endregion

        #region DEMO劇本結束跳出
        // The value 0 opens the demo-completed save prompt.
        sTmp = g_ScriptData.getString(40, iStep);
        if (sTmp != string.Empty)
        {
            int iTmp = int.Parse(sTmp);
            if (iTmp == 0)
                g_SM.GetSystemUI().SetConfirmWindowEnable(true, UIConfirmWindow.ConfirmWindowTyep.DemoCompletedSave);
        }
        #endregion
    }
    #endregion


    #region 載入腳本
    /// <summary>
    /// 載入腳本
    /// </summary>
    /// <param name="LS">腳本載入物件</param>
    /// <returns></returns>
    public bool LoadScript(LoadScript LS)
    {
        // The event and camera arrays are stored even if loading then fails.
        string scriptPath = "Script/" + LS.ScriptName;

        g_Event  = LS.Event;
        g_Camera = LS.Camera; 

        g_ScriptData = new FileController();
        if (!g_ScriptData.LoadResources(scriptPath))
        {
            Debug.LogError("無法讀取腳本:" + scriptPath);
            return false;
        }

        // At least two steps are required, because step 0 only carries the version entry and
        // playback starts at 1.
        g_iStepMax = g_ScriptData.getColLength();
        if (g_iStepMax <= 1)
        {
            Debug.LogError("腳本內容錯誤:" + scriptPath);
            return false;
        }

        //檢查腳本版本
        if (g_ScriptData.getString(0, 0) != g_sVersionText)
        {
            Debug.LogError("腳本版本不符:"+scriptPath);
            return false;
        }

        //如果有語系檔的話
        if (LS.ScriptLanugageFileName != string.Empty)
        {
            // The text table is optional. A failed load leaves it null, and dialog cells are then
            // ignored.
            string scriptLanguagePath = "LanguageData/" + LS.ScriptLanugageFileName;

            g_ScriptLanguage = new FileController();
            if (!g_ScriptLanguage.LoadResources(scriptLanguagePath))
                g_ScriptLanguage = null;
        }
        else
            g_ScriptLanguage = null;

        // Returns true once step 1 has been attempted, even if RunStep returned early.
        g_iStep = 1;
        g_bStop = false;

        RunStep(g_iStep);

        return true;
    }
    #endregion

    #region 取得語音物件
    /// <summary>
    /// 取得語音物件
    /// </summary>
    public void GetVoice(VoiceController Voice)
    {
        // Optional; voice cells do nothing while this is null.
        g_Voice = Voice;
    }
    #endregion

    #region 是否可以跳過
    /// <summary>
    /// 是否可以跳過
    /// </summary>
    /// <returns></returns>
    public bool GetIsSkip()
    {
        // True exactly when SkipScript has a target, since only values above 1 are ever stored.
        if (g_iSkipID > 0)
            return true;
        else
            return false;
    }
    #endregion
}
