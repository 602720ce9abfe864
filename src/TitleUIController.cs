/*
 * Runs the title screen as a timed state machine: a black cover, a team logo fade, an optional
 * first-run language prompt, a pulsing "press any button" prompt, then a five-button menu.
 * InitData finds the child UI by name and wires the system controller and title manager that
 * Update reads every frame. Update takes delta time from the title manager, fades the black cover,
 * runs the handler for the current state, then fades the selection frame and the loading text.
 * Save slots are read on a background thread started in Start. New Game and Load Game only set
 * request flags, and Update opens the save page once the thread reports completion.
 */
using UnityEngine;
using ch.sycoforge.Decal;
using System;
using UnityEngine.UI;
using System.Threading;

public class TitleUIController : MonoBehaviour {
    /// <summary>
    /// Source of sound, cursor position, sub-menu pages and the global alpha that every fade here
    /// is multiplied by.
    /// </summary>
    SystemUIController g_System;
    TitleManager       g_TM;

    public Sprite LogoEn;
    public Sprite LogoJp;

    Image g_ITeamLogo;
    float g_fTeamLogoAlpha;

    Image g_ILogo;
    Image g_IBGBlack;
    /// <summary>
    /// Right-side frame and back images; they fade with g_fBGroup01Alpha times system alpha but not
    /// with g_fHideAlpha, so opening a sub-menu does not hide them.
    /// </summary>
    Image[] g_IBGObj = new Image[6];

    Image g_IBlackBase;
    /// <summary>
    /// Cover alpha moves linearly by 0.5 per second toward 1 while g_bBlackBaseEnable is true and
    /// toward 0 while it is false.
    /// </summary>
    float g_fBalckBaseAlpha;
    bool  g_bBlackBaseEnable;

    Image g_IPABBG;
    Text  g_TPAB;
    Text  g_TPAB02;
    float g_fPABAlpha;
    float g_fPABSize;
    float g_fPABCos;
    const float g_fPABSpeed01 = 5;
    const float g_fPABSpeed02 = 30;
    /// <summary>
    /// 0 idle, 1 pulsing while waiting for a key, 2 shrinking away after a key press; only
    /// PressAnyButton and InitStatus change it.
    /// </summary>
    int g_iPABStatus;

    RectTransform g_ButtonGroup01;
    bool g_bBGroup01Enable;
    float g_fBGroup01Alpha;
    /// <summary>
    /// Extra multiplier on the logo, version text, buttons and selection frame; Controller lowers
    /// it while a sub-menu is open, and PressAnyButton drives it toward 0.
    /// </summary>
    float g_fHideAlpha;
    /// <summary>
    /// Indices 0 to 4 are New Game, Load Game, Option, Staff and Quit, matching the lookups in
    /// InitData and the checks in KeyDownSubmit.
    /// </summary>
    UIButton[] g_BGroup01 = new UIButton[5];
    Text g_TVersion;

    /// <summary>
    /// Button under the selection frame; stays null until the cursor hovers a button or a direction
    /// key is pressed.
    /// </summary>
    UIButton g_SelectIng;
    RectTransform g_SelectRt;
    Image g_SelectBaseL;
    Image g_SelectBaseR;
    bool g_bSelectBase;
    float g_fSelectBaseAlpha;

    TitleStatus g_Status;

    /// <summary>
    /// Set during this frame's hover test; compared with g_bPreCursorOn so the hover sound plays
    /// only on the frame the cursor arrives.
    /// </summary>
    bool g_bCurosrOn;
    bool g_bPreCursorOn;

    //存檔資料
    string  g_sSaveDir; //存檔位置
    string g_sApplicationDataPath;
    Thread g_Thread;
    /// <summary>
    /// Written true by the loader thread after all nine slots are filled, and read by Update on the
    /// main thread.
    /// </summary>
    bool g_bLoadSaveData;
    bool g_bOpenNewSave;
    bool g_bOpenLoadSave;
    Text g_TLoadSaveData;
    /// <summary>
    /// Progress text written by the loader thread and copied into g_TLoadSaveData every frame.
    /// </summary>
    string g_sLoadSaveData;
    float  g_fLoadSaveDataAlpha;
    UI_Save.SaveFieldData[] g_SaveFieldData;

    /// <summary>
    /// One countdown reused by every state; InitStatus sets a fresh value on each state entry.
    /// </summary>
    float g_fWaitTime;
    float g_fDeltaTime;

