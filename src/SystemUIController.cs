/*
 * Owns every system UI panel and acts as their single entry point. InitData finds each panel as a
 * named child of this object and hands it a back-reference to this controller. Each frame, Update
 * works out which device produced the last key or axis press, flips GameInput.bInputKeyboard
 * between keyboard and joystick, and refreshes the prompt sprites that depend on it. It then moves
 * the on-screen cursor image and fades a dim background and glass distortion in or out. Update
 * relies on InitData having run first, and SetMust supplies the scene-level references that the
 * getters hand back to other code.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

// 遊戲中的所有UI系統只能由他做控制，不得額外用來控制
// 檢測是否使用鍵盤或是搖桿
// 管理語系接口

// 請不要在Start()中讀取此物件，因為初始的順位關係，UI Awake()與Start()會跑比我先
// 請在外部先執行SetMust()

public class SystemUIController : MonoBehaviour {
    /// <summary>
    /// Created only in InitData, so GetSystemUILanguage returns null before that call.
    /// </summary>
    private SystemUILanguage    g_Language = null;

    // 導入物件的參照
    private SceneManager        g_SM;
    /// <summary>
    /// These references are filled only by SetMust (or SetTitleBGM for the BGM), so they stay null
    /// until then; Update null-checks g_UIController for that reason.
    /// </summary>
    private WizardGirlManage    g_WGM;
    private SceneBGMController  g_BGMController;
    private PlayerCamera        g_PlayerCamera;
    private UIController        g_UIController;

    // 可調整的解析度
    private List<Resolution> g_ResolutionList;

    // 背景陰暗
    private Image   g_Background;
    /// <summary>
    /// g_bBackgroundEnable is the requested state, while g_fBackgroundAlpha is the animated value
    /// that Update moves between 0 and about 0.95.
    /// </summary>
    private bool    g_bBackgroundEnable;
    private float   g_fBackgroundAlpha;
    private GameObject  g_Glass;
    private Material g_MatGlass;

    // 鼠標
    private RectTransform   g_rtCursor;
    private Image           g_ICursor;
    /// <summary>
    /// g_bCursor says whether the cursor image is active. g_fCursorX/Y are its anchored position,
    /// kept within ±960 by ±540. g_bHideCursor starts true, so the cursor stays transparent until
    /// analog cursor input is seen.
    /// </summary>
    private bool            g_bCursor;
    private float           g_fCursorX;
    private float           g_fCursorY;
    private bool            g_bHideCursor = true;
    private const float     g_fDefaultCursorSpeed = 20.0f;
    private float           g_fCursorAlpha;

    // 各系統UI
    private UIPauseMenu         g_Pause;            // 暫停與一般選單
    private UIDeadMenu          g_Dead;             // 死亡選單
    private UIScriptMenu        g_ScriptMenu;       // 劇情選單與人物對話框
    private UIPassiveEventPrompt g_PassiveEvent;     // 照相(是否截圖)、睡眠(存檔)等系統提示
    private UIOptionMenu        g_Option;           // 設定菜單
    private ControllerImage     g_ColImg;           // 鍵盤與搖桿提示
    private UI_Save             g_Save;             // 存取檔案
    private UIPrompt            g_Prompt;           // 遊戲內UI提示
    private UISelectDifficult   g_SelectDifficult;  // 難度選擇
    private UIConfirmWindow     g_Confirm;          // 讀取新檔案
    private UIStaff             g_Staff;            // 劇組列表
    private UISelectLanguage    g_SelectLanguage;   // 語系選擇
    private UISwitchScene       g_SwitchScene;      // 進行場景切換
    private SystemUISoundEffect g_Sound;

    /// <summary>
    /// Cached from Time.deltaTime at the top of Update so that CursorUpdate and the fade use the
    /// same frame time.
    /// </summary>
    private float   g_fDeltaTime;
    /// <summary>
    /// Multiplier applied to the background alpha; InitData sets it to 1.
    /// </summary>
    private float   g_fSystemAlpha;
    /// <summary>
    /// The Set...Enable methods raise this when opening a panel but never lower it when closing;
    /// only SetOpenOptionIng clears it.
    /// </summary>
    private bool    g_bOpenOptionIng; // 當有開啟其他暫停選單時在來設置

	/// <summary>
	/// Left empty; all setup happens in InitData, which is called from outside.
	/// </summary>
	private void Start () {
    }

    /// <summary>
    /// Must run once before Update, because Update and the panel methods dereference the children
    /// found here by name. If a named child is missing, the component lookup fails.
    /// </summary>
    public void InitData() {

        // 紀錄所有支援的解析度
        g_ResolutionList = new List<Resolution>();
        Resolution[] AllResolutions = Screen.resolutions;

        for (int i = 0; i < AllResolutions.Length; ++i) {

            // Keeps only exact 16:9 modes: 1920/16*9 = 1080 passes, while 1280x1024 gives 720 ≠
            // 1024 and is dropped.
            if (AllResolutions[i].width / 16.0f * 9.0f == AllResolutions[i].height) { // 過濾胡亂的解析度

                // Heights under 720 count as already present, so 1024x576 is skipped. The inner
                // loop keeps only the first mode found for each height, so modes that differ only
                // in other fields do not repeat.
                bool bHasSame = AllResolutions[i].height < 720;
                for (int j = 0; j < g_ResolutionList.Count; ++j) {
                    // 寬度除16 * 9 == 高度
                    if (g_ResolutionList[j].height == AllResolutions[i].height) {
                        bHasSame = true;
                    }
                }

                if (!bHasSame) {
                    g_ResolutionList.Add(AllResolutions[i]);
                }
            }
        }
        // 紀錄所有支援的解析度

        // 初始化語言文字物件
        g_Language = new SystemUILanguage();
        g_Language.InitData(this);

        g_Sound = GetComponent<SystemUISoundEffect>();
        g_Sound.InitData();

        // 初始化暗色背景
        g_Background = transform.FindChild("Background").GetComponent<Image>();
        g_Background.color = new Color(1.0f, 1.0f, 1.0f, g_fBackgroundAlpha = 0.0f);
        g_Background.gameObject.SetActive(g_bBackgroundEnable = false);
        g_Glass = transform.FindChild("Glass").gameObject;
        g_MatGlass = g_Glass.GetComponent<Image>().material;
        g_MatGlass.SetFloat("_Distortion", 0.0f);
        g_Glass.SetActive(false);

        // 初始化鼠標
        g_rtCursor = transform.FindChild("Cursor").GetComponent<RectTransform>();
        g_rtCursor.gameObject.SetActive(g_bCursor = false);
        g_ICursor = g_rtCursor.GetComponent<Image>();
        // The hardware cursor is confined and hidden; the "Cursor" child image is drawn in its
        // place.
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible   = false;

        // 初始控制器提示
        g_ColImg = transform.FindChild("CheckControllerKeyDown").GetComponent<ControllerImage>();
        g_ColImg.InitData(this);

        // 初始化遊戲提示
        g_Prompt = transform.FindChild("Prompt").GetComponent<UIPrompt>();
        g_Prompt.InitData(g_ColImg,this);

        // 初始化各項UI
        g_Pause = transform.FindChild("PauseMenu").GetComponent<UIPauseMenu>();
        g_Pause.InitData(this);
        g_Dead = transform.FindChild("DeadMenu").GetComponent<UIDeadMenu>();
        g_Dead.InitData(this);
        g_ScriptMenu = transform.FindChild("ScriptMenu").GetComponent<UIScriptMenu>();
        g_ScriptMenu.InitData(this);
        g_PassiveEvent = transform.FindChild("PassiveEventPrompt").GetComponent<UIPassiveEventPrompt>();
        g_PassiveEvent.InitData(this);
        g_Staff = transform.FindChild("Staff").GetComponent<UIStaff>();
        g_Staff.InitData(this);

        g_Confirm = transform.FindChild("ConfirmWindow").GetComponent<UIConfirmWindow>();
        g_Confirm.InitData(this);

        g_Option = transform.FindChild("OptionMenu").GetComponent<UIOptionMenu>();
        g_Option.InitData(this);
        g_Save = transform.FindChild("SavePage").GetComponent<UI_Save>();
        g_Save.InitData(this);
        g_SelectDifficult = transform.FindChild("SelectDifficult").GetComponent<UISelectDifficult>();
        g_SelectDifficult.InitData(this);
        g_SelectLanguage = transform.FindChild("SelectLanguage").GetComponent<UISelectLanguage>();
        g_SelectLanguage.InitData(this);
        g_SwitchScene = transform.FindChild("SwitchScene").GetComponent<UISwitchScene>();
        g_SwitchScene.InitData(this);

        // No panel counts as open after initialization, and the background is drawn at full system
        // alpha.
        g_bOpenOptionIng = false;
        g_fSystemAlpha = 1.0f;
    }
	
	/// <summary>
	/// Runs input-device detection first, then cursor movement, then the background fade.
	/// </summary>
	void Update ()
    {
        g_fDeltaTime = Time.deltaTime;

        // 檢測是否輸入控制器
        // 檢查他與鍵盤的比對
        int nGetKeyID = -1;

        // 檢查鍵盤有被按到
        if (Input.anyKeyDown) {
            
            // 迴圈找到有按的鍵是誰
            foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode))) {
                if (Input.GetKeyDown(key)) {
                    nGetKeyID = (int)key;
                    break;
                }
            }
        }

        // 檢查有按的搖桿與滑鼠鍵是誰
        else {
            // With no keyboard key down, GameInput supplies an ID for a joystick or mouse press; a
            // negative result leaves nothing to handle.
            nGetKeyID = GameInput.GetAxisKeyDownID();
        }

        if (nGetKeyID >= 0) {

            // Any detected press re-confines and hides the hardware cursor.
            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = false;

            // 偵測是否由鍵盤改成搖桿輸入
            if (GameInput.bInputKeyboard) {
                if (GameInput.CheckIsJoystickKey(nGetKeyID)) {
                    GameInput.bInputKeyboard = false;

                    // 遊戲內鍵盤搖桿提示
                    if (g_UIController != null) {
                        g_UIController.UpdatePassiveEventButtonSprite();
                        g_UIController.UpdateItemFastKey();
                    }
                    
                    g_Prompt.SetController(true);
                    g_Prompt.UpdateSprite();

                    g_Option.SetIsController(true);
                    g_Save.SetIsController(true);
                    g_PassiveEvent.UpdateSprite();
                }
            }
            else if (GameInput.CheckIsKeyboardMouseKey(nGetKeyID)){
                GameInput.bInputKeyboard = true;

                // 遊戲內鍵盤搖桿提示
                if (g_UIController != null) {
                    g_UIController.UpdatePassiveEventButtonSprite();
                    g_UIController.UpdateItemFastKey();
                }

                g_Prompt.SetController(false);
                g_Prompt.UpdateSprite();

                g_Option.SetIsController(false);
                g_Save.SetIsController(false);
                g_PassiveEvent.UpdateSprite();
            }
        }

        CursorUpdate();

        // 背景逐漸消失動畫
        if (g_bBackgroundEnable)
        {
            if (g_fBackgroundAlpha < 0.95f)
            {
                g_fBackgroundAlpha = Mathf.Lerp(g_fBackgroundAlpha, 0.951f, g_fDeltaTime * 10.0f);
                // The system alpha is applied only on frames where the fade is moving, so a new
                // SetSystemAlpha value shows on the next fade step.
                g_Background.color = new Color(1.0f, 1.0f, 1.0f, g_fBackgroundAlpha * g_fSystemAlpha);
                // Distortion follows the alpha times 10, topping out near 9.5.
                g_MatGlass.SetFloat("_Distortion",g_fBackgroundAlpha * 10.0f);
            }
        }
        else if (g_fBackgroundAlpha > 0.001)
        {
            g_fBackgroundAlpha = Mathf.Lerp(g_fBackgroundAlpha, 0.0f, g_fDeltaTime * 10.0f);
            g_Background.color = new Color(1.0f, 1.0f, 1.0f, g_fBackgroundAlpha * g_fSystemAlpha);
            g_MatGlass.SetFloat("_Distortion", g_fBackgroundAlpha * 10.0f);
        }
        else
        {
            g_fBackgroundAlpha = 0.0f;
            // The dim Image and the glass object that SetBackgroundEnable turned on are both
            // deactivated once the fade has finished.
            g_Background.gameObject.SetActive(false);
            g_Glass.SetActive(false);

        }
	}

    // 設置UI整體顏色透明值
    public void SetSystemAlpha(float fAlpha) { g_fSystemAlpha = fAlpha; }
    public float GetSystemAlpha() { return g_fSystemAlpha; }

    // 背景陰暗的設置接口
    public void SetBackgroundEnable(bool bEnable) {

        g_bBackgroundEnable = bEnable;

        if (g_bBackgroundEnable) {
           
            if (!g_Background.gameObject.activeSelf) {
                g_Background.gameObject.SetActive(true);
            }

            if (!g_Glass.activeSelf) {
                g_Glass.SetActive(true);
            }
        }
    }

    // 游標相關的接口
    private void CursorUpdate()
    {
        // 檢測如果玩家按方向鍵是否就隱藏滑鼠
        if (GameInput.GetOptionSelectUp(g_fDeltaTime) ||
            GameInput.GetOptionSelectDown(g_fDeltaTime) ||
            GameInput.GetOptionSelectLeft(g_fDeltaTime) ||
            GameInput.GetOptionSelectRight(g_fDeltaTime))
        {
            g_bHideCursor = true;
        }
        else if (GameInput.GetCursorX() != 0.0f || GameInput.GetCursorY() != 0.0f)
        {
            g_bHideCursor = false;
        }

        if (g_bCursor)
        {
            // 左右搖桿微調滑鼠
            if (g_bHideCursor)
            {
                // Fading out, the stepped value is overwritten with 0 in the same assignment, so
                // the stored and displayed alpha both become 0 that frame.
                if (g_fCursorAlpha > 0.0f)
                {
                    g_fCursorAlpha -= g_fDeltaTime * g_fDefaultCursorSpeed;
                    if (g_fCursorAlpha < 0.0f)
                    {
                        g_fCursorAlpha = 0.0f;
                    }

                    g_ICursor.color = new Color(1.0f, 1.0f, 1.0f, g_fCursorAlpha = 0.0f);
                }
            }
            else if (g_fCursorAlpha < 1.0f)
            {

                // Fading in, the value is likewise stored and displayed as 1 in the same frame.
                g_fCursorAlpha += g_fDeltaTime * g_fDefaultCursorSpeed;
                if (g_fCursorAlpha > 1.0f)
                {
                    g_fCursorAlpha = 1.0f;
                }

                g_ICursor.color = new Color(1.0f, 1.0f, 1.0f, g_fCursorAlpha = 1.0f);
            }

            // Raw GameInput cursor deltas are added each frame without deltaTime scaling, then
            // clamped to a 1920x1080 area centred on the anchor; for example, 955 + 10 becomes
            // 960.
            g_fCursorX += GameInput.GetCursorX();
            g_fCursorX = Common.Clamp(g_fCursorX, -960.0f, 960.0f);

            g_fCursorY += GameInput.GetCursorY();
            g_fCursorY = Common.Clamp(g_fCursorY, -540.0f, 540.0f);


            // The position keeps updating even while the cursor is transparent.
            g_rtCursor.anchoredPosition = new Vector2(g_fCursorX, g_fCursorY);
        }
    }
    /// <summary>
    /// Does nothing when the state is unchanged. Enabling recentres the cursor at (0,0) and sets
    /// its alpha from the current hide flag.
    /// </summary>
    public void SetCursorEnable(bool bEnable)
    {
        if (g_bCursor == bEnable)
        {
            return;
        }

        g_rtCursor.gameObject.SetActive(g_bCursor = bEnable);
        if (g_bCursor)
        {
            g_rtCursor.anchoredPosition = new Vector2(g_fCursorX = 0.0f, g_fCursorY = 0.0f);
            if (g_bHideCursor)
            {
                g_ICursor.color = new Color(1.0f, 1.0f, 1.0f, g_fCursorAlpha = 0.0f);
            }
            else
            {
                g_ICursor.color = new Color(1.0f, 1.0f, 1.0f, g_fCursorAlpha = 1.0f);
            }
        }
    }
    public bool GetCursorEnable() { return g_bCursor; }
    /// <summary>
    /// Stores the position only; the RectTransform moves on the next CursorUpdate, and only if the
    /// cursor is enabled.
    /// </summary>
    public void SetCursorPos(Vector2 Pos) { g_fCursorX = Pos.x; g_fCursorY = Pos.y; }
    /// <summary>
    /// Returns (0,0) whenever the cursor is disabled, whatever position is stored.
    /// </summary>
    public Vector2 GetCursorPos() { if (g_bCursor) { return new Vector2(g_fCursorX, g_fCursorY); } return new Vector2(0.0f, 0.0f); }
    public bool GetIsHideCursor() { return g_bHideCursor; }

    // 暫停菜單
    public void SetPauseMenuEnable(bool bEnable) {
        // Opening raises g_bOpenOptionIng; closing leaves it set.
        if (bEnable)
            g_bOpenOptionIng = true;
        g_Pause.SetEnable(bEnable);
    }

    // 設定訂選單
    public void SetOptionMenuEnable(bool bEnable, bool bTitleScene = false) { 
        if(bEnable)
            g_bOpenOptionIng = true;
        g_Option.SetEnable(bEnable, bTitleScene); 
    }
    public bool GetOptionMenuEnable() { return g_Option.GetEnable(); }
    public UIOptionMenu GetOptionMenu() { return g_Option; }
    public bool GetIsConficeFile() { return g_Option.GetInitIsFile(); }

    // 死亡選單
    public void SetDeadMenuEnable(bool bEnable) { g_Dead.SetEnable(bEnable);  }

    // 劇情選單
    public void SetScriptMenuEnable(bool bEnable) { 
        if (bEnable)
            g_bOpenOptionIng = true;
        g_ScriptMenu.SetEnable(bEnable); 
    }
    public bool GetScriptMenuEnable() { return g_ScriptMenu.GetEnable(); }

    // 專用選單系統
    public void SetPassiveEventPrompt(bool bEnable, UIPassiveEventPrompt.PromptType Type = UIPassiveEventPrompt.PromptType.NULL) {
        if (bEnable)
            g_bOpenOptionIng = true;
        g_PassiveEvent.SetEnable(bEnable, Type);
    }
    public bool GetPassiveEventPrompt() { return g_PassiveEvent.GetEnable(); }

    // 人員列表
    public void SetStaff(bool bEnable) {
        if (bEnable)
            g_bOpenOptionIng = true;
        g_Staff.SetEnable(bEnable); 
    }   
    public bool GetStaff() { return g_Staff.GetEnable(); }

    //  新舊檔案畫面
    public void SetSavePageEnable(bool bEnable, UI_Save.SaveMode Mode) { 
        if(bEnable)
            g_bOpenOptionIng = true;
        g_Save.SetEnable(bEnable,Mode); 
    }
    public bool GetSavePageEnable() { return g_Save.GetEnable(); }
    public UI_Save GetSavePage() { return g_Save; }

    // 選擇難度
    public void SetSelectDifficultEnable(bool bEnable) {
        if (bEnable)
            g_bOpenOptionIng = true;
        g_SelectDifficult.SetEnable(bEnable); 
    }
    public bool GetSelectDifficultEnable() { return g_SelectDifficult.GetEnable(); }

    // 語言選擇
    public void SetSelectLanguageEnable(bool bEnable) { g_SelectLanguage.SetEnable(bEnable); }
    public bool GetSelectLanguageEnable() { return g_SelectLanguage.GetEnable(); }
    
    // 場景切換
    public void SetSwitchScene(int iLevelNumber, int iFileNumber,float fGameTime = 0.0f) { g_SwitchScene.SwitchScene(iLevelNumber, iFileNumber, fGameTime); }
    public bool GetSwitchSceneEnable() { return g_SwitchScene.GetEnable(); }

    // 鍵盤與搖桿提示
    public void SetControllerImageEnable(bool bEnable) {
        if (bEnable)
            g_bOpenOptionIng = true;
        g_ColImg.SetEnable(bEnable);
    }

    // 確認視窗
    public void SetConfirmWindowEnable(bool bEnable, UIConfirmWindow.ConfirmWindowTyep Type) { g_Confirm.SetEnable(bEnable, Type); }
    public UIConfirmWindow GetConfirmWindow() { return g_Confirm; }

    // 檢測是否有其他UI正在被開啟
    public void SetOpenOptionIng(bool bEnable) {g_bOpenOptionIng = bEnable;}
    public bool GetIsOpenOptionIng() { return g_bOpenOptionIng; }

    // 存取ControllerImage的位置
    public ControllerImage GetControllerImage() { return g_ColImg; }

    // 給予附屬系統的參照接口
    public void SetMust(   SceneManager SM,
                    WizardGirlManage WGM,
                    SceneBGMController BGM, 
                    PlayerCamera      Camera,
                    UIController    UI)
    {
        g_SM = SM;
        g_WGM = WGM;
        g_BGMController = BGM;
        g_PlayerCamera = Camera;
        g_UIController = UI;
    }

    /// <summary>
    /// Replaces just the BGM reference and leaves the other SetMust references as they are.
    /// </summary>
    public void SetTitleBGM(SceneBGMController BGM)
    {
        g_BGMController = BGM;
    }

    public void UpdatePromptSprite() { g_Prompt.UpdateSprite(); }

    // =======================================================
    // 啟動初始化用的接口

    // 讀取檔案後調整所有設定值
    public void SetAllGameSetting() { g_Option.AdjustAllGameSetting(); }
    // =======================================================


    // =======================================================
    // 語系接口
    public SystemUILanguage GetSystemUILanguage() { return g_Language; }
    /// <summary>
    /// The language column is refreshed first so the panels below read the new text. Panels shared
    /// by all scenes always update. Pause, script and dead menus update only when a
    /// SceneManager-tagged object exists, and title-screen panels only when a TitleManager-tagged
    /// object exists; if both exist, both groups run.
    /// </summary>
    public void             UpdateLanguage() {
        g_Language.UpdateLanguageColumn();
        g_ColImg.UpdateLanguage(g_Language);
        g_Option.UpdateLanguage();
        g_PassiveEvent.UpdtatLanguage(g_Language);

        // 只有在遊戲中才會去調暫停和劇情選單
        if ((GameObject.FindGameObjectWithTag("SceneManager") != null)) {
            g_Pause.UpdateLanguage(g_Language);
            g_ScriptMenu.UpdateLanguage(g_Language);
            g_Dead.UpdateLanguage(g_Language);
        }
        // 只有在遊戲主選單中才要去調用的
        if ((GameObject.FindGameObjectWithTag("TitleManager") != null)) {
            g_SelectDifficult.UpdateLanguage(g_Language);
            g_Save.UpdateLanguage();
            g_Staff.UpdateLanguage(g_Language);
            GameObject.FindGameObjectWithTag("TitleManager").GetComponent<TitleManager>().UpdateLogeLanguage();
        }
    }
    // =======================================================
    // 參照取用接口
    public List<Resolution> GetResolutionList() { return g_ResolutionList; }
    public SceneManager GetSceneManager() { return g_SM; }
    public WizardGirlManage GetWizardGirlManage() { return g_WGM; }
    public SceneBGMController GetBGMController() { return g_BGMController; }
    public PlayerCamera GetCamera() { return g_PlayerCamera; }
    public UIController GetUIController() { return g_UIController; }
    public SystemUISoundEffect GetSystemSound() { return g_Sound; }
    // =======================================================
}
