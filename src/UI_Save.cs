/*
 * Drives a paged save-slot window with nine slot fields, three per page across three pages, used
 * both to start a new game and to load or delete a save. InitData must run first: it finds every
 * child object, wires the keyboard and controller neighbour graph between the buttons, and leaves
 * the window hidden. SetEnable opens or closes the window, and Update then fades it in or out and
 * reads input each frame. On a slot choice, the window opens a confirm or difficulty window on
 * SystemUIController, which later calls back into CreateNewSaveFile, LoadSaveFile or
 * DeleteSaveFile. g_fAlpha, g_fHideAlpha and g_fControllerAlpha are multiplied together so the
 * panel fades with both its own state and any overlay window.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Save : MonoBehaviour {

    //--------------------------------------

    private SystemUILanguage g_Language;    //語言系統

    /// <summary>
    /// Public sprite array set in the inspector.
    /// </summary>
    public Sprite[] Place;

    private SystemUIController g_System;

    private RectTransform g_RT;
    /// <summary>
    /// Target open state; Update fades g_fAlpha toward 1 while true and toward 0 while false,
    /// deactivating the object once faded out.
    /// </summary>
    private bool g_bEnable;

    /// <summary>
    /// Open/close fade factor in 0..1, multiplied into every colour the window sets each frame.
    /// </summary>
    private float g_fAlpha;
    /// <summary>
    /// Panel scale, reset to 0.5 on opening and eased toward 1 in Update.
    /// </summary>
    private float g_fScale;
    /// <summary>
    /// Lerp rate per second: with t = deltaTime * 10 at 60 fps, t is about 0.167, so a fade from 0
    /// reaches about 0.167 after one frame.
    /// </summary>
    private const float g_fShowSpeed = 10.0f;

    /// <summary>
    /// Seconds the window ignores input after each SetEnable call, counted by g_fControllVal.
    /// </summary>
    private const float g_fControll = 0.2f;

    /// <summary>
    /// Reset to 0 by every SetEnable call; Update adds deltaTime until it reaches g_fControll
    /// before reading any input.
    /// </summary>
    private float g_fControllVal;

    private Text g_TTitle;

    private string g_sNewGame;
    private string g_sLoadGame;

    /// <summary>
    /// Eleven frame images: the nine-slice background pieces, then the upper and lower frame
    /// strips.
    /// </summary>
    private Image[] g_IBase;
    private UIButton g_BClose;
    private UIButton g_BLeftPage;
    private UIButton g_BRightPage;
    private UIButton g_BPrePage;
    private UIButton g_BNextPage;
    private UIButton g_BSave01;
    private UIButton g_BSave02;
    private UIButton g_BSave03;
    private UIButton g_BDelete01;
    private UIButton g_BDelete02;
    private UIButton g_BDelete03;
    /// <summary>
    /// Button under the cursor or reached by directional navigation; rebuilt from the cursor
    /// position every frame by CursorOn, and null when nothing is hovered.
    /// </summary>
    private UIButton g_BSelectIng;

    private Text g_TNumber;
    /// <summary>
    /// All nine slot fields; page p shows indices p*3 to p*3+2.
    /// </summary>
    private UI_SaveField[] g_SaveField;
    /// <summary>
    /// Slot field under the cursor on the current page, or null; the create and load callbacks act
    /// on this field.
    /// </summary>
    private UI_SaveField g_SaveSelect;
    private RectTransform g_RTSelect;
    private Image g_ISaveSelectL;
    private Image g_ISaveSelectR;
    private float g_fSelectAlpha;

    /// <summary>
    /// Second highlight, shown only over the close and delete buttons.
    /// </summary>
    private RectTransform g_RTSelect02;
    private Image g_ISaveSelectL02;
    private Image g_ISaveSelectR02;
    private float g_fSelectAlpha02;

    private const int g_iPageMax = 3;
    /// <summary>
    /// Current page in 0..2, kept in range by SetPage.
    /// </summary>
    private int g_iPage;

    private Image g_IPageCurent;
    private Image g_IPageCurentNon00;
    private Image g_IPageCurentNon01;
    private Image g_IPageCurentNon02;

    /// <summary>
    /// Slot index chosen for deletion by KeyDownSubmit, read later by DeleteSaveFile once the
    /// confirm window has been answered.
    /// </summary>
    private int g_iDeleteIndex;

    public enum SaveMode
    {
        Null = 0,
        NewSave = 1,
        LoadSave = 2,
    }
    private SaveMode g_Mode;

    /// <summary>
    /// Fades to 0 while a confirm, difficulty or scene-switch window is open, so the panel dims
    /// behind it, and returns to 1 afterwards.
    /// </summary>
    private float g_fHideAlpha;

    /// <summary>
    /// True when input is not from the keyboard; it controls whether the page-key icons fade in.
    /// </summary>
    private bool g_bIsController;
    private float g_fControllerAlpha;

    /// <summary>
    /// One slot's stored state, passed to that slot field by SetSaveFieldData.
    /// </summary>
    public struct SaveFieldData
    {
        public bool g_bDemoCompleted;

        public bool g_bLoadData;
        public int iLevelNumber;
        public int iSavePointNumber;

        public float fGameTime;
        public int iSaveYear;
        public int iSaveMonth;
        public int iSaveDay;
        public int iSaveHour;
        public int iSaveMinute;
        public int iSaveSecond;
        public int iDifficulty;
    }

    //---------逐幀處理
    private bool g_bPreCursorOn;
    /// <summary>
    /// Set by CursorOn when anything is hovered; compared with g_bPreCursorOn so the hover sound
    /// plays only when hovering begins.
    /// </summary>
    private bool g_bCursorOn;
    private float g_fDeltaTime;

    //--------------------------------------

	// Use this for initialization
	void Start () {

	}

    /// <summary>
    /// 初始化
    /// </summary>
    public void InitData(SystemUIController System)
    {
        // Caches the controller and its language system, which later steps and UpdateLanguage rely
        // on.
        g_System = System;
        g_Language = g_System.GetSystemUILanguage();

        // Every later child lookup goes through this transform, so the expected child names have
        // to exist under this object.
        g_RT = GetComponent<RectTransform>();

        g_TTitle = g_RT.FindChild("Title").GetComponent<Text>();

        //---------------記錄物件
        g_IBase = new Image[11];
        Transform tBase = g_RT.FindChild("Base");
        g_IBase[0] = tBase.FindChild("LU").GetComponent<Image>();
        g_IBase[1] = tBase.FindChild("CU").GetComponent<Image>();
        g_IBase[2] = tBase.FindChild("RU").GetComponent<Image>();
        g_IBase[3] = tBase.FindChild("LC").GetComponent<Image>();
        g_IBase[4] = tBase.FindChild("CC").GetComponent<Image>();
        g_IBase[5] = tBase.FindChild("RC").GetComponent<Image>();
        g_IBase[6] = tBase.FindChild("LD").GetComponent<Image>();
        g_IBase[7] = tBase.FindChild("CD").GetComponent<Image>();
        g_IBase[8] = tBase.FindChild("RD").GetComponent<Image>();
        g_IBase[9] = tBase.FindChild("FrameUp").GetComponent<Image>();
        g_IBase[10] = tBase.FindChild("FrameDown").GetComponent<Image>();

        //---------按鈕
        Transform tButton = g_RT.FindChild("Button");

        //--上面
        g_BClose = tButton.FindChild("BClose").GetComponent<UIButton>();
        // Each button gets the system controller before the neighbour links below are set.
        g_BClose.InitData(g_System);

        g_BRightPage = tButton.FindChild("BRightPage").GetComponent<UIButton>();
        g_BRightPage.InitData(g_System);

        g_BLeftPage = tButton.FindChild("BLeftPage").GetComponent<UIButton>();
        g_BLeftPage.InitData(g_System);

        g_BPrePage = tButton.FindChild("BPrePage").GetComponent<UIButton>();
        g_BPrePage.InitData(g_System);

        g_BNextPage = tButton.FindChild("BNextPage").GetComponent<UIButton>();
        g_BNextPage.InitData(g_System);

        g_BSave01 = tButton.FindChild("Save01").GetComponent<UIButton>();
        g_BSave01.InitData(g_System);

        g_BSave02 = tButton.FindChild("Save02").GetComponent<UIButton>();
        g_BSave02.InitData(g_System);

        g_BSave03 = tButton.FindChild("Save03").GetComponent<UIButton>();
        g_BSave03.InitData(g_System);

        g_BDelete01 = tButton.FindChild("Delete01").GetComponent<UIButton>();
        g_BDelete01.InitData(g_System);

        g_BDelete02 = tButton.FindChild("Delete02").GetComponent<UIButton>();
        g_BDelete02.InitData(g_System);

        g_BDelete03 = tButton.FindChild("Delete03").GetComponent<UIButton>();
        g_BDelete03.InitData(g_System);
        //--

        //--上
        g_BClose.SetUpButton(g_BSave03);
        // Neighbour links for directional input: Update moves g_BSelectIng to the button returned
        // by these getters; the close button wraps vertically between Save03 and Save01 and maps
        // left and right to itself.
        g_BClose.SetDownButton(g_BSave01);
        g_BClose.SetLeftButton(g_BClose);
        g_BClose.SetRightButton(g_BClose);

        g_BRightPage.SetUpButton(g_BDelete01);
        g_BRightPage.SetDownButton(g_BDelete03);
        g_BRightPage.SetLeftButton(g_BDelete02);
        g_BRightPage.SetRightButton(g_BLeftPage);

        g_BLeftPage.SetUpButton(g_BSave01);
        g_BLeftPage.SetDownButton(g_BSave03);
        g_BLeftPage.SetLeftButton(g_BRightPage);
        g_BLeftPage.SetRightButton(g_BSave02);

        g_BSave01.SetUpButton(g_BClose);
        g_BSave01.SetDownButton(g_BSave02);
        g_BSave01.SetLeftButton(g_BDelete01);
        // Each save button links left and right to the delete button in the same row, so either
        // horizontal direction toggles between the two.
        g_BSave01.SetRightButton(g_BDelete01);

        g_BSave02.SetUpButton(g_BSave01);
        g_BSave02.SetDownButton(g_BSave03);
        g_BSave02.SetLeftButton(g_BDelete02);
        g_BSave02.SetRightButton(g_BDelete02);

        g_BSave03.SetUpButton(g_BSave02);
        g_BSave03.SetDownButton(g_BClose);
        g_BSave03.SetLeftButton(g_BDelete03);
        g_BSave03.SetRightButton(g_BDelete03);

        g_BDelete01.SetUpButton(g_BClose);
        g_BDelete01.SetDownButton(g_BDelete02);
        g_BDelete01.SetLeftButton(g_BSave01);
        g_BDelete01.SetRightButton(g_BSave01);

        g_BDelete02.SetUpButton(g_BDelete01);
        g_BDelete02.SetDownButton(g_BDelete03);
        g_BDelete02.SetLeftButton(g_BSave02);
        g_BDelete02.SetRightButton(g_BSave02);

        g_BDelete03.SetUpButton(g_BDelete02);
        g_BDelete03.SetDownButton(g_BClose);
        g_BDelete03.SetLeftButton(g_BSave03);
        g_BDelete03.SetRightButton(g_BSave03);

        //--

        //--左右
        g_BPrePage.SetUpButton(g_BClose);
        // The page-key buttons link only to each other sideways and out to the close, delete or
        // save buttons vertically.
        g_BPrePage.SetDownButton(g_BDelete01);
        g_BPrePage.SetLeftButton(g_BNextPage);
        g_BPrePage.SetRightButton(g_BNextPage);

        g_BNextPage.SetUpButton(g_BClose);
        g_BNextPage.SetDownButton(g_BSave01);
        g_BNextPage.SetLeftButton(g_BPrePage);
        g_BNextPage.SetRightButton(g_BPrePage);

        //---------記錄
        g_TNumber = g_RT.FindChild("TPageNumber").GetComponent<Text>();

        // The current-page marker and three page dots start fully transparent and get the panel
        // alpha through SetAllColor.
        g_IPageCurent = g_RT.FindChild("IPageCurent").GetComponent<Image>();
        g_IPageCurentNon00 = g_RT.FindChild("IPageCurentNon00").GetComponent<Image>();
        g_IPageCurentNon01 = g_RT.FindChild("IPageCurentNon01").GetComponent<Image>();
        g_IPageCurentNon02 = g_RT.FindChild("IPageCurentNon02").GetComponent<Image>();

        g_IPageCurent.color = g_IPageCurentNon00.color = g_IPageCurentNon01.color = g_IPageCurentNon02.color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 0.0f);

        //---------存檔欄位
        Transform tSaveFieldRoot = g_RT.FindChild("SaveFieldRoot");
        g_SaveField = new UI_SaveField[9];
        g_SaveField[0] = tSaveFieldRoot.FindChild("00").GetComponent<UI_SaveField>();
        g_SaveField[1] = tSaveFieldRoot.FindChild("01").GetComponent<UI_SaveField>();
        g_SaveField[2] = tSaveFieldRoot.FindChild("02").GetComponent<UI_SaveField>();
        g_SaveField[3] = tSaveFieldRoot.FindChild("03").GetComponent<UI_SaveField>();
        g_SaveField[4] = tSaveFieldRoot.FindChild("04").GetComponent<UI_SaveField>();
        g_SaveField[5] = tSaveFieldRoot.FindChild("05").GetComponent<UI_SaveField>();
        g_SaveField[6] = tSaveFieldRoot.FindChild("06").GetComponent<UI_SaveField>();
        g_SaveField[7] = tSaveFieldRoot.FindChild("07").GetComponent<UI_SaveField>();
        g_SaveField[8] = tSaveFieldRoot.FindChild("08").GetComponent<UI_SaveField>();

        for (int i = 0; i < g_SaveField.Length; i++)
        {
            // Column x from i % 3: i=0 gives (-1)*-180-28 = 152, i=1 gives -28, i=2 gives -208, so
            // the same three columns repeat on every page.
            float x = ((i % 3) - 1) * -180.0f - 28.0f;
            float y = 0.0f;

            // Indices 3 to 8 get 256 in the other coordinate; 0 to 2 get 0.
            if (i > 2)
            {
                y = 256.0f;
            }

            // The field receives this window, its index and the two coordinates in the order y
            // then x; SetEnable repeats the same layout through SetPos.
            g_SaveField[i].InitData( this, i, y, x,g_System);

            g_SaveField[i].SetEnable(true, 0);
        }

        g_iPage = 0;

        // First highlight, placed over the hovered slot field.
        g_RTSelect = g_RT.FindChild("SaveSelect").GetComponent<RectTransform>();
        g_ISaveSelectL = g_RTSelect.FindChild("L").GetComponent<Image>();
        g_ISaveSelectR = g_RTSelect.FindChild("R").GetComponent<Image>();
        // The assignment inside the expression also resets g_fSelectAlpha to 0.
        g_ISaveSelectL.color = g_ISaveSelectR.color = new Color(1.0f, 1.0f, 1.0f, g_fSelectAlpha = 0.0f);

        g_RTSelect02 = g_RT.FindChild("BSelect").GetComponent<RectTransform>();
        g_ISaveSelectL02 = g_RTSelect02.FindChild("L").GetComponent<Image>();
        g_ISaveSelectR02 = g_RTSelect02.FindChild("R").GetComponent<Image>();
        g_ISaveSelectL02.color = g_ISaveSelectR02.color = new Color(1.0f, 1.0f, 1.0f, g_fSelectAlpha02 = 0.0f);

        //顯示透明度
        g_fHideAlpha = 1.0f;

        // Starts hidden; SetEnable(true, ...) activates the object again.
        g_RT.gameObject.SetActive(g_bEnable = false);

        g_bIsController = false;

        g_fControllerAlpha = 0.0f;

        //--------------------
        SetAllColor(new Color(1.0f, 1.0f, 1.0f, g_fAlpha = 0.0f));
    }

    /// <summary>
    /// 逐幀執行
    /// </summary>
    void Update()
    {
        g_fDeltaTime = Time.deltaTime;
        // Cleared each frame and set again only if CursorOn finds a hovered element, which drives
        // the hover sound at the end.
        g_bCursorOn = false;

        // The page-key icon fade runs even while the panel is closed or hidden; the 0.999 and
        // 0.001 bounds stop the lerp once it is close enough.
        if (g_bIsController)
        {
            if (g_fControllerAlpha < 0.999f)
            {
                g_fControllerAlpha = Mathf.Lerp(g_fControllerAlpha, 1.0f, g_fDeltaTime * g_fShowSpeed);
            }
        }
        else
        {
            if (g_fControllerAlpha > 0.001f)
            {
                g_fControllerAlpha = Mathf.Lerp(g_fControllerAlpha, 0.0f, g_fDeltaTime * g_fShowSpeed);
            }
        }

        // Final alpha is fade times overlay dimming; the highlights also multiply in their own
        // alphas.
        Color col = new Color(1.0f, 1.0f, 1.0f, g_fAlpha * g_fHideAlpha);
        SetAllColor(col);
        g_ISaveSelectL.color = g_ISaveSelectR.color = new Color(1.0f, 1.0f, 1.0f, g_fAlpha * g_fSelectAlpha * g_fHideAlpha);
        g_ISaveSelectL02.color = g_ISaveSelectR02.color = new Color(1.0f, 1.0f, 1.0f, g_fAlpha * g_fSelectAlpha02 * g_fHideAlpha);

        // While any of these overlay windows is open, the whole open/close block below is skipped,
        // so no input is read and g_fAlpha stays where it was.
        if (g_System.GetConfirmWindow().GetEnable() || g_System.GetSelectDifficultEnable() || g_System.GetSwitchSceneEnable())
        {//確認視窗開啟時

            if (g_fHideAlpha > 0.001f)
            {
                g_fHideAlpha = Mathf.Lerp(g_fHideAlpha, 0.0f, g_fDeltaTime * g_fShowSpeed);
            }
        }
        else
        {
            if (g_fHideAlpha < 0.999f)
            {
                g_fHideAlpha = Mathf.Lerp(g_fHideAlpha, 1.0f, g_fDeltaTime * g_fShowSpeed);
            }

            if (g_bEnable)
            {
                // Fade-in has no upper bound check; the lerp converges toward 1.
                g_fAlpha = Mathf.Lerp(g_fAlpha, 1.0f, g_fDeltaTime * g_fShowSpeed);

                if (g_fScale < 0.999f)
                {
                    g_fScale = Mathf.Lerp(g_fScale, 1.0f, g_fDeltaTime * g_fShowSpeed);
                    g_RT.localScale = new Vector3(g_fScale, g_fScale, 1.0f);
                }

                // Input is held back until g_fControll seconds have passed since the last
                // SetEnable.
                if (g_fControllVal < g_fControll)
                {
                    g_fControllVal += g_fDeltaTime;
                }
                else
                {
                    // Hit-testing runs before the key checks so KeyDownSubmit sees this frame's
                    // hovered button and field.
                    CursorOn();

                    // Only one of submit, cancel, option or page keys is handled per frame;
                    // directional input below is checked separately.
                    if (GameInput.GetSubmitKeyDown())
                    {
                        KeyDownSubmit();
                    }
                    else if (GameInput.GetCancelKeyDown())
                    {
                        g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                        SetEnable(false, g_Mode);
                    }
                    else if (GameInput.GetOptionKeyDown(false))
                    {
                        g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                        SetEnable(false, g_Mode);
                    }
                    else if (GameInput.GetNextPageKeyDown())
                    {
                        g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
                        // SetPage clamps the page to 0..2, so a next-page press on the last page
                        // keeps the page and refreshes its fields.
                        SetPage(g_iPage + 1, 1);
                    }
                    else if (GameInput.GetPreviousPageKeyDown())
                    {
                        g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
                        SetPage(g_iPage - 1, -1);
                    }
                    if (GameInput.GetOptionSelectUp(g_fDeltaTime))
                    {
                        // Clearing this lets the hover sound play this frame when the cursor
                        // already rests on an element.
                        g_bPreCursorOn = false;

                        if (g_BSelectIng == null)
                        {
                            // With nothing selected, the first direction pressed selects Save02
                            // instead of moving.
                            g_BSelectIng = g_BSave02;
                        }
                        else
                        {
                            g_BSelectIng = g_BSelectIng.GetUpButton();
                        }
                        // Only the cursor is moved here; the next frame's CursorOn hit-tests that
                        // position and sets g_BSelectIng from it.
                        g_System.SetCursorPos(g_BSelectIng.GetPos());
                    }
                    if (GameInput.GetOptionSelectDown(g_fDeltaTime))
                    {
                        g_bPreCursorOn = false;

                        if (g_BSelectIng == null)
                        {
                            g_BSelectIng = g_BSave02;
                        }
                        else
                        {
                            g_BSelectIng = g_BSelectIng.GetDownButton();
                        }
                        g_System.SetCursorPos(g_BSelectIng.GetPos());
                    }
                    if (GameInput.GetOptionSelectLeft(g_fDeltaTime))
                    {
                        g_bPreCursorOn = false;

                        if (g_BSelectIng == null)
                        {
                            g_BSelectIng = g_BSave02;
                        }
                        else
                        {
                            g_BSelectIng = g_BSelectIng.GetLeftButton();
                        }
                        g_System.SetCursorPos(g_BSelectIng.GetPos());
                    }
                    if (GameInput.GetOptionSelectRight(g_fDeltaTime))
                    {
                        g_bPreCursorOn = false;
                        if (g_BSelectIng == null)
                        {
                            g_BSelectIng = g_BSave02;
                        }
                        else
                        {
                            g_BSelectIng = g_BSelectIng.GetRightButton();
                        }
                        g_System.SetCursorPos(g_BSelectIng.GetPos());
                    }

                    //--------選擇特效
                    if (g_SaveSelect != null)
                    {
                        // The slot highlight follows the hovered field and fades in at normal
                        // speed, but fades out at double speed.
                        g_RTSelect.anchoredPosition = g_SaveSelect.GetPos();

                        g_fSelectAlpha = Mathf.Lerp(g_fSelectAlpha, 1.0f, g_fDeltaTime * g_fShowSpeed);
                    }
                    else
                    {
                        g_fSelectAlpha = Mathf.Lerp(g_fSelectAlpha, 0.0f, g_fDeltaTime * g_fShowSpeed * 2.0f);
                    }

                    if (g_BSelectIng != null)
                    {
                        // Matched by GameObject name, so renaming these children in the scene
                        // stops the second highlight from showing.
                        if (g_BSelectIng.name == "BClose" || g_BSelectIng.name == "Delete01" || g_BSelectIng.name == "Delete02" || g_BSelectIng.name == "Delete03")
                        {
                            g_RTSelect02.anchoredPosition = g_BSelectIng.GetPos();

                            g_fSelectAlpha02 = Mathf.Lerp(g_fSelectAlpha02, 1.0f, g_fDeltaTime * g_fShowSpeed);
                        }
                        else
                        {
                            g_fSelectAlpha02 = Mathf.Lerp(g_fSelectAlpha02, 0.0f, g_fDeltaTime * g_fShowSpeed * 2.0f);
                        }
                    }
                    else
                    {
                        g_fSelectAlpha02 = Mathf.Lerp(g_fSelectAlpha02, 0.0f, g_fDeltaTime * g_fShowSpeed * 2.0f);
                    }
                }
            }
            else
            {
                if (g_fAlpha > 0.001f)
                {
                    // Closing fades at double speed (t = deltaTime * 20); once alpha is at or
                    // below 0.001, the object is deactivated, which also stops Update.
                    g_fAlpha = Mathf.Lerp(g_fAlpha, 0.0f, g_fDeltaTime * g_fShowSpeed * 2.0f);
                }
                else
                {
                    g_RT.gameObject.SetActive(false);
                }

                g_fSelectAlpha = Mathf.Lerp(g_fSelectAlpha, 0.0f, g_fDeltaTime * g_fShowSpeed);
            }
        }


        //----滑鼠聲音
        if (!g_bPreCursorOn && g_bCursorOn)
        {
            g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.CURSORON);
        }
        g_bPreCursorOn = g_bCursorOn;
    }

    /// <summary>
    /// Hit-tests the cursor against the nine wired buttons, then the three visible slot fields.
    /// Each later match overwrites an earlier one, so if areas overlap, the delete buttons win over
    /// the save buttons, and those over the page and close buttons. The page-key buttons are not
    /// tested.
    /// </summary>
    private void CursorOn()
    {
        Vector2 v2CursorPos = g_System.GetCursorPos();

        g_BSelectIng = null;

        if (g_BClose.GetIsCursorOn(v2CursorPos))
        {
            g_BSelectIng = g_BClose;
        }
        if (g_BRightPage.GetIsCursorOn(v2CursorPos))
        {
            g_BSelectIng = g_BRightPage;
        }
        if (g_BLeftPage.GetIsCursorOn(v2CursorPos))
        {
            g_BSelectIng = g_BLeftPage;
        }
        if (g_BSave01.GetIsCursorOn(v2CursorPos))
        {
            g_BSelectIng = g_BSave01;
        }
        if (g_BSave02.GetIsCursorOn(v2CursorPos))
        {
            g_BSelectIng = g_BSave02;
        }
        if (g_BSave03.GetIsCursorOn(v2CursorPos))
        {
            g_BSelectIng = g_BSave03;
        }
        if (g_BDelete01.GetIsCursorOn(v2CursorPos))
        {
            g_BSelectIng = g_BDelete01;
        }
        if (g_BDelete02.GetIsCursorOn(v2CursorPos))
        {
            g_BSelectIng = g_BDelete02;
        }
        if (g_BDelete03.GetIsCursorOn(v2CursorPos))
        {
            g_BSelectIng = g_BDelete03;
        }

        if(g_BSelectIng != null)
        {
            g_bCursorOn = true;
        }

        g_SaveSelect = null;

        for (int i = 0; i < 3; i++)
        {
            // Only the current page's fields are tested: on page 1 these are indices 3, 4 and 5.
            if (g_SaveField[g_iPage * 3 + i].CursorOn(v2CursorPos))
            {
                g_SaveSelect = g_SaveField[g_iPage * 3 + i];
                g_bCursorOn = true;
            }
        }
    }

    /// <summary>
    /// Acts on the first confirmed target in this priority: close, left page, right page, the
    /// hovered slot, then a slot's delete control; returns true once something was handled.
    /// </summary>
    private bool KeyDownSubmit()
    {
        if (g_BClose.GetIsConfirm())
        {
            g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
            SetEnable(false, g_Mode);
            return true;
        }
        if (g_BLeftPage.GetIsConfirm())
        {
            g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
            SetPage(g_iPage - 1, -1);
            return true;
        }
        if (g_BRightPage.GetIsConfirm())
        {
            g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
            SetPage(g_iPage + 1, 1);
            return true;
        }

        // The slot must both be hovered and report its own submit as pressed before the mode
        // decides what happens.
        if (g_SaveSelect != null && g_SaveSelect.KeyDownSubmit())
        {
            switch (g_Mode)
            {
                case SaveMode.NewSave:

                    // A new game cannot overwrite an existing save, so an occupied slot shows a
                    // refusal window and an empty slot opens difficulty selection.
                    if (g_SaveSelect.GetIsSaveFile())
                    {
                        g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.CONFIRM);
                        g_System.SetConfirmWindowEnable(true, UIConfirmWindow.ConfirmWindowTyep.UnableCreateNewSaveFile);
                    }
                    else
                    {
                        g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.CONFIRM02);
                        g_System.SetSelectDifficultEnable(true);
                    }
                    break;
                case SaveMode.LoadSave:

                    // Loading is the reverse: an occupied slot asks for load confirmation and an
                    // empty slot shows a refusal window.
                    if (g_SaveSelect.GetIsSaveFile())
                    {
                        g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.CONFIRM02);
                        g_System.SetConfirmWindowEnable(true, UIConfirmWindow.ConfirmWindowTyep.LoadSaveFile);
                    }
                    else
                    {
                        g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.CONFIRM);
                        g_System.SetConfirmWindowEnable(true, UIConfirmWindow.ConfirmWindowTyep.UnableLoadSaveFile);
                    }
                    break;
            }
            // A mode of Null matches neither case but still counts as handled.
            return true;
        }

        for (int i = 0; i < 3; i++)
        {
            // Each visible field is asked whether its delete control was pressed; the first match
            // is remembered and confirmed through the confirm window.
            if (g_SaveField[g_iPage * 3 + i].KeyDownDelete())
            {
                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.CONFIRM);
                g_iDeleteIndex = g_iPage * 3 + i;
                g_System.SetConfirmWindowEnable(true, UIConfirmWindow.ConfirmWindowTyep.DeleteSaveFile);
                return true;
            }
        }

        return false;
    }
    

    /// <summary>
    ///  建立新的存檔檔案
    /// </summary>
    public void CreateNewSaveFile(int iDifficulty)
    {
        // Relies on g_SaveSelect still being the slot that was hovered when submit opened the
        // difficulty window.
        if (g_SaveSelect == null)
        {
            Debug.LogError("建立檔案失敗:沒有選檔案");
            return;
        }
        if (!g_SaveSelect.CreateNewSaveFile(iDifficulty))
        {
            Debug.LogError("建立檔案失敗");
            return;
        }

        // The scene switch gets the literal 1 where LoadSaveFile passes the slot's level number,
        // and the field's file number plus one.
        g_System.SetSwitchScene(1, g_SaveSelect.GetFileNumber()+1, 0.0f);
    }

    /// <summary>
    ///  讀取存檔檔案
    /// </summary>
    public void LoadSaveFile()
    {
        // Uses the hovered slot's stored level and its file number plus one.
        g_System.SetSwitchScene(g_SaveSelect.GetLevelNumber(), g_SaveSelect.GetFileNumber()+1, 0.0f);
    }

    /// <summary>
    /// 刪除存檔檔案
    /// </summary>
    public void DeleteSaveFile()
    {
        // Guards against an index outside the nine fields before delegating the deletion to that
        // field.
        if(g_iDeleteIndex<0 || g_iDeleteIndex>=g_SaveField.Length)
        {
            Debug.LogError("刪除檔案失敗:編號錯誤");
            return;
        }

        g_SaveField[g_iDeleteIndex].DelteSaveFile();
    }

    /// <summary>
    /// 跳至指定page
    /// </summary>
    /// <param name="iPage"></param>
    public void SetPage(int iPage, int iDirection)
    {
        // Clamps to 0..2: a request of 3 becomes 2, and -1 becomes 0.
        g_iPage = iPage;
        if (g_iPage >= 3)
        {
            g_iPage = 2;
        }
        else if (g_iPage < 0)
        {
            g_iPage = 0;
        }
        
        // The left arrow is hidden on the first page and the right arrow on the last page.
        if(g_iPage <= 0)
        {
            g_BLeftPage.SetActive(false);
        }
        else
        {
            g_BLeftPage.SetActive(true);
        }

        if (g_iPage >= 2)
        {
            g_BRightPage.SetActive(false);
        }
        else
        {
            g_BRightPage.SetActive(true);
        }

        // Arrow colours are set at once with the current fade alpha, so a newly shown arrow does
        // not flash at a stale colour.
        Color col = new Color(1.0f, 1.0f, 1.0f, g_fAlpha);
        g_BLeftPage.SetColor(col);
        g_BRightPage.SetColor(col);

        // Label is one-based: page index 1 shows "2 / 3".
        g_TNumber.text = (g_iPage+1).ToString() + " / 3";

        // Marker x moves 30 units per page: page 0 at 600, page 2 at 660.
        g_IPageCurent.rectTransform.anchoredPosition = new Vector2(600.0f + g_iPage * 30.0f, -400.0f);

        for (int i = 0; i < g_SaveField.Length; i++)
        {
            bool bEnable = true;

            // Only the current page's three fields stay enabled; iDirection (1, -1 or 0) is passed
            // so each field can animate in that direction.
            if (i < g_iPage * 3 || i > g_iPage * 3 + 2)
            {
                bEnable = false;
            }

            g_SaveField[i].SetEnable(bEnable, iDirection);
        }
    }

    /// <summary>
    /// 設定開啟或關閉
    /// </summary>
    public void SetEnable(bool bEnable, SaveMode Mode)
    {
        // Repeated calls with the same state return at once, so the mode is not changed while the
        // window is already open.
        if (g_bEnable == bEnable) return;

        g_Mode = Mode;

        // Assignment inside the condition: stores the new state, then branches on it.
        if (g_bEnable = bEnable)
        {
            // Controller mode follows the current input device, which decides whether the page-key
            // icons fade in.
            SetIsController(!GameInput.bInputKeyboard);

            g_RT.gameObject.SetActive(g_bEnable);

            g_fScale = 0.5f;
            g_RT.localScale = new Vector3(g_fScale, g_fScale, 1.0f);
            g_fHideAlpha = 1.0f;

            SetAllColor(new Color(1.0f, 1.0f, 1.0f, g_fAlpha = 0.0f));

            // Opening always starts at page 0, with all slots moved back to their base positions.
            SetPage(0,0);
            for (int i = 0; i < g_SaveField.Length; i++)
            {
                float x = ((i % 3) - 1) * -180.0f - 28.0f;
                float y = 0.0f;

                if (i > 2)
                {
                    y = 256.0f;
                }

                g_SaveField[i].SetPos(y, x);
            }

            // Title text comes from strings cached by UpdateLanguage, so a language change shows
            // here only on the next opening.
            switch (g_Mode)
            {
                case SaveMode.NewSave:
                    g_TTitle.text = g_sNewGame;
                    break;
                case SaveMode.LoadSave:
                    g_TTitle.text = g_sLoadGame;
                    break;
            }
            // When the system cursor is hidden, as with controller use, it is placed on Save01 so
            // navigation starts from the first slot.
            if (g_System.GetIsHideCursor())
            {
                g_System.SetCursorPos(g_BSave01.GetPos());
            }
        }
        else
        {
            g_System.SetOpenOptionIng(false);

            // Closing disables all nine fields regardless of page.
            for (int i = 0; i < g_SaveField.Length; i++)
            {
                g_SaveField[i].SetEnable(false, 0);
            }

            // Only when a title manager exists in the scene, the cursor returns to title button 1
            // after loading and button 0 after a new game, again only with a hidden cursor.
            GameObject TitleManager = GameObject.FindGameObjectWithTag("TitleManager");
            if (TitleManager != null)
            {
                switch (g_Mode)
                {
                    case SaveMode.LoadSave:
                        if (g_System.GetIsHideCursor())
                        {
                            TitleManager.GetComponent<global::TitleManager>().SetCursorPosButton(1);
                        }
                        break;
                    case SaveMode.NewSave:
                        if (g_System.GetIsHideCursor())
                        {
                            TitleManager.GetComponent<global::TitleManager>().SetCursorPosButton(0);
                        }
                        break;
                }
            }
        }

        // Restarts the input delay for both opening and closing.
        g_fControllVal = 0.0f;
    }

    /// <summary>
    /// 取得開啟或關閉
    /// </summary>
    /// <returns></returns>
    public bool GetEnable()
    {
        return g_bEnable;
    }

    /// <summary>
    /// 讀取存檔欄位資料
    /// </summary>
    /// <param name="Data"></param>
    public void SetSaveFieldData(SaveFieldData[] Data)
    {
        // Exactly nine entries are needed, one per slot field in index order; any other length is
        // logged and ignored.
        if (Data.Length != 9)
        {
            Debug.LogError("儲存資料錯誤");
            return;
        }

        for (int i = 0; i < g_SaveField.Length; i++)
        {
            g_SaveField[i].LoadSaveFieldData(Data[i]);
        }
    }

    /// <summary>
    /// Applies one colour to every panel element except the slot fields and highlights, which are
    /// coloured separately.
    /// </summary>
    private void SetAllColor(Color Col)
    {
        g_TTitle.color = Col;

        for (int i = 0; i < g_IBase.Length; i++)
        {
            g_IBase[i].color = Col;
        }

        g_BClose.SetColor(Col);
        g_BRightPage.SetColor(Col);
        g_BLeftPage.SetColor(Col);

        // Color times float scales all four channels, so the page-key icons darken as well as fade
        // as g_fControllerAlpha drops.
        g_BPrePage.SetColor(Col * g_fControllerAlpha);
        g_BNextPage.SetColor(Col * g_fControllerAlpha);

        g_TNumber.color = Col;

        g_IPageCurent.color = g_IPageCurentNon00.color = g_IPageCurentNon01.color = g_IPageCurentNon02.color = Col;
    }

    /// <summary>
    /// 取得顯示透明度
    /// </summary>
    /// <returns></returns>
    public float GetHideAlpha()
    {
        // Exposed so slot fields and other windows can match the panel's dimming behind overlay
        // windows.
        return g_fHideAlpha;
    }

    /// <summary>
    /// 取得系統介面
    /// </summary>
    /// <returns></returns>
    public SystemUIController GetSystemUI()
    {
        return g_System;
    }

    /// <summary>
    /// Called by SetEnable on opening with the current input device; g_fControllerAlpha then fades
    /// toward the new state in Update.
    /// </summary>
    public void SetIsController(bool bIsController)
    {
        g_bIsController = bIsController;
    }
    /// <summary>
    /// Page icons show the fixed RB/R1 (next) and LB/L1 (prev) page keys. Controller types other
    /// than 0 and 1 leave the sprites as they were.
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
    /// Moves the cursor back onto the selected button, if any, so the next CursorOn hit-test keeps
    /// that selection.
    /// </summary>
    public void RessetCursorPos()
    {
        if (g_BSelectIng != null)
        {
            g_System.SetCursorPos(g_BSelectIng.GetPos());
        }
    }

    /// <summary>
    /// Only caches the two title strings; the title itself is updated the next time SetEnable opens
    /// the window.
    /// </summary>
    public void UpdateLanguage()
    {
        g_sNewGame   = g_Language.GetCreateNewSave();    //開啟新遊戲
        g_sLoadGame  = g_Language.GetLoadSave();         //讀取存檔

    }

    public SystemUILanguage GetLanguage()
    {
        return g_Language;
    }
}