    /// <summary>
    /// States advance in declaration order; from Controller the cancel key jumps back to
    /// PressAnyButton.
    /// </summary>
    enum TitleStatus {
        StartBalckScreen,       //開始全黑
        ShowTeamLogo,           //顯示TeamLogo
        FirstGameSelectLanguage,//選擇語言
        BlackScreenFadeOut,
        PressAnyButton,
        Controller,             //選單控制
    }

    /// <summary>
    /// 讀取所有存檔資料
    /// </summary>
    private void LoadAllSaveFile(){
        // Runs on the thread created in Start and reads the paths InitData stores, so those must
        // be set before it reaches this line. Progress text steps by 11 per slot: slot index 8
        // shows 88%, and 100% appears only after the loop.
        if(!System.IO.Directory.Exists( g_sSaveDir ) ){
            Debug.Log( "Save資料夾不存在，建立資料夾" );
            System.IO.Directory.CreateDirectory( g_sSaveDir );
        }
        g_sLoadSaveData = "NOW LOADING...0%";
        g_SaveFieldData = new UI_Save.SaveFieldData[9];
        for(int i = 0; i < 9; i++){
            g_sLoadSaveData = "NOW LOADING..." + ( i * 11 ) + "%";
            // Slot numbers passed to SaveData.Load are 1-based (1 to 9), while array indices are
            // 0-based.
            if( SaveData.Load( g_sApplicationDataPath, i+1 ) ){
                // On success each field is copied from the static SaveData values that Load has
                // just filled.
                g_SaveFieldData[i].g_bLoadData          = true;
                g_SaveFieldData[i].g_bDemoCompleted     = SaveData.bLevelDemoCompleted;
                g_SaveFieldData[i].iLevelNumber         = SaveData.iLevelNumber;
                g_SaveFieldData[i].iSavePointNumber     = SaveData.iSavePointNumber;
                g_SaveFieldData[i].fGameTime            = SaveData.fGameTime;
                g_SaveFieldData[i].iSaveYear            = SaveData.iSaveYearTime;
                g_SaveFieldData[i].iSaveMonth           = SaveData.iSaveMonthTime;
                g_SaveFieldData[i].iSaveDay             = SaveData.iSaveDayTime;
                g_SaveFieldData[i].iSaveHour            = SaveData.iSaveHourTime;
                g_SaveFieldData[i].iSaveMinute          = SaveData.iSaveMinuteTime;
                g_SaveFieldData[i].iSaveSecond          = SaveData.iSaveSecondTime; 
                g_SaveFieldData[i].iDifficulty          = SaveData.iDifficulty;
            }else{
                // A slot that fails to load is marked not loaded, with -1 in every number and 0
                // game time.
                g_SaveFieldData[i].g_bLoadData          = false;
                g_SaveFieldData[i].g_bDemoCompleted     = false;
                g_SaveFieldData[i].iLevelNumber         = -1;
                g_SaveFieldData[i].iSavePointNumber     = -1;
                g_SaveFieldData[i].fGameTime            = 0;
                g_SaveFieldData[i].iSaveYear            = -1;
                g_SaveFieldData[i].iSaveMonth           = -1;
                g_SaveFieldData[i].iSaveDay             = -1;
                g_SaveFieldData[i].iSaveHour            = -1;
                g_SaveFieldData[i].iSaveMinute          = -1;
                g_SaveFieldData[i].iSaveSecond          = -1; 
                g_SaveFieldData[i].iDifficulty          = -1;
            }
        }
        Debug.Log( "存檔資料讀取完畢" );
        g_sLoadSaveData = "NOW LOADING...100%";
        // Set after the array is complete, so Update never hands a half-filled array to the save
        // page.
        g_bLoadSaveData = true;
    }

    private void OnDisable(){
        // The loader thread ends after the nine slots; it is waited for when this component is
        // disabled.
        g_Thread.Join();//等待執行緒結束
    }

    private void Start(){
        // The thread is marked as a background thread, so a still-running load does not keep the
        // process alive on exit.
        g_Thread = new Thread( new ThreadStart( LoadAllSaveFile ) );
        g_Thread.IsBackground = true;//設為背景執行
        // The flags are reset before Start launches the thread, so these writes cannot overwrite
        // the thread's true.
        g_bLoadSaveData = false;
        g_bOpenNewSave = g_bOpenLoadSave = false;
        g_Thread.Start();
    }

