/*
 * Runs the options window: it grows and fades the panel in, shows six menu buttons and the Apply
 * button, and opens one of ten setting pages when a menu button is confirmed. Each frame, Update
 * reads pointer hover (CursorOn), submit (Submit), directional moves (ButtonSelect) and cancel, in
 * that order, after a short input delay. Page values are returned as int arrays; AdjustGameSetting
 * copies their non-negative entries into the static Config fields and applies side effects such as
 * resolution, volume, skin and prompt sprites. Pages 4/6, 5/7 and 8/9 each form a two-page pair
 * that can be flipped with shoulder keys or an in-page button. InitData must run before Update or
 * SetEnable, because both use the cached system, buttons and pages, and ButtonClose saves Config
 * on every close.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads Config when it opens and writes it on close, with g_iPageSelect (-1 for the top menu) and
/// g_bBMenuHide telling which input level is live.
/// </summary>
public class UIOptionMenu : MonoBehaviour
{
    SystemUIController g_System;
    SystemUILanguage g_Language;

    /// <summary>
    /// While this window reports enabled, Update fades the menu out and returns before reading any
    /// input.
    /// </summary>
    UIConfirmWindow g_ConfirmWindow;

    /// <summary>
    /// Set by every SetEnable call; when true, ButtonClose repositions the cursor through
    /// TitleManager instead of clearing the in-game option state, and UIController refreshes are
    /// skipped.
    /// </summary>
    bool g_bTitleScreen;
    
    /// <summary>
    /// Root of the window; its localScale animates from 0.5 toward 1 on open, and deactivating its
    /// GameObject stops Update.
    /// </summary>
    private RectTransform g_Rt;     // 基底

    /// <summary>
    /// Target open state; false lets Update fade the window out and then deactivate it.
    /// </summary>
    private bool g_bEnable;
    /// <summary>
    /// Current uniform scale, reset to 0.5 on each open so the panel grows again.
    /// </summary>
    private float g_fScale;

    /// <summary>
    /// InitData fills these eleven images in a fixed order, and SetAllColor writes one colour to
    /// all of them.
    /// </summary>
    private Image[] g_IBase;        // 淡入淡出 與 更新全部顏色使用
    /// <summary>
    /// Window fade, lerped toward 1 while enabled and toward 0 while closing; it is not reset on
    /// open, so reopening mid-fade continues from the current value.
    /// </summary>
    private float g_fAlpha;
    /// <summary>
    /// Multiplied by deltaTime to form the lerp factor; at 60 fps deltaTime is about 0.0167, giving
    /// t ≈ 0.167, so each frame closes about a sixth of the remaining gap.
    /// </summary>
    private const float g_fShowSpeed = 10.0f;
    /// <summary>
    /// Seconds of frame time that must accumulate in g_fControllVal before input is read after
    /// opening, after entering key-set mode, or after a key has been bound.
    /// </summary>
    private const float g_fControll = 0.10f;
    /// <summary>
    /// Accumulates deltaTime up to g_fControll; SetEnable and both edges of key-set mode reset it
    /// to 0.
    /// </summary>
    private float g_fControllVal;
    
    private Text g_Title;           // 標題
    /// <summary>
    /// Set to 335 in SetEnable and applied there as the title's anchored Y.
    /// </summary>
    private float g_fTitleY;

    /// <summary>
    /// CursorOn clears it every frame; only Apply, the menu buttons, Return and Default can set it,
    /// and it decides where the selection bar sits and whether it fades in.
    /// </summary>
    private UIButton g_BMenuSelect; //  紀錄滑鼠選到的按鈕 選中狀態下使用

    /// <summary>
    /// Fade of the two selection-bar images, multiplied into their colour in SetAllColor.
    /// </summary>
    private float g_fBMenuSelectAlpha;
    private RectTransform g_SelectBaseRt;
    private Image g_SelectBaseL;
    private Image g_SelectBaseR;

    private UIButton g_BReturn;     // 退出

    /// <summary>
    /// Index i opens page i, except that index 5 opens page 8 when Config.iGameControllerType is 1.
    /// </summary>
    private UIButton[] g_BMenu;     // 各種選項
    /// <summary>
    /// True while a page is open; it switches which buttons CursorOn tests and cross-fades the menu
    /// buttons against Return/Default.
    /// </summary>
    private bool g_bBMenuHide;      // 不顯示選項
    /// <summary>
    /// 1 means the top menu is fully shown; SetAllColor uses it for the menu buttons and 1 minus it
    /// for Return, Default and the flip buttons.
    /// </summary>
    private float g_fBMenuAlpha;

    private UIButton g_BApply;      // 確認
    private UIButton g_BDefault;    // 預設

    /// <summary>
    /// The focused button that directional input moves from; it may be a button inside a page, and
    /// it stays set when the pointer hovers over nothing.
    /// </summary>
    private UIButton g_SelectIng;       // 目前選中

    /// <summary>
    /// These four are copied from the open page by UpdatePageButton and give Return and Default
    /// their up/down neighbours.
    /// </summary>
    private UIButton g_PageFirstLB;     // LB方向的第一個按鈕
    private UIButton g_PageFirstRB;     // RB方向的第一個按鈕
    private UIButton g_PageLastLB;      // LB方向的最後一個按鈕
    private UIButton g_PageLastRB;      // RB方向的最後一個按鈕

    private UIButton g_BNextPage;   // 下個頁面 按鈕
    private UIButton g_BPrePage;    // 上個頁面 按鈕

    /// <summary>
    /// Entries 0 to 5 match the menu buttons; 6 and 7 are second halves of 4 and 5, and 8 and 9 are
    /// the pair found under PS4_1 and PS4_2.
    /// </summary>
    private UIOptionPage[] g_Page;      // 各種選項的頁面
    /// <summary>
    /// -1 while no page is open; it also selects the switch branches in AdjustGameSetting,
    /// DefaultConfig and SetKeyMode.
    /// </summary>
    private int g_iPageSelect;

    /// <summary>
    /// While true, Update only waits for the delay and then polls SetKeyMode, so normal navigation
    /// is off.
    /// </summary>
    private bool g_bSetKeyMode;
    /// <summary>
    /// Row returned by the page's SubmitModifyKey, later passed to Config.SetNewKeyID together with
    /// the page index.
    /// </summary>
    private int g_iSetKeyIndex;

    /// <summary>
    /// Drops toward 0 while the confirm window is open; it is multiplied into the window colour and
    /// pushed into every page as external alpha.
    /// </summary>
    private float g_fHideAlpha;

    /// <summary>
    /// Set from SetIsController; SetEnable passes the inverse of GameInput.bInputKeyboard.
    /// </summary>
    private bool g_bIsController;
    /// <summary>
    /// Visibility of the page-flip buttons; it only rises in controller mode while the open page
    /// reports a change-page position of 0 or more.
    /// </summary>
    private float g_fControllerAlpha;

    /// <summary>
    /// Whether the pointer is over any button this frame, compared with g_bPreCursorOn to play the
    /// hover sound once on entry.
    /// </summary>
    private bool g_bCursorOn;
    private bool g_bPreCursorOn;

    /// <summary>
    /// True when Config.LoadConfig found saved settings; GetInitIsFile exposes it.
    /// </summary>
    bool g_bIsFile;
    
	// Use this for initialization
	void Start()
    {
	
	}

    /// <summary>
    /// Caches the system parts, looks children up by fixed names, links the button navigation
    /// graph, initialises the ten pages hidden, hides the root and loads Config; with no saved
    /// config, every Config field is seeded from the pages' own values.
    /// </summary>
    public void InitData(SystemUIController System)
    {
        g_bTitleScreen = false;

        g_System = System;
        g_Language = g_System.GetSystemUILanguage();

        g_ConfirmWindow = g_System.GetConfirmWindow();

        g_Rt = GetComponent<RectTransform>();

        // Starts at half size so Update's scale lerp makes the panel grow in.
        g_fScale = 0.5f;
        g_Rt.localScale = new Vector3(g_fScale, g_fScale, 1.0f);

        g_IBase = new Image[11];
        Transform ChildBase = g_Rt.FindChild("Base");
        g_IBase[0] = ChildBase.FindChild("LU").GetComponent<Image>();
        g_IBase[1] = ChildBase.FindChild("CU").GetComponent<Image>();
        g_IBase[2] = ChildBase.FindChild("RU").GetComponent<Image>();
        g_IBase[3] = ChildBase.FindChild("LC").GetComponent<Image>();
        g_IBase[4] = ChildBase.FindChild("CC").GetComponent<Image>();
        g_IBase[5] = ChildBase.FindChild("RC").GetComponent<Image>();
        g_IBase[6] = ChildBase.FindChild("LD").GetComponent<Image>();
        g_IBase[7] = ChildBase.FindChild("CD").GetComponent<Image>();
        g_IBase[8] = ChildBase.FindChild("RD").GetComponent<Image>();
        g_IBase[9] = ChildBase.FindChild("FrameUp").GetComponent<Image>();
        g_IBase[10] = ChildBase.FindChild("FrameDown").GetComponent<Image>();

        // Also sets g_fAlpha to 0 inside the same expression, so every frame part, the title and
        // the selection bar start fully transparent.
        Color col = new Color(1.0f, 1.0f, 1.0f, g_fAlpha = 0.0f);
        for (int i = 0; i < g_IBase.Length; ++i)
        {
            g_IBase[i].color = col;
        }

        g_Title = g_Rt.FindChild("Title").GetComponent<Text>();
        g_Title.color = col;
        
        g_SelectBaseRt = g_Rt.FindChild("SelectBase").GetComponent<RectTransform>();
        g_SelectBaseL = g_SelectBaseRt.FindChild("L").GetComponent<Image>();
        g_SelectBaseR = g_SelectBaseRt.FindChild("R").GetComponent<Image>();
        g_SelectBaseL.color = g_SelectBaseR.color = col;

        Transform ChildButton = g_Rt.FindChild("Button");

        g_BReturn = ChildButton.FindChild("BReturn").GetComponent<UIButton>();
        g_BReturn.InitData(g_System);
        
        // The order here fixes the page each button opens and the neighbour chain built below.
        g_BMenu = new UIButton[6];
        g_BMenu[0] = ChildButton.FindChild("BGame").GetComponent<UIButton>();
        g_BMenu[0].InitData(g_System);
        g_BMenu[1] = ChildButton.FindChild("BVideo").GetComponent<UIButton>();
        g_BMenu[1].InitData(g_System);
        g_BMenu[2] = ChildButton.FindChild("BCamera").GetComponent<UIButton>();
        g_BMenu[2].InitData(g_System);
        g_BMenu[3] = ChildButton.FindChild("BAudio").GetComponent<UIButton>();
        g_BMenu[3].InitData(g_System);
        g_BMenu[4] = ChildButton.FindChild("BKeyboard").GetComponent<UIButton>();
        g_BMenu[4].InitData(g_System);
        g_BMenu[5] = ChildButton.FindChild("BController").GetComponent<UIButton>();
        g_BMenu[5].InitData(g_System);

        g_bBMenuHide = false;
        g_fBMenuAlpha = 1.0f;

        g_BApply = ChildButton.FindChild("BApply").GetComponent<UIButton>();
        g_BApply.InitData(g_System);

        g_BDefault = ChildButton.FindChild("BDefault").GetComponent<UIButton>();
        g_BDefault.InitData(g_System);

        g_BNextPage = ChildButton.FindChild("BNextPage").GetComponent<UIButton>();
        g_BNextPage.InitData(g_System);

        g_BPrePage = ChildButton.FindChild("BPrePage").GetComponent<UIButton>();
        g_BPrePage.InitData(g_System);


        // Up/down links form one vertical loop: 0 → 1 → 2 → 3 → 4 → 5 → Apply → 0; left/right
        // point back to the same button, so horizontal input keeps the focus in place.
        g_BMenu[0].SetUpButton(g_BApply);
        g_BMenu[0].SetDownButton(g_BMenu[1]);
        g_BMenu[0].SetLeftButton(g_BMenu[0]);
        g_BMenu[0].SetRightButton(g_BMenu[0]);

        g_BMenu[1].SetUpButton(g_BMenu[0]);
        g_BMenu[1].SetDownButton(g_BMenu[2]);
        g_BMenu[1].SetLeftButton(g_BMenu[1]);
        g_BMenu[1].SetRightButton(g_BMenu[1]);

        g_BMenu[2].SetUpButton(g_BMenu[1]);
        g_BMenu[2].SetDownButton(g_BMenu[3]);
        g_BMenu[2].SetLeftButton(g_BMenu[2]);
        g_BMenu[2].SetRightButton(g_BMenu[2]);

        g_BMenu[3].SetUpButton(g_BMenu[2]);
        g_BMenu[3].SetDownButton(g_BMenu[4]);
        g_BMenu[3].SetLeftButton(g_BMenu[3]);
        g_BMenu[3].SetRightButton(g_BMenu[3]);

        g_BMenu[4].SetUpButton(g_BMenu[3]);
        g_BMenu[4].SetDownButton(g_BMenu[5]);
        g_BMenu[4].SetLeftButton(g_BMenu[4]);
        g_BMenu[4].SetRightButton(g_BMenu[4]);

        g_BMenu[5].SetUpButton(g_BMenu[4]);
        g_BMenu[5].SetDownButton(g_BApply);
        g_BMenu[5].SetLeftButton(g_BMenu[5]);
        g_BMenu[5].SetRightButton(g_BMenu[5]);

        // Return and Default swap focus on left/right; their vertical links are replaced later by
        // SetEnable and UpdatePageButton.
        g_BReturn.SetUpButton(null);
        g_BReturn.SetDownButton(null);
        g_BReturn.SetLeftButton(g_BDefault);
        g_BReturn.SetRightButton(g_BDefault);

        g_BApply.SetUpButton(g_BMenu[5]);
        g_BApply.SetDownButton(g_BMenu[0]);
        g_BApply.SetLeftButton(g_BApply);
        g_BApply.SetRightButton(g_BApply);

        g_BDefault.SetUpButton(null);
        g_BDefault.SetDownButton(null);
        g_BDefault.SetLeftButton(g_BReturn);
        g_BDefault.SetRightButton(g_BReturn);

        // Only some links are set on the flip buttons; a null link leaves ButtonSelect's focus
        // unchanged in that direction.
        g_BPrePage.SetUpButton(g_BDefault);
        g_BPrePage.SetDownButton(null);
        g_BPrePage.SetLeftButton(g_BNextPage);
        g_BPrePage.SetRightButton(null);

        g_BNextPage.SetUpButton(g_BReturn);
        g_BNextPage.SetDownButton(null);
        g_BNextPage.SetLeftButton(null);
        g_BNextPage.SetRightButton(g_BPrePage);

        // Each page gets Default, Apply and Return as its navigation ends and is hidden until
        // Submit or a page flip activates it.
        g_Page = new UIOptionPage[10];
        
        g_Page[0] = g_Rt.FindChild("Game").GetComponent<UIOptionPage>();
        g_Page[0].InitData(g_System, null, g_BDefault, g_BApply, g_BReturn);
        g_Page[0].gameObject.SetActive(false);

        g_Page[1] = g_Rt.FindChild("Video").GetComponent<UIOptionPage>();
        g_Page[1].InitData(g_System, null, g_BDefault, g_BApply, g_BReturn);
        g_Page[1].gameObject.SetActive(false);

        g_Page[2] = g_Rt.FindChild("Camera").GetComponent<UIOptionPage>();
        g_Page[2].InitData(g_System, null, g_BDefault, g_BApply, g_BReturn);
        g_Page[2].gameObject.SetActive(false);

        g_Page[3] = g_Rt.FindChild("Audio").GetComponent<UIOptionPage>();
        g_Page[3].InitData(g_System, null, g_BDefault, g_BApply, g_BReturn);
        g_Page[3].gameObject.SetActive(false);

        g_Page[4] = g_Rt.FindChild("Keyboard").GetComponent<UIOptionPage>();
        g_Page[4].InitData(g_System, null, g_BDefault, g_BApply, g_BReturn);
        g_Page[4].gameObject.SetActive(false);

        g_Page[5] = g_Rt.FindChild("Contorller").GetComponent<UIOptionPage>();
        g_Page[5].InitData(g_System, null, g_BDefault, g_BApply, g_BReturn);
        g_Page[5].gameObject.SetActive(false);

        g_Page[6] = g_Rt.FindChild("Keyboard02").GetComponent<UIOptionPage>();
        g_Page[6].InitData(g_System, null, g_BDefault, g_BApply, g_BReturn);
        g_Page[6].gameObject.SetActive(false);

        g_Page[7] = g_Rt.FindChild("Controller02").GetComponent<UIOptionPage>();
        g_Page[7].InitData(g_System, null, g_BDefault, g_BApply, g_BReturn);
        g_Page[7].gameObject.SetActive(false);

        g_Page[8] = g_Rt.FindChild("PS4_1").GetComponent<UIOptionPage>();
        g_Page[8].InitData(g_System, null, g_BDefault, g_BApply, g_BReturn);
        g_Page[8].gameObject.SetActive(false);

        g_Page[9] = g_Rt.FindChild("PS4_2").GetComponent<UIOptionPage>();
        g_Page[9].InitData(g_System, null, g_BDefault, g_BApply, g_BReturn);
        g_Page[9].gameObject.SetActive(false);

        g_bSetKeyMode = false;

        // The root stays inactive until SetEnable(true), so Update does not run before the window
        // is opened.
        g_Rt.gameObject.SetActive(false);

        Config.LoadConfig();

        // Without a saved file, DefaultConfig copies each page's current values into Config.
        if (!Config.bIsSet)  // 沒有 Config Info
        {
            for (int i = 0; i < g_Page.Length; ++i)
            {
                DefaultConfig(i);
            }
            // Overrides the language that DefaultConfig(0) just wrote with the platform language,
            // stored as the integer of Unity's SystemLanguage.
            Config.iSystemLanguage = (int)Application.systemLanguage;

            g_bIsFile = false;
        }
        else
        {
            g_bIsFile = true;
        }

        // Fully visible unless the confirm window is open; Update eases it both ways.
        g_fHideAlpha = 1.0f;

        g_bIsController = false;
        g_fControllerAlpha = 0.0f;
    }

    public bool GetInitIsFile()
    {
        return g_bIsFile;
    }

    /// <summary>
    /// Filled from the open page's GetChangePagePos; Update accepts the next-page key only when it
    /// is 1, the previous-page key only when it is 0, and shows the flip buttons for any value of 0
    /// or more.
    /// </summary>
    int g_iControllerChangePahe = -1;   // 遊戲控制器 按下去的方向

	// Update is called once per frame
    float g_fDeltaTime;
	/// <summary>
	/// Runs the fades, then either the confirm-window hide (return), key-set polling (return), or
	/// open/closing handling; the hover sound check at the end runs only on frames that do not
	/// return early.
	/// </summary>
	void Update ()
    {
        g_fDeltaTime = Time.deltaTime;
        // Mathf.Lerp clamps t to 0..1, so a frame longer than 0.1 s (t ≥ 1) jumps every fade
        // straight to its target.
        float fTargetAlpha = g_fDeltaTime * g_fShowSpeed;

        float fSysAlpha = g_System.GetSystemAlpha();
        g_bCursorOn = false;
        if (g_bIsController && g_iControllerChangePahe >= 0)
        {
            if (g_fControllerAlpha < 0.999f) g_fControllerAlpha = Mathf.Lerp(g_fControllerAlpha, 1.0f, fTargetAlpha);
        }
        else
        {
            if (g_fControllerAlpha > 0.001f) g_fControllerAlpha = Mathf.Lerp(g_fControllerAlpha, 0.0f, fTargetAlpha);
        }            

        // The confirm window is open: only the hide fade runs, and the early return also skips the
        // hover-sound edge check.
        if (g_ConfirmWindow.GetEnable())    // 確認中
        {
            // The threshold stops the per-page SetExternalAlpha calls once the fade has settled.
            if (g_fHideAlpha > 0.0001f)
            {
                g_fHideAlpha = Mathf.Lerp(g_fHideAlpha, 0.0f, fTargetAlpha);
                for (int i = 0; i < g_Page.Length; ++i)
                {
                    g_Page[i].SetExternalAlpha(g_fHideAlpha);
                }
            }
            Color col = new Color(1.0f, 1.0f, 1.0f, g_fAlpha * g_fHideAlpha * fSysAlpha);
            SetAllColor(col);
            return;
        }
        else
        {
            // The confirm window has closed: fade the window and the pages back in before any
            // input is handled.
            if (g_fHideAlpha < 0.9999f)
            {
                g_fHideAlpha = Mathf.Lerp(g_fHideAlpha, 1.0f, fTargetAlpha);
                for (int i = 0; i < g_Page.Length; ++i)
                {
                    g_Page[i].SetExternalAlpha(g_fHideAlpha);
                }
            }

            // Key-set mode waits 0.1 s of frame time and then calls SetKeyMode every frame until a
            // key is taken.
            if (g_bSetKeyMode)  // 設定按鍵狀態中
            {
                if (g_fControllVal < g_fControll) g_fControllVal += g_fDeltaTime;
                else
                {
                    SetKeyMode();
                }
                return;
            }
            else
            {
                if (g_bEnable)  // 打開時
                {
                    if (g_bBMenuHide)   // 選中其中一個子頁
                    {
                        // The target slightly past 0 (and 1.001 below) lets the value actually
                        // cross the guard bound, so the lerp stops instead of creeping toward the
                        // limit forever.
                        if (g_fBMenuAlpha > 0.0f) g_fBMenuAlpha = Mathf.Lerp(g_fBMenuAlpha, -0.001f, fTargetAlpha);
                    }
                    else
                    {
                        if (g_fBMenuAlpha < 1.0f) g_fBMenuAlpha = Mathf.Lerp(g_fBMenuAlpha, 1.001f, fTargetAlpha);
                    }

                    if (g_BMenuSelect != null) // 選中選擇按鈕中
                    {
                        g_fBMenuSelectAlpha = Mathf.Lerp(g_fBMenuSelectAlpha, 1.0f, fTargetAlpha);
                    }
                    else
                    {
                        g_fBMenuSelectAlpha = Mathf.Lerp(g_fBMenuSelectAlpha, 0.0f, fTargetAlpha);
                    }

                    // The window fade ignores the input delay and runs every open frame.
                    g_fAlpha = Mathf.Lerp(g_fAlpha, 1.0f, fTargetAlpha);
                    Color col = new Color(1.0f, 1.0f, 1.0f, g_fAlpha * g_fHideAlpha * fSysAlpha);
                    SetAllColor(col);

                    // Updating stops at the first value of 0.999 or more, so the scale rests
                    // between 0.999 and 1.
                    if (g_fScale < 0.999f)
                    {
                        g_fScale = Mathf.Lerp(g_fScale, 1.0f, fTargetAlpha);
                        g_Rt.localScale = new Vector3(g_fScale, g_fScale, 1.0f);
                    }

                    // Input is read only after the delay; until then the press that opened the
                    // window, or any input during the first 0.1 s, is ignored.
                    if (g_fControllVal < g_fControll) g_fControllVal += g_fDeltaTime;
                    else
                    {
                        // The hover test runs before Submit so that a pointer confirm applies to
                        // the button under the cursor this frame.
                        CursorOn();

                        if (GameInput.GetSubmitKeyDown())
                        {
                            // A consumed submit ends the frame, so the same press is not also
                            // handled by ButtonSelect or the cancel check.
                            if (Submit()) return;
                        }

                        ButtonSelect();

                        // Cancel inside a page returns to the top menu; at the top menu it closes
                        // the window.
                        if (GameInput.GetCancelKeyDown())
                        {
                            if (g_bBMenuHide)   // 從子頁面返回
                            {
                                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);

                                g_bBMenuHide = false;
                                // After returning, the focus goes to Apply, and the cursor is
                                // moved onto the matching menu button only when the system cursor
                                // is hidden.
                                g_SelectIng = g_BApply;

                                g_Page[g_iPageSelect].SetEnable(false);

                                // Second halves map back to their menu button: 6 to the keyboard
                                // button 4, and 7, 8 and 9 to the controller button 5.
                                switch (g_iPageSelect)
                                {
                                    case 0:
                                    case 1:
                                    case 2:
                                    case 3:
                                    case 4:
                                    case 5:
                                        if (g_System.GetIsHideCursor()) g_System.SetCursorPos(g_BMenu[g_iPageSelect].GetPos());
                                        break;
                                    case 6:
                                        if (g_System.GetIsHideCursor()) g_System.SetCursorPos(g_BMenu[4].GetPos());
                                        break;
                                    case 7:
                                    case 8:
                                    case 9:
                                        if (g_System.GetIsHideCursor()) g_System.SetCursorPos(g_BMenu[5].GetPos());
                                        break;
                                }

                                g_iPageSelect = -1;

                                g_Title.text = g_Language.GetOption();
                            }
                            else
                            {
                                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                                ButtonClose();          // 關閉視窗
                            }
                            return;
                        }
                        else if (GameInput.GetOptionKeyDown(false))
                        {
                            g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                            ButtonClose();              // 關閉視窗
                            return;
                        }

                        // Shoulder-key page flips only pair 4↔6, 5↔7 and 8↔9; for any other page
                        // iTarget stays -1 and nothing switches.
                        if (g_bBMenuHide)   // 如果在子頁面中
                        {
                            int iTarget = -1;
                            if (GameInput.GetNextPageKeyDown() && g_iControllerChangePahe == 1)
                            {
                                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
                                switch (g_iPageSelect)
                                {
                                    case 4: iTarget = 6; break;
                                    case 5: iTarget = 7; break;
                                    case 8: iTarget = 9; break;
                                }                                
                            }
                            else if (GameInput.GetPreviousPageKeyDown() && g_iControllerChangePahe == 0)
                            {
                                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
                                switch (g_iPageSelect)
                                {
                                    case 6: iTarget = 4; break;
                                    case 7: iTarget = 5; break;
                                    case 9: iTarget = 8; break;
                                }
                            }

                            if (iTarget >= 0)
                            {
                                // Same switch sequence as Submit: hide the old page, activate and
                                // enable the new one, then relink Return/Default to its edge
                                // buttons.
                                g_Page[g_iPageSelect].SetEnable(false);
                                g_Page[iTarget].gameObject.SetActive(true);
                                g_Page[iTarget].SetEnable(true);
                                g_iPageSelect = iTarget;
                                UpdatePageButton(g_Page[g_iPageSelect]);
                                if (g_System.GetIsHideCursor()) g_System.SetCursorPos(g_PageFirstLB.GetPos());
                                // The new page decides which shoulder key is accepted next.
                                g_iControllerChangePahe = g_Page[g_iPageSelect].GetChangePagePos();
                            }
                        }
                    }
                }
                else
                {
                    // Closing fades at twice the opening speed and leaves out g_fHideAlpha; once
                    // alpha drops to 0.001 or lower the root is deactivated, which also stops
                    // these Update calls.
                    if (g_fAlpha > 0.001f)
                    {
                        g_fAlpha = Mathf.Lerp(g_fAlpha, 0.0f, fTargetAlpha * 2.0f);
                        Color col = new Color(1.0f, 1.0f, 1.0f, g_fAlpha * fSysAlpha);
                        SetAllColor(col);
                    }
                    else
                    {
                        g_Rt.gameObject.SetActive(false);
                    }
                }
            }
        }

        // The hover sound plays on the rising edge of g_bCursorOn; other methods clear
        // g_bPreCursorOn to make it play again when the focus changes.
        if (!g_bPreCursorOn && g_bCursorOn)
        {
            g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.CURSORON);
        }
        g_bPreCursorOn = g_bCursorOn;
	}

    /// <summary>
    /// Hit-tests the buttons of the active level at the system cursor; later matches overwrite
    /// earlier ones, so a menu button beats Apply and any enabled page's button beats everything.
    /// </summary>
    private void CursorOn()
    {
        Vector2 vCursorPos = g_System.GetCursorPos();

        // Cleared every frame, so the selection bar fades out whenever the pointer is over none of
        // the buttons that can set it.
        g_BMenuSelect = null;
        if (!g_bBMenuHide)
        {
            if (g_BApply.GetIsCursorOn(vCursorPos))
            {
                g_bCursorOn = true;
                g_BMenuSelect = g_BApply;
                g_SelectIng = g_BApply;
            }

            for (int i = 0; i < g_BMenu.Length; ++i)
            {
                if (g_BMenu[i].GetIsCursorOn(vCursorPos))
                {
                    g_bCursorOn = true;
                    g_BMenuSelect = g_BMenu[i];
                    g_SelectIng = g_BMenu[i];
                }
            }
        }
        else
        {
            if (g_BReturn.GetIsCursorOn(vCursorPos))
            {
                g_bCursorOn = true;
                g_BMenuSelect = g_BReturn;
                g_SelectIng = g_BReturn;
            }

            if (g_BDefault.GetIsCursorOn(vCursorPos))
            {
                g_bCursorOn = true;
                g_BMenuSelect = g_BDefault;
                g_SelectIng = g_BDefault;
            }

            // The flip buttons take the focus but do not set g_BMenuSelect, so the selection bar
            // never moves onto them.
            if (g_BNextPage.GetIsCursorOn(vCursorPos))
            {
                g_bCursorOn = true;
                g_SelectIng = g_BNextPage;
            }

            if (g_BPrePage.GetIsCursorOn(vCursorPos))
            {
                g_bCursorOn = true;
                g_SelectIng = g_BPrePage;
            }
        }
        
        if (g_BMenuSelect != null)
        {
            g_SelectBaseRt.anchoredPosition = g_BMenuSelect.GetPos();
        }

        // Every page is checked, but only enabled ones are hit-tested.
        for (int i = 0; i < g_Page.Length; ++i)
        {
            if (g_Page[i].GetEnable())
            {
                UIButton Ub = g_Page[i].GetIsCursorOn(vCursorPos);
                if (Ub != null)
                {
                    // Hovering onto a different page button clears the previous-frame flag so the
                    // hover sound plays again.
                    if (g_SelectIng != Ub)
                    {
                        g_bPreCursorOn = false;
                    }
                    g_bCursorOn = true;
                    g_SelectIng = Ub;
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the press was consumed: it closes with Apply, opens a page, goes back with
    /// Return, resets with Default, flips a page, changes a value or enters key-set mode; it
    /// returns false only when a page is open and none of its actions fired.
    /// </summary>
    private bool Submit()
    {
        int iIndex = -1;
        if (!g_bBMenuHide)
        {
            // Apply closes the window, and ButtonClose saves Config.
            if (g_BApply.GetIsConfirm())
            {
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.APPLY);
                ButtonClose();

                return true;
            }  

            // The loop does not break, so if several menu buttons report a confirm, the last one
            // wins.
            for (int i = 0; i < g_BMenu.Length; ++i)
            {
                if (g_BMenu[i].GetIsConfirm())
                {
                    iIndex = i;
                    g_bBMenuHide = true;

                    g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
                }
            }
        }
        else
        {
            // Return here mirrors the cancel path in Update: hide the page, focus Apply, put the
            // cursor back on the menu button and restore the top title.
            if (g_BReturn.GetIsConfirm())
            {
                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);

                g_bBMenuHide = false;

                g_Page[g_iPageSelect].SetEnable(false);
                g_SelectIng = g_BApply;

                switch (g_iPageSelect)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                            if (g_System.GetIsHideCursor()) g_System.SetCursorPos(g_BMenu[g_iPageSelect].GetPos());
                        break;
                    case 6:
                            if (g_System.GetIsHideCursor()) g_System.SetCursorPos(g_BMenu[4].GetPos());
                        break;
                    case 7:
                    case 8:
                    case 9:
                            if (g_System.GetIsHideCursor()) g_System.SetCursorPos(g_BMenu[5].GetPos());
                        break;
                }

                g_iPageSelect = -1;

                g_Title.text = g_Language.GetOption();

                return true;
            }
            else if (g_BDefault.GetIsConfirm())
            {
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.DEFAULT);
                if (g_iPageSelect == 4 || g_iPageSelect == 6)
                {
                    g_Page[4].SetDefault();
                    DefaultConfig(4);
                    AdjustGameSetting(4, g_Page[4].GetValue());

                    g_Page[6].SetDefault();
                    DefaultConfig(6);
                    AdjustGameSetting(6, g_Page[6].GetValue());
                }
                else if (g_iPageSelect == 5 || g_iPageSelect == 7)
                {
                    g_Page[5].SetDefault();
                    DefaultConfig(5);
                    AdjustGameSetting(5, g_Page[5].GetValue());

                    g_Page[7].SetDefault();
                    DefaultConfig(7);
                    AdjustGameSetting(7, g_Page[7].GetValue());
                }
                else if (g_iPageSelect == 8 || g_iPageSelect == 9)
                {
                    g_Page[8].SetDefault();
                    DefaultConfig(8);
                    AdjustGameSetting(8, g_Page[8].GetValue());
                    
                    g_Page[9].SetDefault();
                    DefaultConfig(9);
                    AdjustGameSetting(9, g_Page[9].GetValue());
                }
                else
                {
                    g_Page[g_iPageSelect].SetDefault();
                    DefaultConfig(g_iPageSelect);
                    AdjustGameSetting(g_iPageSelect, g_Page[g_iPageSelect].GetValue());
                }

                // Bindings may have changed, so prompt sprites, both controller images and the
                // in-game button sprites are refreshed.
                g_System.UpdatePromptSprite();

                UpdateControllerImage();
                g_System.GetSavePage().UpdateControllerImage();

                if (g_System.GetUIController() != null && !g_bTitleScreen)
                {
                    g_System.GetUIController().UpdatePassiveEventButtonSprite();
                    g_System.GetUIController().UpdateItemFastKey();
                }

                return true;
            }
        }

        // 遊戲控制器選 ps4
        if (Config.iGameControllerType == 1)
        {
            // Controller type 1 opens the second controller page pair (8/9) instead of page 5.
            if (iIndex == 5) iIndex = 8;
        }
        // At the top menu g_iPageSelect is -1, so any confirmed menu button opens its page.
        if (iIndex >= 0 && iIndex != g_iPageSelect)
        {
            if (g_iPageSelect >= 0) g_Page[g_iPageSelect].SetEnable(false);
            g_Page[iIndex].gameObject.SetActive(true);
            g_Page[iIndex].SetEnable(true);
            g_iPageSelect = iIndex;
            UpdatePageButton(g_Page[g_iPageSelect]);
            // Focus starts on the page's first LB-side button, and the cursor is moved there when
            // the system cursor is hidden.
            g_SelectIng = g_PageFirstLB;
            if (g_System.GetIsHideCursor()) g_System.SetCursorPos(g_PageFirstLB.GetPos());

            switch (g_iPageSelect)
            {
                case 0:
                    g_Title.text = g_Language.GetOptionGame();
                    break;
                case 1:
                    g_Title.text = g_Language.GetOptionScreen();
                    break;
                case 2:
                    g_Title.text = g_Language.GetOptionCamera();
                    break;
                case 3:
                    g_Title.text = g_Language.GetOptionVolume();
                    break;
                case 4:
                case 6:
                    g_Title.text = g_Language.GetOptionKeyboard();
                    break;
                case 5:
                case 7:
                    g_Title.text = g_Language.GetOptionController();
                    break;
                case 8:
                case 9:
                    g_Title.text = g_Language.GetOptionController();
                    break;
            }

            g_iControllerChangePahe = g_Page[g_iPageSelect].GetChangePagePos();

            return true;
        }

        // With no page open and no menu button confirmed, the press is still consumed, so
        // ButtonSelect and cancel are skipped this frame.
        if (g_iPageSelect < 0) return true;

        // The in-page change-page button flips the same pairs as the shoulder keys, but it focuses
        // the new page's change button and does not move the cursor.
        if (g_Page[g_iPageSelect].SubmitChangePage())
        {
            g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
            if (g_iPageSelect == 4)
            {
                g_Page[g_iPageSelect].SetEnable(false);
                g_Page[6].gameObject.SetActive(true);
                g_Page[6].SetEnable(true);
                g_iPageSelect = 6;
                UpdatePageButton(g_Page[g_iPageSelect]);
                g_SelectIng = g_Page[g_iPageSelect].GetPageChangeButton();
                g_iControllerChangePahe = g_Page[g_iPageSelect].GetChangePagePos();

                return true;
            }
            else if (g_iPageSelect == 5)
            {
                g_Page[g_iPageSelect].SetEnable(false);
                g_Page[7].gameObject.SetActive(true);
                g_Page[7].SetEnable(true);
                g_iPageSelect = 7;
                UpdatePageButton(g_Page[g_iPageSelect]);
                g_SelectIng = g_Page[g_iPageSelect].GetPageChangeButton();
                g_iControllerChangePahe = g_Page[g_iPageSelect].GetChangePagePos();

                return true;
            }
            else if (g_iPageSelect == 6)
            {
                g_Page[g_iPageSelect].SetEnable(false);
                g_Page[4].gameObject.SetActive(true);
                g_Page[4].SetEnable(true);
                g_iPageSelect = 4;
                UpdatePageButton(g_Page[g_iPageSelect]);
                g_SelectIng = g_Page[g_iPageSelect].GetPageChangeButton();
                g_iControllerChangePahe = g_Page[g_iPageSelect].GetChangePagePos();

                return true;
            }
            else if (g_iPageSelect == 7)
            {
                g_Page[g_iPageSelect].SetEnable(false);
                g_Page[5].gameObject.SetActive(true);
                g_Page[5].SetEnable(true);
                g_iPageSelect = 5;
                UpdatePageButton(g_Page[g_iPageSelect]);
                g_SelectIng = g_Page[g_iPageSelect].GetPageChangeButton();
                g_iControllerChangePahe = g_Page[g_iPageSelect].GetChangePagePos();

                return true;
            }
            else if (g_iPageSelect == 8)
            {
                g_Page[g_iPageSelect].SetEnable(false);
                g_Page[9].gameObject.SetActive(true);
                g_Page[9].SetEnable(true);
                g_iPageSelect = 9;
                UpdatePageButton(g_Page[g_iPageSelect]);
                g_SelectIng = g_Page[g_iPageSelect].GetPageChangeButton();
                g_iControllerChangePahe = g_Page[g_iPageSelect].GetChangePagePos();

                return true;
            }
            else if (g_iPageSelect == 9)
            {
                g_Page[g_iPageSelect].SetEnable(false);
                g_Page[8].gameObject.SetActive(true);
                g_Page[8].SetEnable(true);
                g_iPageSelect = 8;
                UpdatePageButton(g_Page[g_iPageSelect]);
                g_SelectIng = g_Page[g_iPageSelect].GetPageChangeButton();
                g_iControllerChangePahe = g_Page[g_iPageSelect].GetChangePagePos();

                return true;
            }
        }

        // A non-null array holds the changed row values, with negative entries meaning unchanged,
        // as AdjustGameSetting expects.
        int[] iDataArray = g_Page[g_iPageSelect].SubmitSwitch();
        if (iDataArray != null)
        {
            AdjustGameSetting(g_iPageSelect, iDataArray);
            g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
        }

        // A row index of 0 or more starts key-set mode; the delay is reset so 0.1 s passes before
        // SetKeyMode starts polling.
        g_iSetKeyIndex = g_Page[g_iPageSelect].SubmitModifyKey();
        if (g_iSetKeyIndex >= 0)
        {
            g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.SETKEY);
            g_System.GetControllerImage().SetEnable(true);
            g_bSetKeyMode = true;
            g_fControllVal = 0.0f;
            return true;
        }

        return false;
    }

    /// <summary>
    /// For each direction, follows the focused button's neighbour link, starting at menu button 0
    /// or Return when nothing is focused, and moves the system cursor onto the result; an inactive
    /// neighbour is skipped by exactly one more hop in the same direction.
    /// </summary>
    private void ButtonSelect()
    {
        if (GameInput.GetOptionSelectUp(g_fDeltaTime))          // 上
        {
            // Clearing the previous hover flag makes the hover sound play when the cursor lands on
            // the new button.
            g_bPreCursorOn = false;
            UIButton Nub = null;
            if (g_SelectIng == null)
            {
                if (!g_bBMenuHide) Nub = g_BMenu[0];
                else Nub = g_BReturn;
            }
            else
            {
                Nub = g_SelectIng.GetUpButton();
            }

            if (Nub != null)
            {
                // Only one inactive button is skipped; if the next one is inactive too, it is
                // still selected.
                if (!Nub.GetActive()) Nub = Nub.GetUpButton();

                g_SelectIng = Nub;
                g_System.SetCursorPos(g_SelectIng.GetPos());
            }
        }
        if (GameInput.GetOptionSelectDown(g_fDeltaTime))        // 下
        {
            g_bPreCursorOn = false;
            UIButton Nub = null;
            if (g_SelectIng == null)
            {
                if (!g_bBMenuHide) Nub = g_BMenu[0];
                else Nub = g_BReturn;
            }
            else
            {
                Nub = g_SelectIng.GetDownButton();
            }

            if (Nub != null)
            {
                if (!Nub.GetActive()) Nub = Nub.GetDownButton();

                g_SelectIng = Nub;
                g_System.SetCursorPos(g_SelectIng.GetPos());
            }
        }
        if (GameInput.GetOptionSelectLeft(g_fDeltaTime))        // 左
        {
            // On pages 0 to 3, left/right on a focused button named Text also steps that row's
            // value; the row index is the parent object's name parsed as an integer, and the
            // direction flag is false for left and true for right.
            if (g_SelectIng != null && g_SelectIng.name == "Text" && g_iPageSelect >= 0 && g_iPageSelect < 4)
            {
                int[] iDataArray = g_Page[g_iPageSelect].KeyDownSwitch(int.Parse(g_SelectIng.transform.parent.name), false);
                if (iDataArray != null)
                {
                    AdjustGameSetting(g_iPageSelect, iDataArray);
                    g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
                }
            }
            else
            {
                // The hover flag is kept when a value was stepped, so the hover sound does not
                // replay on top of the key sound.
                g_bPreCursorOn = false;
            }

            // The focus still follows the left link after a value change, so a row whose left link
            // points to itself keeps the focus.
            UIButton Nub = null;
            if (g_SelectIng == null)
            {
                if (!g_bBMenuHide) Nub = g_BMenu[0];
                else Nub = g_BReturn;
            }
            else
            {
                Nub = g_SelectIng.GetLeftButton();
            }

            if (Nub != null)
            {
                if (!Nub.GetActive()) Nub = Nub.GetLeftButton();

                g_SelectIng = Nub;
                g_System.SetCursorPos(g_SelectIng.GetPos());
            }
        }
        if (GameInput.GetOptionSelectRight(g_fDeltaTime))       // 右
        {
            if (g_SelectIng != null && g_SelectIng.name == "Text" && g_iPageSelect >= 0 && g_iPageSelect < 4)
            {
                int[] iDataArray = g_Page[g_iPageSelect].KeyDownSwitch(int.Parse(g_SelectIng.transform.parent.name), true);
                if (iDataArray != null)
                {
                    AdjustGameSetting(g_iPageSelect, iDataArray);
                    g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
                }
            }
            else
            {
                g_bPreCursorOn = false;
            }

            UIButton Nub = null;
            if (g_SelectIng == null)
            {
                if (!g_bBMenuHide) Nub = g_BMenu[0];
                else Nub = g_BReturn;
            }
            else
            {
                Nub = g_SelectIng.GetRightButton();
            }

            if (Nub != null)
            {
                if (!Nub.GetActive()) Nub = Nub.GetRightButton();

                g_SelectIng = Nub;
                g_System.SetCursorPos(g_SelectIng.GetPos());
            }
        }
    }

    /// <summary>
    /// Copies the open page's four edge buttons and links them to Return and Default: Return
    /// reaches the RB-side ends and Default the LB-side ends, so moving up or down from them wraps
    /// into the page.
    /// </summary>
    private void UpdatePageButton(UIOptionPage Page)
    {
        g_PageFirstLB = Page.GetPageFirstLButton();
        g_PageFirstRB = Page.GetPageFirstRButton();
        g_PageLastLB = Page.GetPageLastLButton();
        g_PageLastRB = Page.GetPageLastRButton();

        // 跟換相對位置
        g_BReturn.SetUpButton(g_PageLastRB);
        g_BReturn.SetDownButton(g_PageFirstRB);
        g_BReturn.SetLeftButton(g_BDefault);
        g_BReturn.SetRightButton(g_BDefault);

        g_BDefault.SetUpButton(g_PageLastLB);
        g_BDefault.SetDownButton(g_PageFirstLB);
        g_BDefault.SetLeftButton(g_BReturn);
        g_BDefault.SetRightButton(g_BReturn);
    }

    /// <summary>
    /// Opening resets scale, title, menu state, Return's links and the cursor, then reloads every
    /// page from Config with SetValue; closing only disables the open page and leaves the fade-out
    /// to Update.
    /// </summary>
    public void SetEnable(bool bEnable, bool bTitleScreen = false)
    {
        g_bTitleScreen = bTitleScreen;
        // The assignment inside the condition stores the new state before the branch is chosen.
        if (g_bEnable = bEnable)
        {
            g_fScale = 0.5f;
            // Controller mode is taken from the current input device every time the window opens.
            SetIsController(!GameInput.bInputKeyboard);
            g_System.SetCursorEnable(true);
            if (!g_bTitleScreen) g_System.SetBackgroundEnable(true);
            g_Rt.gameObject.SetActive(true);

            g_SelectBaseRt.anchoredPosition = g_BMenu[0].GetPos();
            g_Title.text = g_Language.GetOption();
            g_fTitleY = 335.0f;
            g_Title.rectTransform.anchoredPosition = new Vector3(0.0f, g_fTitleY, 0.0f);

            g_bBMenuHide = false;
            g_fBMenuAlpha = 1.0f;

            for (int i = 0; i < g_BMenu.Length; ++i)
            {
                g_BMenu[i].gameObject.SetActive(true); 
                g_BMenu[i].SetActive(true);
            }

            // At the top level Return points to itself sideways; opening a page calls
            // UpdatePageButton, which replaces these links.
            g_BReturn.SetUpButton(g_BMenu[5]);
            g_BReturn.SetDownButton(g_BMenu[0]);
            g_BReturn.SetLeftButton(g_BReturn);
            g_BReturn.SetRightButton(g_BReturn);

            g_iPageSelect = -1;

            if (g_System.GetIsHideCursor()) g_System.SetCursorPos(g_BMenu[0].GetPos());

            for (int i = 0; i < g_Page.Length; ++i)
            {
                g_Page[i].SetValue(i);
            }
        }
        else
        {
            // g_iPageSelect is not cleared here; the next open resets it to -1.
            if (g_iPageSelect >= 0) g_Page[g_iPageSelect].SetEnable(false);
        }

        // Both directions reset the input delay and leave key-set mode.
        g_fControllVal = 0.0f;
        g_bSetKeyMode = false;
    }

    public bool GetEnable()
    {
        return g_bEnable;
    }

    /// <summary>
    /// Saves Config and then closes; every close path (Apply, cancel, option key) goes through
    /// here, so any change made so far is saved.
    /// </summary>
    public void ButtonClose()
    {
        // 儲存選項
        Config.SaveConfig();

        if (!g_bTitleScreen)
        {
            g_System.SetOpenOptionIng(false);
            g_System.SetCursorEnable(false);
        }
        else
        {
            GameObject TitleManagerObj = GameObject.FindGameObjectWithTag("TitleManager");

            // On the title screen the cursor is handed back to a TitleManager button, but only
            // when a TitleManager is found and the system cursor is hidden.
            if (TitleManagerObj != null && g_System.GetIsHideCursor())
            {
                TitleManagerObj.GetComponent<TitleManager>().SetCursorPosButton(2);
            }
        }

        g_System.SetBackgroundEnable(false);
        // The current title flag is passed back so SetEnable does not reset it to false.
        SetEnable(false, g_bTitleScreen);
    }

    public void ConfirmWindowExitConfig()
    {
    }
	
    // 更新 淡入淡出 與 更新全部顏色使用
    public void SetAllColor(Color col)
    {
        for (int i = 0; i < g_IBase.Length; ++i)
        {
            g_IBase[i].color = col;
        }
        g_Title.color = col;
        // Color * float scales all four channels, so faded parts also darken; for example, col
        // alpha 0.8 with g_fBMenuSelectAlpha 0.5 gives the bar RGB 0.5 and alpha 0.4.
        g_SelectBaseR.color = g_SelectBaseL.color = col * g_fBMenuSelectAlpha;

        // The menu buttons and Return/Default cross-fade: with g_fBMenuAlpha 0.25 and col alpha
        // 0.8, menu buttons get alpha 0.2 and Return/Default get 0.6.
        g_BApply.SetColor(col * g_fBMenuAlpha);
        for (int i = 0; i < g_BMenu.Length; ++i)
        {
            g_BMenu[i].SetColor(col * g_fBMenuAlpha);
        }
        g_BReturn.SetColor(col * (1.0f - g_fBMenuAlpha));
        g_BDefault.SetColor(col * (1.0f - g_fBMenuAlpha));

        // The flip buttons also need g_fControllerAlpha, so they stay hidden at the top menu and
        // outside controller mode.
        g_BNextPage.SetColor(col * g_fControllerAlpha * (1.0f - g_fBMenuAlpha));
        g_BPrePage.SetColor(col * g_fControllerAlpha * (1.0f - g_fBMenuAlpha));
    }

    /// <summary>
    /// Copies each entry that is 0 or more into its Config field for the given page and triggers
    /// the live update that field needs; negative entries leave a setting unchanged, a null array
    /// is ignored, and the array must be long enough for the highest slot read (17 entries for
    /// pages 5 and 8).
    /// </summary>
    public void AdjustGameSetting(int iPageIndex, int[] iData)
    {
        if (iData == null) return;

        switch (iPageIndex)
        {
            case 0:
                {
                    if (iData[0] >= 0) Config.iGameCursorSpeed = iData[0];
                    if (iData[1] >= 0) Config.iGameAttackShake = iData[1];
                    if (iData[2] >= 0)
                    {
                        Config.iGameAttackPause = iData[2];
                        SceneManager Sm = g_System.GetSceneManager();
                        if (Sm != null)
                        {
                            // An attack-pause value of 0 turns the scene's pause time off, and any
                            // other value turns it on.
                            if (Config.iGameAttackPause == 0) Sm.SetPauseTimeEnable(false);
                            else Sm.SetPauseTimeEnable(true);
                        }
                    }
                    
                    if (iData[3] >= 0) Config.iGameControllerShake = iData[3];
                    if (iData[4] >= 0)
                    {
                        Config.iGameCharacterSkin = iData[4];

                        WizardGirlManage Wgm = g_System.GetWizardGirlManage();
                        if (Wgm != null)
                        {
                            Wgm.SetSkin(Config.iGameCharacterSkin);
                        }
                    }
                        
                    if (iData[5] >= 0)
                    {
                        // The controller type decides the prompt sprites and the flip-button
                        // images, so all three are refreshed.
                        Config.iGameControllerType = iData[5];
                        g_System.UpdatePromptSprite();
                        UpdateControllerImage();
                        g_System.GetSavePage().UpdateControllerImage();
                    }
                    if (iData[6] >= 0) 
                    {
                        // Slot 6 is a choice index, 0 to 3, mapped to Unity SystemLanguage values;
                        // any other value leaves the language unchanged, but UpdateLanguage still
                        // runs.
                        switch (iData[6])
                        {
                            case 0:
                                Config.iSystemLanguage = (int)SystemLanguage.Chinese;
                                break;
                            case 1:
                                Config.iSystemLanguage = (int)SystemLanguage.ChineseSimplified;
                                break;
                            case 2:
                                Config.iSystemLanguage = (int)SystemLanguage.English;
                                break;
                            case 3:
                                Config.iSystemLanguage = (int)SystemLanguage.Japanese;
                                break;
                        }

                        g_System.UpdateLanguage();
                    }
                }

                break;
            case 1:
                {
                    // Fullscreen and resolution each call SetResolution, which reads both Config
                    // values, so changing one keeps the other.
                    if (iData[0] >= 0)
                    {
                        Config.iSceneFull = iData[0];
                        SetResolution();
                    }
                    if (iData[1] >= 0)
                    {
                        Config.iSceneResolution = iData[1];
                        SetResolution();
                    }
                    if (iData[2] >= 0)
                    {
                        Config.iSceneQuality = iData[2];

                        QualitySettings.SetQualityLevel(Config.iSceneQuality);
                    }
                    if (iData[3] >= 0)
                    {
                        // Depth of field is only stored here; nothing is applied in this method.
                        Config.iSceneDOF = iData[3];
                    }
                }
                break;
            case 2:
                {
                    // Distance takes effect by asking the camera, when there is one, to reset its
                    // normal distance.
                    if (iData[0] >= 0)
                    {
                        Config.iCameraDistance = iData[0];
                        PlayerCamera Cam = g_System.GetCamera();
                        if (Cam != null) 
                        { 
                            Cam.ResetCameraNormalDistance(); 
                        }
                    }
                        
                    if (iData[1] >= 0) Config.iCameraHorizontalReverse = iData[1];
                    if (iData[2] >= 0) Config.iCameraVerticalReverse = iData[2];
                    if (iData[3] >= 0) Config.iCameraMouseSpeed = iData[3];
                    if (iData[4] >= 0) Config.iCameraControllerSpeed = iData[4];
                    if (iData[5] >= 0) Config.iCameraMoveLerp = iData[5];
                    if (iData[6] >= 0) Config.iCameraLockAutoSwitch = iData[6];
                }
                break;
            case 3:
                {
                    // Fetched once and shared by the master and BGM branches; a null result skips
                    // the BGM reset.
                    SceneBGMController Bc = g_System.GetBGMController();

                    // The master volume also affects the music and every object tagged
                    // SoundEffect, so all of them reset their volume; tagged objects without a
                    // SoundEffect component are only logged.
                    if (iData[0] >= 0)
                    {
                        Config.iAudioAll = iData[0];

                        if (Bc != null)
                        {
                            Bc.ResetVolume();
                        }
                        
                        GameObject[] SoundEffectObjs = GameObject.FindGameObjectsWithTag("SoundEffect");
                        for (int i = 0; i < SoundEffectObjs.Length; ++i)
                        {
                            SoundEffect Se = SoundEffectObjs[i].GetComponent<SoundEffect>();
                            if (Se != null)
                            {
                                Se.ResetVolume();
                            }
                            else
                            {
                                Debug.Log("找不到音效 : " + SoundEffectObjs[i].name);
                            }
                        }

                    }
                    if (iData[1] >= 0)
                    {
                        Config.iAudioBGM = iData[1];

                        if (Bc != null)
                        {
                            Bc.ResetVolume();
                        }
                    }

                    if (iData[2] >= 0)
                    {
                        Config.iAudioSoundEffect = iData[2];

                        GameObject[] SoundEffectObjs = GameObject.FindGameObjectsWithTag("SoundEffect");
                        for (int i = 0; i < SoundEffectObjs.Length; ++i)
                        {
                            SoundEffect Se = SoundEffectObjs[i].GetComponent<SoundEffect>();
                            if (Se != null)
                            {
                                Se.ResetVolume();
                            }
                            else
                            {
                                Debug.Log("找不到音效 : " + SoundEffectObjs[i].name);
                            }
                        }
                    }

                    // The master volume also scales the voices, so they are refreshed for either.
                    if (iData[3] >= 0 || iData[0] >= 0)
                    {
                        if (iData[3] >= 0) Config.iAudioVoice = iData[3];

                        SceneManager Sm = g_System.GetSceneManager();
                        if (Sm != null)
                        {
                            Sm.ResetVoiceVoulme();
                        }

                        // The voice test plays only when the voice slot changed, not on a
                        // master-volume change.
                        if (iData[3] >= 0) g_System.GetSystemSound().PlayVoiceTest();

                        GameObject[] SoundObjs = GameObject.FindGameObjectsWithTag("Voice");
                        for (int i = 0; i < SoundObjs.Length; ++i)
                        {
                            SoundEffect Se = SoundObjs[i].GetComponent<SoundEffect>();
                            if (Se != null)
                            {
                                Se.ResetVolume();
                            }
                            else
                            {
                                Debug.Log("找不到語音 : " + SoundObjs[i].name);
                            }
                        }
                    }
                }
                break;
            // Keyboard page 4 holds the sixteen slots 0 to 15 for movement and action keys.
            case 4:
                {
                    if (iData[0] >= 0) Config.iKM_MoveFront = iData[0];
                    if (iData[1] >= 0) Config.iKM_MoveBack = iData[1];
                    if (iData[2] >= 0) Config.iKM_MoveLeft = iData[2];
                    if (iData[3] >= 0) Config.iKM_MoveRight = iData[3];

                    if (iData[4] >= 0) Config.iKM_Attack = iData[4];
                    if (iData[5] >= 0) Config.iKM_Aim = iData[5];
                    if (iData[6] >= 0) Config.iKM_Shot = iData[6];
                    if (iData[7] >= 0) Config.iKM_Switch = iData[7];
                    if (iData[8] >= 0) Config.iKM_Dash = iData[8];
                    if (iData[9] >= 0) Config.iKM_ResetCamera = iData[9];
                    if (iData[10] >= 0) Config.iKM_Jump = iData[10];
                    if (iData[11] >= 0) Config.iKM_Dodge = iData[11];
                    if (iData[12] >= 0) Config.iKM_Charge = iData[12];
                    if (iData[13] >= 0) Config.iKM_Check = iData[13];
                    if (iData[14] >= 0) Config.iKM_UseItem = iData[14];
                    if (iData[15] >= 0) Config.iKM_Discard = iData[15];
                }
                break;
            // Controller page 5 reads seventeen slots, 0 to 16.
            case 5:
                {
                    if (iData[0] >= 0) Config.iXB_Attack = iData[0];
                    if (iData[1] >= 0) Config.iXB_Aim = iData[1];
                    if (iData[2] >= 0) Config.iXB_Shot = iData[2];
                    if (iData[3] >= 0) Config.iXB_Switch = iData[3];
                    if (iData[4] >= 0) Config.iXB_Dash = iData[4];
                    if (iData[5] >= 0) Config.iXB_ResetCamera = iData[5];
                    if (iData[6] >= 0) Config.iXB_Jump = iData[6];
                    if (iData[7] >= 0) Config.iXB_Dodge = iData[7];
                    if (iData[8] >= 0) Config.iXB_Charge = iData[8];
                    if (iData[9] >= 0) Config.iXB_Check = iData[9];
                    if (iData[10] >= 0) Config.iXB_UseItem = iData[10];
                    if (iData[11] >= 0) Config.iXB_DiscardItem = iData[11];
                    if (iData[12] >= 0) Config.iXB_ItemSelectL = iData[12];
                    if (iData[13] >= 0) Config.iXB_ItemSelectR = iData[13];
                    if (iData[14] >= 0) Config.iXB_Pause = iData[14];
                    if (iData[15] >= 0) Config.iXB_Submit = iData[15];
                    if (iData[16] >= 0) Config.iXB_Cancel = iData[16];
                }
                break;
            // Keyboard page 6 holds walk, item select and fast keys.
            case 6:
                {
                    if (iData[0] >= 0) Config.iKM_Walk = iData[0];
                    if (iData[1] >= 0) Config.iKM_ItemSelectL = iData[1];
                    if (iData[2] >= 0) Config.iKM_ItemSelectR = iData[2];
                    if (iData[3] >= 0) Config.iKM_FastNull = iData[3];
                    if (iData[4] >= 0) Config.iKM_FastIce = iData[4];
                    if (iData[5] >= 0) Config.iKM_FastFire = iData[5];
                    if (iData[6] >= 0) Config.iKM_FastLightning = iData[6];

                    // Page 6 returns one more slot than it has fast-key fields. Index 7 is
                    // skipped, so the FastItem fields read iData[8] to iData[15]. DefaultConfig(6)
                    // skips index 7 the same way, so any change to this mapping has to be made in
                    // both places.
                    if (iData[8] >= 0) Config.iKM_FastItem00 = iData[8];
                    if (iData[9] >= 0) Config.iKM_FastItem01 = iData[9];
                    if (iData[10] >= 0) Config.iKM_FastItem02 = iData[10];
                    if (iData[11] >= 0) Config.iKM_FastItem03 = iData[11];
                    if (iData[12] >= 0) Config.iKM_FastItem04 = iData[12];
                    if (iData[13] >= 0) Config.iKM_FastItem05 = iData[13];
                    if (iData[14] >= 0) Config.iKM_FastItem06 = iData[14];
                    if (iData[15] >= 0) Config.iKM_FastItem07 = iData[15];
                }
                break;
            // Page 7 holds the controller direction bindings in slots 0 to 15.
            case 7:
                {
                    if (iData[0] >= 0) Config.iXB_MoveFront = iData[0];
                    if (iData[1] >= 0) Config.iXB_MoveBack = iData[1];
                    if (iData[2] >= 0) Config.iXB_MoveLeft = iData[2];
                    if (iData[3] >= 0) Config.iXB_MoveRight = iData[3];
                    if (iData[4] >= 0) Config.iXB_CameraUp = iData[4];
                    if (iData[5] >= 0) Config.iXB_CameraDown = iData[5];
                    if (iData[6] >= 0) Config.iXB_CameraLeft = iData[6];
                    if (iData[7] >= 0) Config.iXB_CameraRight = iData[7];
                    if (iData[8] >= 0) Config.iXB_OptionUp = iData[8];
                    if (iData[9] >= 0) Config.iXB_OptionDown = iData[9];
                    if (iData[10] >= 0) Config.iXB_OptionLeft = iData[10];
                    if (iData[11] >= 0) Config.iXB_OptionRight = iData[11];
                    if (iData[12] >= 0) Config.iXB_CursorUp = iData[12];
                    if (iData[13] >= 0) Config.iXB_CursorDown = iData[13];
                    if (iData[14] >= 0) Config.iXB_CursorLeft = iData[14];
                    if (iData[15] >= 0) Config.iXB_CursorRight = iData[15];
                }
                break;
            // Page 8 uses the same seventeen-slot layout as page 5, writing the PS4-named fields.
            case 8:
                {
                    if (iData[0] >= 0) Config.iPS4_Attack = iData[0];
                    if (iData[1] >= 0) Config.iPS4_Aim = iData[1];
                    if (iData[2] >= 0) Config.iPS4_Shot = iData[2];
                    if (iData[3] >= 0) Config.iPS4_Switch = iData[3];
                    if (iData[4] >= 0) Config.iPS4_Dash = iData[4];
                    if (iData[5] >= 0) Config.iPS4_ResetCamera = iData[5];
                    if (iData[6] >= 0) Config.iPS4_Jump = iData[6];
                    if (iData[7] >= 0) Config.iPS4_Dodge = iData[7];
                    if (iData[8] >= 0) Config.iPS4_Charge = iData[8];
                    if (iData[9] >= 0) Config.iPS4_Check = iData[9];
                    if (iData[10] >= 0) Config.iPS4_UseItem = iData[10];
                    if (iData[11] >= 0) Config.iPS4_DiscardItem = iData[11];
                    if (iData[12] >= 0) Config.iPS4_ItemSelectL = iData[12];
                    if (iData[13] >= 0) Config.iPS4_ItemSelectR = iData[13];
                    if (iData[14] >= 0) Config.iPS4_Pause = iData[14];
                    if (iData[15] >= 0) Config.iPS4_Submit = iData[15];
                    if (iData[16] >= 0) Config.iPS4_Cancel = iData[16];
                }
                break;
            // Page 9 mirrors page 7's layout, writing the PS4-named direction fields.
            case 9:
                {
                    if (iData[0] >= 0) Config.iPS4_MoveFront = iData[0];
                    if (iData[1] >= 0) Config.iPS4_MoveBack = iData[1];
                    if (iData[2] >= 0) Config.iPS4_MoveLeft = iData[2];
                    if (iData[3] >= 0) Config.iPS4_MoveRight = iData[3];
                    if (iData[4] >= 0) Config.iPS4_CameraUp = iData[4];
                    if (iData[5] >= 0) Config.iPS4_CameraDown = iData[5];
                    if (iData[6] >= 0) Config.iPS4_CameraLeft = iData[6];
                    if (iData[7] >= 0) Config.iPS4_CameraRight = iData[7];
                    if (iData[8] >= 0) Config.iPS4_OptionUp = iData[8];
                    if (iData[9] >= 0) Config.iPS4_OptionDown = iData[9];
                    if (iData[10] >= 0) Config.iPS4_OptionLeft = iData[10];
                    if (iData[11] >= 0) Config.iPS4_OptionRight = iData[11];
                    if (iData[12] >= 0) Config.iPS4_CursorUp = iData[12];
                    if (iData[13] >= 0) Config.iPS4_CursorDown = iData[13];
                    if (iData[14] >= 0) Config.iPS4_CursorLeft = iData[14];
                    if (iData[15] >= 0) Config.iPS4_CursorRight = iData[15];
                }
                break;
        }
    }

    /// <summary>
    /// Pushes the current Config values, whatever set them, into every live system at once
    /// (language, prompts, resolution, quality, skin, pause, camera, music, effects and voices)
    /// without reading any page.
    /// </summary>
    public void AdjustAllGameSetting()
    {
        if (g_System.GetUIController() != null && !g_bTitleScreen)
        {
            g_System.GetUIController().UpdatePassiveEventButtonSprite();
            g_System.GetUIController().UpdateItemFastKey();
        }

        g_System.UpdateLanguage();
        g_System.UpdatePromptSprite();
        UpdateControllerImage();
        g_System.GetSavePage().UpdateControllerImage();
        
        // SetResolution may also repair an out-of-range resolution index before applying it.
        SetResolution();

        QualitySettings.SetQualityLevel(Config.iSceneQuality);

        WizardGirlManage Wgm = g_System.GetWizardGirlManage();
        if (Wgm != null)
        {
            Wgm.SetSkin(Config.iGameCharacterSkin);
        }

        // Fetched once here and reused for the voice volume reset below.
        SceneManager Sm = g_System.GetSceneManager();
        if (Sm != null)
        {
            if (Config.iGameAttackPause == 0) Sm.SetPauseTimeEnable(false);
            else Sm.SetPauseTimeEnable(true);
        }

        PlayerCamera Cam = g_System.GetCamera();
        if (Cam != null) { Cam.ResetCameraNormalDistance(); }

        SceneBGMController Bc = g_System.GetBGMController();
        if (Bc != null)
        {
            Bc.ResetVolume();
        }

        GameObject[] SoundEffectObjs = GameObject.FindGameObjectsWithTag("SoundEffect");
        for (int i = 0; i < SoundEffectObjs.Length; ++i)
        {
            SoundEffect Se = SoundEffectObjs[i].GetComponent<SoundEffect>();
            if (Se != null)
            {
                Se.ResetVolume();
            }
            else
            {
                Debug.Log("找不到音效 : " + SoundEffectObjs[i].name);
            }
        }

        if (Sm != null)
        {
            Sm.ResetVoiceVoulme();
        }

        GameObject[] SoundObjs = GameObject.FindGameObjectsWithTag("Voice");
        for (int i = 0; i < SoundObjs.Length; ++i)
        {
            SoundEffect Se = SoundObjs[i].GetComponent<SoundEffect>();
            if (Se != null)
            {
                Se.ResetVolume();
            }
            else
            {
                Debug.Log("找不到語音 : " + SoundObjs[i].name);
            }
        }
    }

    /// <summary>
    /// Copies a page's full GetValue array into Config with no 0-or-more filter and no live side
    /// effects; a null array leaves Config untouched, and the caller must apply side effects, as
    /// Submit does through AdjustGameSetting.
    /// </summary>
    public void DefaultConfig(int iPageIndex)
    {
        int[] iDataArray = null;
        switch (iPageIndex)
        {
            case 0:
                {
                    if ((iDataArray = g_Page[iPageIndex].GetValue()) != null)
                    {
                        Config.iGameCursorSpeed = iDataArray[0];
                        Config.iGameAttackShake = iDataArray[1];
                        Config.iGameAttackPause = iDataArray[2];
                        Config.iGameControllerShake = iDataArray[3];
                        Config.iGameCharacterSkin = iDataArray[4];
                        Config.iGameControllerType = iDataArray[5];
                        // Same index-to-language mapping as AdjustGameSetting; a value outside 0
                        // to 3 keeps the current language.
                        switch (iDataArray[6])
                        {
                            case 0:
                                Config.iSystemLanguage = (int)SystemLanguage.Chinese;
                                break;
                            case 1:
                                Config.iSystemLanguage = (int)SystemLanguage.ChineseSimplified;
                                break;
                            case 2:
                                Config.iSystemLanguage = (int)SystemLanguage.English;
                                break;
                            case 3:
                                Config.iSystemLanguage = (int)SystemLanguage.Japanese;
                                break;
                        }
                    }
                }
                break;
            case 1:
                {
                    if ((iDataArray = g_Page[iPageIndex].GetValue()) != null)
                    { 
                        Config.iSceneFull = iDataArray[0];
                        Config.iSceneResolution = iDataArray[1];
                        Config.iSceneQuality = iDataArray[2];
                        Config.iSceneDOF = iDataArray[3];
                    }
                }
                break;
            case 2:
                {
                    if ((iDataArray = g_Page[iPageIndex].GetValue()) != null)
                    {
                        Config.iCameraDistance = iDataArray[0];
                        Config.iCameraHorizontalReverse = iDataArray[1];
                        Config.iCameraVerticalReverse = iDataArray[2];
                        Config.iCameraMouseSpeed = iDataArray[3];
                        Config.iCameraControllerSpeed = iDataArray[4];
                        Config.iCameraMoveLerp = iDataArray[5];
                        Config.iCameraLockAutoSwitch = iDataArray[6];
                    }
                }
                break;
            case 3:
                {
                    if ((iDataArray = g_Page[iPageIndex].GetValue()) != null)
                    {
                        Config.iAudioAll = iDataArray[0];
                        Config.iAudioBGM = iDataArray[1];
                        Config.iAudioSoundEffect = iDataArray[2];
                        Config.iAudioVoice = iDataArray[3];
                    }
                }
                break;
            case 4:
                if ((iDataArray = g_Page[iPageIndex].GetValue()) != null)
                {
                    Config.iKM_MoveFront = iDataArray[0];
                    Config.iKM_MoveBack = iDataArray[1];
                    Config.iKM_MoveLeft = iDataArray[2];
                    Config.iKM_MoveRight = iDataArray[3];

                    Config.iKM_Attack = iDataArray[4];
                    Config.iKM_Aim = iDataArray[5];
                    Config.iKM_Shot = iDataArray[6];
                    Config.iKM_Switch = iDataArray[7];
                    Config.iKM_Dash = iDataArray[8];
                    Config.iKM_ResetCamera = iDataArray[9];
                    Config.iKM_Jump = iDataArray[10];
                    Config.iKM_Dodge = iDataArray[11];
                    Config.iKM_Charge = iDataArray[12];
                    Config.iKM_Check = iDataArray[13];
                    Config.iKM_UseItem = iDataArray[14];
                    Config.iKM_Discard = iDataArray[15];
               }
               break;
            case 5:
               if ((iDataArray = g_Page[iPageIndex].GetValue()) != null)
               {
                   Config.iXB_Attack = iDataArray[0];
                   Config.iXB_Aim = iDataArray[1];
                   Config.iXB_Shot = iDataArray[2];
                   Config.iXB_Switch = iDataArray[3];
                   Config.iXB_Dash = iDataArray[4];
                   Config.iXB_ResetCamera = iDataArray[5];
                   Config.iXB_Jump = iDataArray[6];
                   Config.iXB_Dodge = iDataArray[7];
                   Config.iXB_Charge = iDataArray[8];
                   Config.iXB_Check = iDataArray[9];
                   Config.iXB_UseItem = iDataArray[10];
                   Config.iXB_DiscardItem = iDataArray[11];
                   Config.iXB_ItemSelectL = iDataArray[12];
                   Config.iXB_ItemSelectR = iDataArray[13];
                   Config.iXB_Pause = iDataArray[14];
                   Config.iXB_Submit = iDataArray[15];
                   Config.iXB_Cancel = iDataArray[16];
               }
               break;
            case 6:
               if ((iDataArray = g_Page[iPageIndex].GetValue()) != null)
               {
                   Config.iKM_Walk = iDataArray[0];
                   Config.iKM_ItemSelectL = iDataArray[1];
                   Config.iKM_ItemSelectR = iDataArray[2];
                   Config.iKM_FastNull = iDataArray[3];
                   Config.iKM_FastIce = iDataArray[4];
                   Config.iKM_FastFire = iDataArray[5];
                   Config.iKM_FastLightning = iDataArray[6];

                   // Index 7 is skipped as in AdjustGameSetting's page 6 branch, so both methods
                   // must change together.
                   Config.iKM_FastItem00 = iDataArray[8];
                   Config.iKM_FastItem01 = iDataArray[9];
                   Config.iKM_FastItem02 = iDataArray[10];
                   Config.iKM_FastItem03 = iDataArray[11];
                   Config.iKM_FastItem04 = iDataArray[12];
                   Config.iKM_FastItem05 = iDataArray[13];
                   Config.iKM_FastItem06 = iDataArray[14];
                   Config.iKM_FastItem07 = iDataArray[15];
               }
               break;
            case 7:
               if ((iDataArray = g_Page[iPageIndex].GetValue()) != null)
               {
                   Config.iXB_MoveFront = iDataArray[0];
                   Config.iXB_MoveBack = iDataArray[1];
                   Config.iXB_MoveLeft = iDataArray[2];
                   Config.iXB_MoveRight = iDataArray[3];
                   Config.iXB_CameraUp = iDataArray[4];
                   Config.iXB_CameraDown = iDataArray[5];
                   Config.iXB_CameraLeft = iDataArray[6];
                   Config.iXB_CameraRight = iDataArray[7];
                   Config.iXB_OptionUp = iDataArray[8];
                   Config.iXB_OptionDown = iDataArray[9];
                   Config.iXB_OptionLeft = iDataArray[10];
                   Config.iXB_OptionRight = iDataArray[11];
                   Config.iXB_CursorUp = iDataArray[12];
                   Config.iXB_CursorDown = iDataArray[13];
                   Config.iXB_CursorLeft = iDataArray[14];
                   Config.iXB_CursorRight = iDataArray[15];
               }
               break;
            case 8:
               if ((iDataArray = g_Page[iPageIndex].GetValue()) != null)
               {
                   Config.iPS4_Attack = iDataArray[0];
                   Config.iPS4_Aim = iDataArray[1];
                   Config.iPS4_Shot = iDataArray[2];
                   Config.iPS4_Switch = iDataArray[3];
                   Config.iPS4_Dash = iDataArray[4];
                   Config.iPS4_ResetCamera = iDataArray[5];
                   Config.iPS4_Jump = iDataArray[6];
                   Config.iPS4_Dodge = iDataArray[7];
                   Config.iPS4_Charge = iDataArray[8];
                   Config.iPS4_Check = iDataArray[9];
                   Config.iPS4_UseItem = iDataArray[10];
                   Config.iPS4_DiscardItem = iDataArray[11];
                   Config.iPS4_ItemSelectL = iDataArray[12];
                   Config.iPS4_ItemSelectR = iDataArray[13];
                   Config.iPS4_Pause = iDataArray[14];
                   Config.iPS4_Submit = iDataArray[15];
                   Config.iPS4_Cancel = iDataArray[16];
               }
               break;
            case 9:
               if ((iDataArray = g_Page[iPageIndex].GetValue()) != null)
               {
                   Config.iPS4_MoveFront = iDataArray[0];
                   Config.iPS4_MoveBack = iDataArray[1];
                   Config.iPS4_MoveLeft = iDataArray[2];
                   Config.iPS4_MoveRight = iDataArray[3];
                   Config.iPS4_CameraUp = iDataArray[4];
                   Config.iPS4_CameraDown = iDataArray[5];
                   Config.iPS4_CameraLeft = iDataArray[6];
                   Config.iPS4_CameraRight = iDataArray[7];
                   Config.iPS4_OptionUp = iDataArray[8];
                   Config.iPS4_OptionDown = iDataArray[9];
                   Config.iPS4_OptionLeft = iDataArray[10];
                   Config.iPS4_OptionRight = iDataArray[11];
                   Config.iPS4_CursorUp = iDataArray[12];
                   Config.iPS4_CursorDown = iDataArray[13];
                   Config.iPS4_CursorLeft = iDataArray[14];
                   Config.iPS4_CursorRight = iDataArray[15];
               }
                break;

        }
    }

    /// <summary>
    /// A Config.iSceneFull of 0 means windowed and any other value fullscreen; the resolution index
    /// selects an entry of the system's resolution list.
    /// </summary>
    private void SetResolution()
    {
        bool bIsFull;
        if (Config.iSceneFull == 0)
        {
            bIsFull = false;
        }
        else
        {
            bIsFull = true;
        }

        // 保護處理    
        System.Collections.Generic.List<Resolution> ResolutionList = g_System.GetResolutionList();        
        // An index outside the list is reset to 0, and page 1 gets SetDefaultIndex(1), slot 1
        // being the one AdjustGameSetting maps to iSceneResolution; for example, with 5
        // resolutions a saved index of 7 becomes 0.
        if (Config.iSceneResolution >= ResolutionList.Count || Config.iSceneResolution < 0)
        {
            Config.iSceneResolution = 0;
            g_Page[1].SetDefaultIndex(1);
        }

        Screen.SetResolution(ResolutionList[Config.iSceneResolution].width, ResolutionList[Config.iSceneResolution].height, bIsFull);
        
        UIController Uc = g_System.GetUIController();
        if (Uc != null)
        {
            // The UIController, when present, is told to adapt to the new resolution.
            Uc.ResetResolution();
        }
    }

    /// <summary>
    /// Polls for one new binding: a pressed key is found by scanning every KeyCode in enum order
    /// and taking the first one down; with no key down, GameInput reports an axis pushed past 0.5;
    /// with neither, key-set mode simply continues on the next frame.
    /// </summary>
    private void SetKeyMode()
    {
        int iKeyID = -1;
        if (Input.anyKeyDown)
        {
            foreach (KeyCode KeyID in System.Enum.GetValues(typeof(KeyCode)))
            {
                if (Input.GetKeyDown(KeyID))
                {
                    iKeyID = (int)KeyID;
                    break;
                }
            }
        }
        else
        {
            iKeyID = GameInput.GetAxisKeyDownID(0.5f);
        }

        if (iKeyID >= 0)
        {
            bool bAvailable = false;

            // Keyboard pages 4 and 6 accept only keyboard/mouse keys that Config allows, and every
            // other page accepts only joystick keys.
            if (g_iPageSelect == 4 || g_iPageSelect == 6)
            {
                if (GameInput.CheckIsKeyboardMouseKey(iKeyID) && Config.CheckAvailableKeyID(iKeyID)) bAvailable = true;
            }
            else
            {
                if (GameInput.CheckIsJoystickKey(iKeyID)) bAvailable = true;
            }

            // Config.SetNewKeyID can still reject the key, and its result decides success.
            if (bAvailable) bAvailable = Config.SetNewKeyID(g_iPageSelect, g_iSetKeyIndex, iKeyID);

            if (bAvailable)
            {
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.MODIFYKEY);
                // After a successful bind, pages 4 to 9 all reload their values from Config, and
                // every prompt and controller image is refreshed.
                for (int i = 4; i < 10; ++i) { g_Page[i].SetValue(i); }

                g_System.UpdatePromptSprite();

                if (g_System.GetUIController() != null && !g_bTitleScreen)
                {
                    g_System.GetUIController().UpdatePassiveEventButtonSprite();
                    g_System.GetUIController().UpdateItemFastKey();
                }

                UpdateControllerImage();
                g_System.GetSavePage().UpdateControllerImage();
            }
            else
            {
                // A rejected key opens the confirm window, which makes Update hide the menu until
                // it closes.
                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.CONFIRM);
                g_ConfirmWindow.SetEnable(true, UIConfirmWindow.ConfirmWindowTyep.UnavailableKeyID);
            }
            // Key-set mode ends whether the key was taken or not, and the delay restarts so the
            // same press is not read as navigation.
            g_bSetKeyMode = false;
            g_System.GetControllerImage().SetEnable(false);
            g_fControllVal = 0.0f;
        }
    }

    /// <summary>
    /// Moves the system cursor back onto the focused button; it does nothing when no button is
    /// focused.
    /// </summary>
    public void RessetCursorPos()
    {
        if (g_SelectIng != null)
        {
            g_System.SetCursorPos(g_SelectIng.GetPos());
        }
    }

    public void SetIsController(bool bIsController)
    {
        g_bIsController = bIsController;
    }

    /// <summary>
    /// Type 0 shows the XB_ sprites and type 1 the P4_ sprites on the flip buttons; any other value
    /// leaves the current sprites.
    /// </summary>
    public void UpdateControllerImage()
    {
        if (Config.iGameControllerType == 0)
        {
            g_BNextPage.SetSprite(g_System.GetControllerImage().XB_RB);
            g_BPrePage.SetSprite(g_System.GetControllerImage().XB_LB);
        }
        else if (Config.iGameControllerType == 1)
        {
            g_BNextPage.SetSprite(g_System.GetControllerImage().P4_R1);
            g_BPrePage.SetSprite(g_System.GetControllerImage().P4_L1);
        }
    }
    /// <summary>
    /// Retexts every button and page; the title is always set to the top-level option text, even
    /// while a page is open.
    /// </summary>
    public void UpdateLanguage()
    {
        g_Title.text = g_Language.GetOption();

        g_BMenu[0].SetText(g_Language.GetOptionGame());
        g_BMenu[1].SetText(g_Language.GetOptionScreen());
        g_BMenu[2].SetText(g_Language.GetOptionCamera());
        g_BMenu[3].SetText(g_Language.GetOptionVolume());
        g_BMenu[4].SetText(g_Language.GetOptionKeyboard());
        g_BMenu[5].SetText(g_Language.GetOptionController());

        g_BReturn.SetText(g_Language.GetReturn());
        g_BApply.SetText(g_Language.GetConfirm());
        g_BDefault.SetText(g_Language.GetDefault());

        for (int i = 0; i < g_Page.Length; ++i)
        {
            g_Page[i].UpdateLanguage(g_Language);
        }

        g_BPrePage.SetText(g_Language.GetSetPreviousPage());
        g_BNextPage.SetText(g_Language.GetSetNextPage());
    }
}