    /// <summary>
    /// Finds every child element by name, starts everything transparent except the opaque black
    /// cover, and links the buttons into a vertical loop. It finishes by entering the first state.
    /// </summary>
    public void InitData( SystemUIController System, TitleManager TM, SceneBGMController BGM ){
        g_System = System;
        g_System.SetTitleBGM( BGM );
        g_TM = TM;

        //==================設定存檔位置======================
        g_sApplicationDataPath = Application.dataPath;
        g_sSaveDir = g_sApplicationDataPath + "/Save";

        //==================設定UI控制======================
        Color color = new Color( 1, 1, 1, g_fBGroup01Alpha = 0 );
        g_ITeamLogo = transform.FindChild( "TeamLogo" ).GetComponent<Image>();   //顯示TeamLogo
        g_ITeamLogo.color = color;
        g_fTeamLogoAlpha = 0;

        g_ILogo = transform.FindChild( "ILogo" ).GetComponent<Image>();   //標題圖
        g_ILogo.color = color;
        UpdateLogoLanguage();

        g_TVersion = transform.FindChild( "Version" ).GetComponent<Text>();//版本
        g_TVersion.color = color;

        //舊右側UI
        Transform BG = transform.FindChild( "BG" );
        g_IBGBlack = BG.FindChild( "Black" ).GetComponent<Image>();//黑底
        g_IBGBlack.color = new Color( 0, 0, 0, 0 );

        g_IBGObj[0] = BG.FindChild( "FrameLU" ).GetComponent<Image>();
        g_IBGObj[1] = BG.FindChild( "FrameRU" ).GetComponent<Image>();
        g_IBGObj[2] = BG.FindChild( "FrameLB" ).GetComponent<Image>();
        g_IBGObj[3] = BG.FindChild( "FrameRB" ).GetComponent<Image>();
        g_IBGObj[4] = BG.FindChild( "LBack" ).GetComponent<Image>();
        g_IBGObj[5] = BG.FindChild( "RBack" ).GetComponent<Image>();
        for(int i = 0; i < g_IBGObj.Length; i++){
            g_IBGObj[i].color = color;
        }

        //黑背景
        g_IBlackBase = transform.FindChild( "BlackBase" ).GetComponent<Image>();
        // The cover starts fully opaque and enabled, so nothing shows until BlackScreenFadeOut
        // turns it off.
        g_IBlackBase.color = new Color( 0, 0, 0, g_fBalckBaseAlpha = 1 );
        g_IBlackBase.gameObject.SetActive( g_bBlackBaseEnable = true );

        //=======================================================================

        g_IPABBG = transform.FindChild( "IPressAnyButtonBG" ).GetComponent<Image>();//按鈕背景
        g_TPAB = transform.FindChild( "TPressAnyButton" ).GetComponent<Text>();    //按鈕文字
        g_TPAB02 = transform.FindChild( "TPressAnyButton02" ).GetComponent<Text>(); 
        g_IPABBG.color = g_TPAB.color = g_TPAB02.color = new Color( 1, 1, 1, g_fPABAlpha = 0 );
        g_iPABStatus = 0;
        g_fPABSize = 1;
        //=======================================================================

        g_ButtonGroup01 = transform.FindChild( "ButtonGroup01" ).GetComponent<RectTransform>();//取得子物件
        if(g_ButtonGroup01 != null){
            g_BGroup01[0] = g_ButtonGroup01.FindChild( "BNewGame" ).GetComponent<UIButton>();
            g_BGroup01[1] = g_ButtonGroup01.FindChild( "BLoadGame" ).GetComponent<UIButton>();
            g_BGroup01[2] = g_ButtonGroup01.FindChild( "BOption" ).GetComponent<UIButton>();
            g_BGroup01[3] = g_ButtonGroup01.FindChild( "BStaff" ).GetComponent<UIButton>();
            g_BGroup01[4] = g_ButtonGroup01.FindChild( "BQuit" ).GetComponent<UIButton>();
            for(int i = 0; i < g_BGroup01.Length; i++){
                g_BGroup01[i].InitData( g_System );
                g_BGroup01[i].SetColor( color );
                // Neighbours wrap around: button 0's up is button 4 (Quit), and button 4's down is
                // button 0.
                int k = i - 1;
                if(k < 0){
                    k = g_BGroup01.Length - 1;
                }
                int j = i + 1;
                if(j >= g_BGroup01.Length){
                    j = 0;
                }
                g_BGroup01[i].SetUpButton( g_BGroup01[k] );
                g_BGroup01[i].SetDownButton( g_BGroup01[j] );
                // Left and right point to the button itself, so horizontal input keeps the current
                // selection.
                g_BGroup01[i].SetLeftButton( g_BGroup01[i] );
                g_BGroup01[i].SetRightButton( g_BGroup01[i] );
            }
            // The menu stays hidden until InitStatus enters Controller.
            g_ButtonGroup01.gameObject.SetActive( g_bBGroup01Enable = false );
        }
        //===================
        g_SelectRt = transform.FindChild( "SelectBase" ).GetComponent<RectTransform>();
        g_SelectBaseL = g_SelectRt.FindChild( "L" ).GetComponent<Image>();
        g_SelectBaseR = g_SelectRt.FindChild( "R" ).GetComponent<Image>();
        g_fSelectBaseAlpha = 0;
        g_bSelectBase = false;
        //================================================
        g_fHideAlpha = 1;

        // Loading text starts invisible and fades in only while a save page request waits for the
        // thread.
        g_TLoadSaveData = transform.FindChild( "LoadSaveData" ).GetComponent<Text>();
        g_TLoadSaveData.color = new Color( 1, 1, 1, g_fLoadSaveDataAlpha = 0 );

        //==============================================================
        InitStatus( TitleStatus.StartBalckScreen );
    }

    /// <summary>
    /// Order matters: g_bCurosrOn is cleared before StatusUpdate, so SetCursorOn can set it, and
    /// the edge test below then sees this frame's result.
    /// </summary>
    void Update () {
        g_fDeltaTime = g_TM.GetDeltaTime();
        g_bCurosrOn = false;

        BlackScreenUpdate( g_bBlackBaseEnable );

        StatusUpdate();

        //選單框照
        if(g_bSelectBase){
            // Exponential approach with t = dt*10; at dt 0.016 the alpha goes from 0 to 0.16 on
            // the first frame, and each later frame closes 16% of the gap.
            g_fSelectBaseAlpha = Mathf.Lerp( g_fSelectBaseAlpha, 1, g_fDeltaTime * 10.0f );
        }else{
            g_fSelectBaseAlpha = Mathf.Lerp( g_fSelectBaseAlpha, 0, g_fDeltaTime * 10.0f );
        }
        Color color = new Color( 1, 1, 1, g_fSelectBaseAlpha * g_System.GetSystemAlpha() * g_fHideAlpha );
        g_SelectBaseL.color = g_SelectBaseR.color = color;
        // The frame follows the selected button only while a hover is active.
        if(g_bSelectBase && g_SelectIng != null){
            g_SelectRt.anchoredPosition = g_SelectIng.GetPos();
        }

        // ButtonSelect clears g_bPreCursorOn on key navigation, so moving by keys plays the hover
        // sound again when the cursor lands on a button.
        if(!g_bPreCursorOn && g_bCurosrOn){
            g_System.GetSystemSound().PlayButtonSE( SystemUISoundEffect.ButtonSEType.CURSORON );
        }
        g_bPreCursorOn = g_bCurosrOn;

        //讀取存檔
        if(g_bLoadSaveData == false && ( g_bOpenNewSave || g_bOpenLoadSave ) ){
            if(g_fLoadSaveDataAlpha < 1.0f){
                // The target is 1.001 rather than 1, so the Lerp overshoots and the clamp snaps it
                // to exactly 1 instead of creeping toward 1 forever.
                g_fLoadSaveDataAlpha = Mathf.Lerp( g_fLoadSaveDataAlpha, 1.001f, g_fDeltaTime * 5.0f );
                if(g_fLoadSaveDataAlpha > 1.0f){
                    g_fLoadSaveDataAlpha = 1.0f;
                }
                g_TLoadSaveData.color = new Color( 1, 1, 1, g_fLoadSaveDataAlpha );
            }
            g_TLoadSaveData.text = g_sLoadSaveData;
        } else {
            if(g_fLoadSaveDataAlpha > 0.0f){
                // Same overshoot trick toward -0.001, so the fade reaches exactly 0 and stops
                // writing the color.
                g_fLoadSaveDataAlpha = Mathf.Lerp( g_fLoadSaveDataAlpha, -0.001f, g_fDeltaTime * 5.0f );
                if(g_fLoadSaveDataAlpha < 0.0f){
                    g_fLoadSaveDataAlpha = 0.0f;
                }
                g_TLoadSaveData.color = new Color( 1, 1, 1, g_fLoadSaveDataAlpha );
            }
            g_TLoadSaveData.text = g_sLoadSaveData;
        }
        //代開選單
        if(g_bLoadSaveData == true && g_bOpenNewSave){
            g_System.SetSavePageEnable( true, UI_Save.SaveMode.NewSave );
            g_System.GetSavePage().SetSaveFieldData( g_SaveFieldData );
            g_bOpenNewSave = false;
        }
        if(g_bLoadSaveData == true && g_bOpenLoadSave){
            g_System.SetSavePageEnable( true, UI_Save.SaveMode.LoadSave );
            g_System.GetSavePage().SetSaveFieldData( g_SaveFieldData );
            g_bOpenLoadSave = false;
        }
    }

    /// <summary>
    /// Runs exactly one state handler per frame.
    /// </summary>
    private void StatusUpdate(){
        switch(g_Status){
            case TitleStatus.StartBalckScreen:
                StartBalckScreen();
                break;
            case TitleStatus.ShowTeamLogo:        //顯示製作團隊Logo
                ShowTeamLogo();
                break;
            case TitleStatus.FirstGameSelectLanguage: //語言
                FirstGameSelectLanguage();
                break;
            case TitleStatus.BlackScreenFadeOut:   //黑幕淡出
                BlackScreenFadeOut();
                break;
            case TitleStatus.PressAnyButton:         //按任意鍵
                PressAnyButton();
                break;
            case TitleStatus.Controller:            //選單
                Controller();
                break;
        }
    }

    /// <summary>
    /// Sets the state and runs its entry actions; state handlers call it when their timer or
    /// condition ends.
    /// </summary>
    private void InitStatus( TitleStatus Status ){
        g_Status = Status;
        switch(g_Status){
            case TitleStatus.StartBalckScreen:
                g_fWaitTime = 1.0f;
                break;
            case TitleStatus.ShowTeamLogo:
                g_fWaitTime = 2.0f;
                break;
            case TitleStatus.FirstGameSelectLanguage :
                // The language picker opens only when GetIsConficeFile returns false;
                // FirstGameSelectLanguage waits while it stays open.
                if(!g_System.GetIsConficeFile()){
                    g_System.SetSelectLanguageEnable( true );
                }
                g_fWaitTime = 1.0f;
                break;
            case TitleStatus.BlackScreenFadeOut:
                // Starts the cover fade-out, which at 0.5 per second takes 2 seconds, while this
                // state lasts only 0.5 seconds, so the prompt begins under a fading cover.
                g_bBlackBaseEnable = false;
                g_fWaitTime = 0.5f;
                break;
            case TitleStatus.PressAnyButton:
                g_TM.PlayTitleBGM();
                g_iPABStatus = 1;
                // Cosine phase starts at PI, so the pulse formula in PressAnyButton starts the
                // alpha at 0.
                g_fPABCos = Mathf.PI;
                g_TPAB.color = g_IPABBG.color = new Color( 1, 1, 1, g_fPABAlpha );
                g_TPAB02.color = new Color( 1, 1, 1, 0 );
                g_fPABSize = 1;
                g_IPABBG.rectTransform.localScale = g_TPAB.rectTransform.localScale = g_TPAB02.rectTransform.localScale = new Vector3( g_fPABSize, g_fPABSize, 1 );
                break;
            case TitleStatus.Controller:
                g_System.SetCursorEnable( true );
                // The cursor starts on Load Game (index 1), not the first button.
                g_System.SetCursorPos( g_BGroup01[1].GetPos() );
                g_ButtonGroup01.gameObject.SetActive( g_bBGroup01Enable = true );
                break;
        }
    }

    /// <summary>
    /// Holds the cover for the 1 second set on entry.
    /// </summary>
    private void StartBalckScreen(){
        if(g_fWaitTime > 0){
            g_fWaitTime -= g_fDeltaTime;
        } else{
            InitStatus( TitleStatus.ShowTeamLogo );
        }
    }

    /// <summary>
    /// The logo fades in at 2 per second (0.5 s) during the 2 second timer, then fades out at the
    /// same rate, and only at alpha 0 moves on.
    /// </summary>
    private void ShowTeamLogo(){
        if(g_fWaitTime > 0){
            g_fWaitTime -= g_fDeltaTime;
            if(g_fTeamLogoAlpha < 1.0f){
                g_fTeamLogoAlpha += g_fDeltaTime * 2.0f;
                if(g_fTeamLogoAlpha > 1.0f){
                    g_fTeamLogoAlpha = 1.0f;
                }
                g_ITeamLogo.color = new Color(1, 1, 1, g_fTeamLogoAlpha );
            }
        } else {
            if(g_fTeamLogoAlpha > 0.0f){
                g_fTeamLogoAlpha -= g_fDeltaTime * 2.0f;
                if(g_fTeamLogoAlpha < 0.0f){
                    g_fTeamLogoAlpha = 0.0f;
                }
                g_ITeamLogo.color = new Color(1, 1, 1, g_fTeamLogoAlpha );
            }else{
                InitStatus( TitleStatus.FirstGameSelectLanguage );
            }
        }
    }
    //選語言
    private void FirstGameSelectLanguage(){
        // The timer is paused while the language picker is open.
        if(!g_System.GetSelectLanguageEnable()){
            if(g_fWaitTime > 0){
                g_fWaitTime -= g_fDeltaTime;
            } else{
                InitStatus( TitleStatus.BlackScreenFadeOut );
            }
        }
    }
    //等待淡出
    private void BlackScreenFadeOut(){
        if(g_fWaitTime > 0){
            g_fWaitTime -= g_fDeltaTime;
        } else{
            InitStatus( TitleStatus.PressAnyButton );
        }
    }
    //背景淡出、點下任意鍵
    private void PressAnyButton(){
        //等待按下任意鍵
        if(g_iPABStatus == 1){
            // Alpha = cos(phase)*0.5+0.5 stays between 0 and 1; the phase grows 5 radians per
            // second, so one pulse lasts about 1.26 seconds.
            g_fPABAlpha = Mathf.Cos( g_fPABCos ) * 0.5f + 0.5f;
            g_fPABCos += g_fDeltaTime * g_fPABSpeed01;
            // Any key press freezes the prompt at full alpha and starts a 1 second dismissal.
            if(Input.anyKeyDown){
                g_System.GetSystemSound().PlayButtonSE( SystemUISoundEffect.ButtonSEType.PRESSANYBUTTON );
                g_iPABStatus = 2;
                g_fWaitTime = 1.0f;
                g_fPABAlpha = 1.0f;
                g_fPABSize = 1.0f;
            }
        } else if(g_iPABStatus == 2){//提示消失
            // Both Lerps use t = dt*30/15 = dt*2; the size target 30/(30/1.5) is 1.5, so the echo
            // text grows toward 1.5x while the prompt fades.
            g_fPABAlpha = Mathf.Lerp( g_fPABAlpha, 0, g_fDeltaTime * g_fPABSpeed02 / 15 );
            g_fPABSize = Mathf.Lerp( g_fPABSize, g_fPABSpeed02 / ( 30 / 1.5f ), g_fDeltaTime * g_fPABSpeed02 / 15 );
            if(g_fWaitTime > 0){
                g_fWaitTime -= g_fDeltaTime;
            } else{
                // When the second runs out, the prompt is forced to alpha 0 before the menu takes
                // over.
                g_iPABStatus = 0;
                g_fPABAlpha = 0;
                InitStatus( TitleStatus.Controller );
            }
        }

        //UI淡出
        float fAlpha = g_System.GetSystemAlpha();
        // Mirrors the fade code in Controller, but here both menu alphas fall with t = dt*6, so
        // returning from the menu by cancel fades it out.
        Color color = new Color( 1, 1, 1, g_fBGroup01Alpha * g_fHideAlpha * fAlpha );
        //左側按鈕
        for(int i = 0; i < g_BGroup01.Length; i++){
            g_BGroup01[i].SetColor( color );
        }
        g_ILogo.color = color;
        g_TVersion.color = color;

        //右側UI
        Color bgColor = new Color( 1, 1, 1, g_fBGroup01Alpha * fAlpha );
        for(int i = 0; i < g_IBGObj.Length; i++){
            g_IBGObj[i].color = bgColor;
        }
        g_IBGBlack.color = new Color( 0, 0, 0, g_fBGroup01Alpha * fAlpha * 0.95f );

        g_fBGroup01Alpha = Mathf.Lerp( g_fBGroup01Alpha, 0, g_fDeltaTime * g_fPABSpeed02 / 5 );
        g_fHideAlpha = Mathf.Lerp( g_fHideAlpha, 0, g_fDeltaTime * g_fPABSpeed02 / 5 );

        g_IPABBG.color = new Color( 1, 1, 1, g_fPABAlpha * 0.6f );
        g_TPAB.color = new Color( 1, 1, 1, g_fPABAlpha );
        g_TPAB02.color = new Color( 1, 1, 1, g_fPABAlpha );
        // Only the second text is scaled, so it expands over the still first text as an echo.
        g_TPAB02.rectTransform.localScale = new Vector3( g_fPABSize, g_fPABSize, 1 );
    }

    //標題選單畫面
    private void Controller(){
        //UI淡出
        float fAlpha = g_System.GetSystemAlpha();
        Color color = new Color( 1, 1, 1, g_fBGroup01Alpha * g_fHideAlpha * fAlpha );
        //左側按鈕
        for(int i = 0; i < g_BGroup01.Length; i++){
            g_BGroup01[i].SetColor( color );
        }
        g_ILogo.color = color;
        g_TVersion.color = color;

        //右側UI
        Color bgColor = new Color( 1, 1, 1, g_fBGroup01Alpha * fAlpha );
        for(int i = 0; i < g_IBGObj.Length; i++){
            g_IBGObj[i].color = bgColor;
        }
        g_IBGBlack.color = new Color( 0, 0, 0, g_fBGroup01Alpha * fAlpha * 0.95f );
       
        //選單開啟中，菜單淡出
        if(g_System.GetOptionMenuEnable() ||
            g_System.GetSavePageEnable() ||
            g_System.GetStaff() ||
            g_bOpenLoadSave ||
            g_bOpenNewSave
            ){
            // Lerping stops once the alpha is below 0.001; above 0.999 the fade-in likewise stops.
            if(g_fHideAlpha > 0.001f){
                g_fHideAlpha = Mathf.Lerp( g_fHideAlpha, 0, g_fDeltaTime * 6.0f );
            }
            return;
        }
        //菜單淡入
        else if(g_fHideAlpha < 0.999f){
            g_fHideAlpha = Mathf.Lerp( g_fHideAlpha, 1, g_fDeltaTime * 6.0f );
        }

        //控制按鈕淡入淡出
        if(g_bBGroup01Enable){
            g_fBGroup01Alpha = Mathf.Lerp( g_fBGroup01Alpha, 1, g_fDeltaTime * 6.0f );
        } else {
            // When disabled, the group fades out and is deactivated once the alpha is snapped to
            // 0.
            if(g_fBGroup01Alpha > 0.0f){
                g_fBGroup01Alpha = Mathf.Lerp( g_fBGroup01Alpha, 0, g_fDeltaTime * 6.0f );
                if(g_fBGroup01Alpha < 0.001f){
                    g_fBGroup01Alpha = 0.0f;
                    g_ButtonGroup01.gameObject.SetActive( false );
                }
            }
        }

        // The hover test uses the system cursor, which ButtonSelect also moves, so key and mouse
        // selection share one path.
        SetCursorOn( g_System.GetCursorPos() );

        if(GameInput.GetSubmitKeyDown()){
            KeyDownSubmit();
        }

        ButtonSelect();
        // Cancel clears pending save requests, hides the cursor and re-enters the press-any-button
        // prompt, which fades the menu out.
        if(GameInput.GetCancelKeyDown() || GameInput.GetOptionKeyDown( false )){
            g_System.GetSystemSound().PlayWindowSE( SystemUISoundEffect.WindowSEType.BACK );
            g_bOpenNewSave = g_bOpenLoadSave = false;
            g_System.SetCursorEnable( false );
            InitStatus( TitleStatus.PressAnyButton );
        }
    }
    //黑幕淡入淡出
    private void BlackScreenUpdate( bool bEnable ){
        if(bEnable){
            if(g_fBalckBaseAlpha < 1.0f){
                g_fBalckBaseAlpha += g_fDeltaTime * 0.5f;
                if(g_fBalckBaseAlpha > 1.0f){
                    g_fBalckBaseAlpha = 1.0f;
                }
                g_IBlackBase.color = new Color(0, 0, 0, g_fBalckBaseAlpha );
            }
        } else {
            if(g_fBalckBaseAlpha > 0.0f){
                g_fBalckBaseAlpha -= g_fDeltaTime* 0.5f;
                if(g_fBalckBaseAlpha < 0.0f){
                    g_fBalckBaseAlpha = 0.0f;
                }
                g_IBlackBase.color = new Color( 0, 0, 0, g_fBalckBaseAlpha );
            }
        }
    }
    //===============================================================UI選取動作
    public void SetCursorOn( Vector2 Pos ){//判斷滑鼠抵達位置
        g_bSelectBase = false;
        if(g_bBGroup01Enable){
            for(int i = 0; i < g_BGroup01.Length; i++){
                if(g_BGroup01[i].GetIsCursorOn( Pos )){
                    g_SelectIng = g_BGroup01[i];
                    g_bSelectBase = true;
                    g_bCurosrOn = true;
                }
            }
        }
    }

    /// <summary>
    /// Each button's confirm is checked on its own. New Game and Load Game only raise request flags
    /// that Update acts on after loading; Quit plays its sound and then calls Application.Quit.
    /// </summary>
    public void KeyDownSubmit(){
        if(g_bBGroup01Enable){
            if(g_BGroup01[0].GetIsConfirm()){
                g_bOpenNewSave = true;
                g_System.GetSystemSound().PlayWindowSE( SystemUISoundEffect.WindowSEType.OPTION );
            }
            if(g_BGroup01[1].GetIsConfirm()){
                g_bOpenLoadSave = true;
                g_System.GetSystemSound().PlayWindowSE( SystemUISoundEffect.WindowSEType.OPTION );
            }
            if(g_BGroup01[2].GetIsConfirm()){
                g_System.GetSystemSound().PlayWindowSE( SystemUISoundEffect.WindowSEType.OPTION );
                g_System.SetOptionMenuEnable( true, true );
            }
            if(g_BGroup01[3].GetIsConfirm()){
                g_System.GetSystemSound().PlayWindowSE( SystemUISoundEffect.WindowSEType.OPTION );
                g_System.SetStaff( true );
            }
            if(g_BGroup01[4].GetIsConfirm()){
                g_System.GetSystemSound().PlayButtonSE( SystemUISoundEffect.ButtonSEType.APPLY );
                Application.Quit();
            }
        }
    }
    //按鈕上下左右行為
    private void ButtonSelect(){
        if(GameInput.GetOptionSelectUp( g_fDeltaTime )){
            g_bPreCursorOn = false;
            UIButton ButtonUp = null;
            if(g_SelectIng == null){
                ButtonUp = g_BGroup01[0];
            } else {
                ButtonUp = g_SelectIng.GetUpButton();
            }
            if(ButtonUp != null){
                g_SelectIng = ButtonUp;
                g_System.SetCursorPos( g_SelectIng.GetPos() );
            }
        }

        if(GameInput.GetOptionSelectDown( g_fDeltaTime )){
            g_bPreCursorOn = false;
            UIButton ButtonDown = null;
            if(g_SelectIng == null){
                ButtonDown = g_BGroup01[0];
            } else {
                ButtonDown = g_SelectIng.GetDownButton();
            }
            if(ButtonDown != null){
                g_SelectIng = ButtonDown;
                g_System.SetCursorPos( g_SelectIng.GetPos() );
            }
        }
        if(GameInput.GetOptionSelectLeft( g_fDeltaTime )){
            g_bPreCursorOn = false;
            UIButton ButtonLeft = null;
            if(g_SelectIng == null){
                ButtonLeft = g_BGroup01[0];
            } else {
                ButtonLeft = g_SelectIng.GetLeftButton();
            }
            if(ButtonLeft != null){
                g_SelectIng = ButtonLeft;
                g_System.SetCursorPos( g_SelectIng.GetPos() );
            }
        }

        if(GameInput.GetOptionSelectRight( g_fDeltaTime )){
            g_bPreCursorOn = false;
            UIButton ButtonRight = null;
            if(g_SelectIng == null){
                ButtonRight = g_BGroup01[0];
            } else {
                ButtonRight = g_SelectIng.GetRightButton();
            }
            if(ButtonRight != null){
                g_SelectIng = ButtonRight;
                g_System.SetCursorPos( g_SelectIng.GetPos() );
            }
        }
    }

    /// <summary>
    /// Out-of-range indices are ignored; otherwise only the cursor moves, and the highlight follows
    /// through SetCursorOn.
    /// </summary>
    public void SetCursorPosButton( int i ){
        if(i < 0 || i >= g_BGroup01.Length){
            return;
        }
        g_System.SetCursorPos( g_BGroup01[i].GetPos() );
    }

    /// <summary>
    /// i is a 0-based index into the nine slots; only the loaded flag is cleared, and the other
    /// fields keep their values.
    /// </summary>
    public void DeleteSaveFile( int i ){
        g_SaveFieldData[i].g_bLoadData = false;
    }

    /// <summary>
    /// Returns early until InitData has found the logo. The int in Config is cast to
    /// SystemLanguage; Japanese gets LogoJp, while Traditional Chinese, English and every other
    /// language get LogoEn.
    /// </summary>
    public void UpdateLogoLanguage(){
        if(g_ILogo == null){
            return;
        }
        SystemLanguage language = (SystemLanguage)Config.iSystemLanguage;
        switch(language){
            case SystemLanguage.ChineseTraditional:
                g_ILogo.sprite = LogoEn;
                break;
            default:
            case SystemLanguage.English:
                g_ILogo.sprite = LogoEn;
                break;
            case SystemLanguage.Japanese:
                g_ILogo.sprite = LogoJp;
                break;
        }
    }
}
