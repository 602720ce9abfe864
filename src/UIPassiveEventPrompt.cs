/*
 * Shows a modal tutorial prompt that pops in, waits for the player to confirm or cancel, and then
 * fades out. InitData must run once first: it loads the language table, caches the child widgets
 * and leaves the object inactive. SetEnable(true, type) asks the SceneManager for the time stop,
 * picks a language column and calls SetSprite, which fills the title and body text, binds the key
 * icons for that type and lets UpdateSprite choose keyboard or controller icons. Update then eases
 * alpha and scale each frame and tracks cursor hover over the single button. On confirm or cancel
 * it calls SetEnable(false), and the fade-out ends by deactivating the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIPassiveEventPrompt : MonoBehaviour
{
    /// <summary>
    /// Selects which prompt root SetSprite shows; NULL is the default passed when closing. The enum
    /// values are not the rows read from the language table: TutorialAttackJump (1) reads row 2,
    /// TutorialGameSave (10) reads row 1 and TutorialDash (3) reads row 6.
    /// </summary>
    public enum PromptType
    {
        NULL = 0,
        TutorialAttackJump = 1,     //教學: 攻擊/跳躍
        TutorialAimShot = 2,        //教學: 瞄準/發射
        TutorialDash = 3,           //教學: 衝刺
        TutorialItem = 4,           //教學: 道具
        TutorialCharge = 5,         //教學: 蓄力
        TutorialFastCharge = 6,     //教學: 高速蓄力
        TutorialDodge = 7,          //教學: 迴避
        ReplyManaCrystal = 8,       //教學: 回復魔晶石
        TutorialReplyMana = 9,      //教學: 回復魔力
        TutorialGameSave = 10,      //教學: 遊戲存檔
        TutorialAbsorb = 11,        //教學: 吸收
        TutorialSwitchMagic = 12,   //教學: 切換魔法
        TutorialLock = 13,          //教學: Lock
    };


    /// <summary>
    /// Key icons come in pairs. The PC icon shows a keyboard/mouse binding and the JOY icon shows a
    /// controller binding in XBOne or PS4 style. SetSprite gives both icons of a pair the same
    /// anchored position, and UpdateSprite keeps only one of them active.
    /// </summary>
    public UIModifyKeyButton g_PCAttack;
    public UIModifyKeyButton g_JOYAttack;

    public UIModifyKeyButton g_PCJump;
    public UIModifyKeyButton g_JOYJump;

    public UIModifyKeyButton g_PCAim;
    public UIModifyKeyButton g_JOYAim;

    public UIModifyKeyButton g_PCShot;
    public UIModifyKeyButton g_JOYShot;

    public UIModifyKeyButton g_PCDash;
    public UIModifyKeyButton g_JOYDash;

    public UIModifyKeyButton g_PCDodge;
    public UIModifyKeyButton g_JOYDodge;

    public UIModifyKeyButton g_PCItemLeft;
    public UIModifyKeyButton g_JOYItemLeft;
    public UIModifyKeyButton g_PCItemRight;
    public UIModifyKeyButton g_JOYItemRight;
    public UIModifyKeyButton g_PCItemUse;
    public UIModifyKeyButton g_JOYItemUse;

    public UIModifyKeyButton g_PCCharge;
    public UIModifyKeyButton g_JOYCharge;
    /// <summary>
    /// SetSprite binds the second Charge and Switch icons to the same key as the first, but places
    /// them at a different position.
    /// </summary>
    public UIModifyKeyButton g_PCCharge02;
    public UIModifyKeyButton g_JOYCharge02;

    public UIModifyKeyButton g_PCSwitch;
    public UIModifyKeyButton g_JOYSwitch;
    public UIModifyKeyButton g_PCSwitch02;
    public UIModifyKeyButton g_JOYSwitch02;

    public UIModifyKeyButton g_PCLock;
    public UIModifyKeyButton g_JOYLock;

    /// <summary>
    /// Language table loaded from Resources in InitData, or null if loading failed. SetSprite picks
    /// rows per prompt type and columns through g_iLanguageColumn.
    /// </summary>
    FileController g_PassiveLanguage;
    /// <summary>
    /// Title column for the current language, recomputed on each open in SetEnable(true). The body
    /// text is read from the next column.
    /// </summary>
    int g_iLanguageColumn;

    /// <summary>
    /// System UI controller handed to InitData. It supplies the cursor, background, sounds and
    /// option flag that Update and SetEnable drive.
    /// </summary>
    SystemUIController g_System = null;

    /// <summary>
    /// This object's own RectTransform. It is scaled for the pop-in and deactivated at the end of
    /// the fade-out, which also stops Update from running.
    /// </summary>
    RectTransform g_RT;
    /// <summary>
    /// The one child shown for the current type. It is null before the first open or when the type
    /// matched no case, and SetColor does nothing while it is null.
    /// </summary>
    RectTransform g_PromptRoot;


    /// <summary>
    /// Open state. Only SetEnable changes it, and Update branches on it every frame.
    /// </summary>
    bool g_bEnable;

    /// <summary>
    /// Current scale and alpha, eased toward their targets in Update. Both restart at 0.5 and 0 on
    /// each open.
    /// </summary>
    float g_fScale;
    float g_fAlpha;
    /// <summary>
    /// Easing rate: each frame Lerp covers deltaTime × 10 of the remaining gap. Mathf.Lerp clamps
    /// that factor at 1, so a frame of 0.1 s or longer snaps straight to the target.
    /// </summary>
    const float g_fShowSpeed = 10.0f;
    
    Text g_TTitle;

    Transform g_Base;
    /// <summary>
    /// Image components of every child of Base, cached once in InitData. SetColor gives all of them
    /// the same color as the text.
    /// </summary>
    Image[] g_IBase;

    /// <summary>
    /// Frame images to the left and right of the button. Their color is the shared color scaled by
    /// g_fFrameAlpha, so they show only while the cursor hovers.
    /// </summary>
    Image g_IFrameL;
    Image g_IFrameR;

    UIButton g_Button;

    /// <summary>
    /// Hover state for this frame and the previous one. Comparing the two drives the one-shot
    /// cursor sound.
    /// </summary>
    bool g_bCursorOn;
    bool g_bPreCursorOn;
    /// <summary>
    /// Frame brightness between 0 and 1, eased toward 1 while hovered and toward 0 otherwise.
    /// </summary>
    float g_fFrameAlpha;

    float g_fDeltaTime;

    /// <summary>
    /// Type set by SetEnable. It becomes NULL on close because the default argument is passed.
    /// </summary>
    PromptType g_Type;

	void Start ()
    {
	}

    /// <summary>
    /// Must run once before SetEnable or Update, because it caches every reference they use. It
    /// hides every child first and then reactivates only the title, base, frames and button, so
    /// each prompt root stays hidden until SetSprite activates one.
    /// </summary>
    public void InitData(SystemUIController System)
    {
        g_System = System;

        string sPath;

        sPath = "LanguageData/PassiveEventPromptLanguage";
        g_PassiveLanguage = new FileController();
        if (!g_PassiveLanguage.LoadResources(sPath))
        {
            g_PassiveLanguage = null;
            Debug.LogError("無法讀取被動事件文字檔");            
        }

        g_RT = GetComponent<RectTransform>();
        // Deactivates every direct child, including all per-type prompt roots. The lines below
        // reactivate only the shared parts.
        for(int i = 0; i < g_RT.childCount; i++)
        {
            g_RT.GetChild(i).gameObject.SetActive(false);
        }

        g_PromptRoot = null;

        // Starts at half size so the pop-in grows from there; SetEnable repeats this on every
        // open.
        g_fScale = 0.5f;
        g_RT.localScale = new Vector3(g_fScale, g_fScale, 1.0f);

        //--------------------------------
        g_TTitle = g_RT.FindChild("ITitle").GetComponent<Text>();
        g_TTitle.gameObject.SetActive(true);

        g_Base = g_RT.FindChild("Base");
        // Sized to Base's child count, with one Image per child in child order.
        g_IBase = new Image[g_Base.childCount];
        for(int i = 0; i < g_IBase.Length; ++i)
        {
            g_IBase[i] = g_Base.GetChild(i).GetComponent<Image>();
        }

        g_Base.gameObject.SetActive(true);

        g_IFrameL = g_RT.FindChild("FrameL").GetComponent<Image>();
        g_IFrameL.gameObject.SetActive(true);

        g_IFrameR = g_RT.FindChild("FrameR").GetComponent<Image>();
        g_IFrameR.gameObject.SetActive(true);

        // Frame images start fully transparent. The chained assignment also zeroes g_fFrameAlpha,
        // so Update eases the frames in from 0.
        g_IFrameR.color = g_IFrameL.color = new Color(1.0f, 1.0f, 1.0f, g_fFrameAlpha = 0.0f);

        g_Button = g_RT.FindChild("Button").GetComponent<UIButton>();
        g_Button.InitData(g_System);
        g_Button.gameObject.SetActive(true);

        // Leaves the prompt closed and inactive. While the object is inactive Unity does not call
        // Update, until SetEnable(true) reactivates it.
        g_RT.gameObject.SetActive(g_bEnable = false);

        // Every key icon shares the system controller. Each one is initialised here, although any
        // single prompt uses only a few of them.
        g_PCAttack.InitData(g_System);
        g_JOYAttack.InitData(g_System);

        g_PCJump.InitData(g_System);
        g_JOYJump.InitData(g_System);

        g_PCAim.InitData(g_System);
        g_JOYAim.InitData(g_System);

        g_PCShot.InitData(g_System);
        g_JOYShot.InitData(g_System);

        g_PCDash.InitData(g_System);
        g_JOYDash.InitData(g_System);

        g_PCDodge.InitData(g_System);
        g_JOYDodge.InitData(g_System);

        g_PCItemLeft.InitData(g_System);
        g_JOYItemLeft.InitData(g_System);

        g_PCItemRight.InitData(g_System);
        g_JOYItemRight.InitData(g_System);

        g_PCItemUse.InitData(g_System);
        g_JOYItemUse.InitData(g_System);

        g_PCCharge.InitData(g_System);
        g_JOYCharge.InitData(g_System);

        g_PCCharge02.InitData(g_System);
        g_JOYCharge02.InitData(g_System);

        g_PCSwitch.InitData(g_System);
        g_JOYSwitch.InitData(g_System);

        g_PCSwitch02.InitData(g_System);
        g_JOYSwitch02.InitData(g_System);

        g_PCLock.InitData(g_System);
        g_JOYLock.InitData(g_System);
    }

    /// <summary>
    /// Runs only while the object is active. When open, it eases alpha and scale toward 1, tracks
    /// hover over the single button and handles confirm or cancel. When closed, it fades out and
    /// finally deactivates the object.
    /// </summary>
    void Update()
    {
        // Read once, so every Lerp and input call this frame uses the same step.
        g_fDeltaTime = Time.deltaTime;

        // Hover is recomputed each frame. It stays false unless the open branch finds the cursor
        // over the button.
        g_bCursorOn = false;

        if (g_bEnable)
        {
            // Worked example at 60 fps: the factor is 0.0167 × 10 ≈ 0.167. On the first frame
            // alpha goes from 0 to 0.167 and scale from 0.5 to about 0.583. Each later frame
            // closes about a sixth of the remaining gap.
            g_fAlpha = Mathf.Lerp(g_fAlpha, 1.0f, g_fDeltaTime * g_fShowSpeed);
            // This SetColor call uses last frame's g_fFrameAlpha, because the frame alpha is eased
            // further down. The frames therefore trail the hover state by one frame.
            SetColor(new Color(1.0f, 1.0f, 1.0f, g_fAlpha));

            g_fScale = Mathf.Lerp(g_fScale, 1.0f, g_fDeltaTime * g_fShowSpeed);
            g_RT.localScale = new Vector3(g_fScale, g_fScale, 1.0f);

            // Any direction press snaps the cursor onto the only button. Clearing g_bPreCursorOn
            // makes the hover sound play again, even if the cursor was already on the button.
            if(GameInput.GetOptionSelectUp(g_fDeltaTime) ||
                GameInput.GetOptionSelectDown(g_fDeltaTime) ||
                GameInput.GetOptionSelectLeft(g_fDeltaTime) ||
                GameInput.GetOptionSelectRight(g_fDeltaTime))
            {
                g_bPreCursorOn = false;
                g_System.SetCursorPos(g_Button.GetPos());
            }

            // Hover test against the system cursor position, which either the mouse or the snap
            // above can have moved.
            if(g_Button.GetIsCursorOn(g_System.GetCursorPos()))
            {
                g_bCursorOn = true;
            }

            // Frame alpha eases at the same rate as the main fade, toward 1 while hovered and
            // toward 0 otherwise.
            if(g_bCursorOn)
            {
                g_fFrameAlpha = Mathf.Lerp(g_fFrameAlpha, 1.0f, g_fDeltaTime * g_fShowSpeed);
            }
            else
            {
                g_fFrameAlpha = Mathf.Lerp(g_fFrameAlpha, 0.0f, g_fDeltaTime * g_fShowSpeed);
            }

            // Fires on the rising edge only: the sound plays on the first hovered frame, not on
            // every frame the cursor stays there.
            if (!g_bPreCursorOn && g_bCursorOn)
            {
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.CURSORON);
            }

            // Stored before the confirm and cancel checks, so next frame's edge test compares
            // against this frame.
            g_bPreCursorOn = g_bCursorOn;
            
            // Confirm needs both the submit key and the button reporting confirm. Cancel or the
            // option key closes from anywhere. Both paths undo what SetEnable(true) set up:
            // background, option flag and cursor. As with every other menu, the SceneManager
            // releases the time stop once the option flag is cleared.
            if (GameInput.GetSubmitKeyDown() && g_Button.GetIsConfirm())
            {
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
                g_System.SetBackgroundEnable(false);
                g_System.SetOpenOptionIng(false);
                g_System.SetCursorEnable(false);
                // Flips g_bEnable, so the next frame takes the fade-out branch. The object stays
                // active until alpha drops below the threshold there.
                SetEnable(false);
            }
            else if (GameInput.GetOptionKeyDown(false) || GameInput.GetCancelKeyDown())
            {
                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                g_System.SetBackgroundEnable(false);
                g_System.SetOpenOptionIng(false);
                g_System.SetCursorEnable(false);
                SetEnable(false);
            }
        }
        else
        {
            // Closed branch: both alphas fade toward 0. Scale is left as it was, so the prompt
            // fades out at full size.
            g_fAlpha = Mathf.Lerp(g_fAlpha, 0.0f, g_fDeltaTime * g_fShowSpeed);
            g_fFrameAlpha = Mathf.Lerp(g_fFrameAlpha, 0.0f, g_fDeltaTime * g_fShowSpeed);
            SetColor(new Color(1.0f, 1.0f, 1.0f, g_fAlpha));

            // Starting from alpha 1 at 60 fps, the gap shrinks to about 5/6 each frame. Reaching
            // (5/6)^n < 0.001 takes about 38 frames, roughly 0.63 s.
            if (g_fAlpha < 0.001f)
            {
                // Hides the current root before the parent goes inactive, so no stale root stays
                // active for the next open.
                if (g_PromptRoot != null)
                {
                    g_PromptRoot.gameObject.SetActive(false);
                }
                // Deactivating this object stops further Update calls. Alpha stays just under
                // 0.001 until the next open resets it to 0.
                g_RT.gameObject.SetActive(false);
            }
        }
    }

    //--------------------------------

    public void SetEnable(bool bEnable, PromptType Type = PromptType.NULL)
    {
        // A call with the current state returns at once. An open prompt therefore ignores a
        // request for another type until it has been closed, and closing stores the default NULL
        // type.
        if (g_bEnable == bEnable)
        {
            return;
        }

        g_Type = Type;

        g_bEnable = bEnable;

        // Opening clears the UI controller's passive event and asks for the time stop. It then
        // turns on the background and cursor and puts the cursor on the button, all before the
        // text and icons are set up.
        if (g_bEnable)
        {
            // The SceneManager is looked up by tag on every open. If the component is missing, the
            // event clearing and time stop are skipped, but the prompt still opens.
            SceneManager spI = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();      //為了要取得時間停止的Script
            if (spI != null)
            {
                spI.GetUIController().SetPassiveEvent(PassiveEvent.PassiveEventType.Null, null);    //被動事件優先序最高
                spI.SetSystemOptionTime(true);
            }

            g_System.SetBackgroundEnable(true);
            g_System.SetCursorEnable(true);
            g_System.SetCursorPos(g_Button.GetPos());
            g_RT.gameObject.SetActive(true);

            // Each language owns two adjacent columns, title then body. Traditional or generic
            // Chinese uses 1–2, Simplified uses 3–4, Japanese uses 7–8, and English or any other
            // language uses 5–6. Because this runs on every open, a language change takes effect
            // the next time a prompt appears.
            switch ((SystemLanguage)Config.iSystemLanguage)
            {
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Chinese:
                    {
                        g_iLanguageColumn = 1;
                    }
                    break;
                case SystemLanguage.ChineseSimplified:
                    {
                        g_iLanguageColumn = 3;
                    }
                    break;
                case SystemLanguage.English:
                default:
                    {
                        g_iLanguageColumn = 5;
                    }
                    break;
                case SystemLanguage.Japanese:
                    {
                        g_iLanguageColumn = 7;
                    }
                    break;
            }

            // Must run after the column is chosen and before the SetColor call below, because
            // SetColor tints only the root that SetSprite selects.
            SetSprite();

            // Restarts the pop-in: scale goes back to half and every tinted part to alpha 0.
            // Update then grows and fades the prompt in again, even when it is reopened during a
            // fade-out.
            g_fScale = 0.5f;
            g_RT.localScale = new Vector3(g_fScale, g_fScale, 1.0f);
            SetColor(new Color(1.0f, 1.0f, 1.0f, g_fAlpha = 0.0f));
        }
    }

    /// <summary>
    /// Reports the open flag. This turns false as soon as closing starts, while the object may
    /// still be visible and fading.
    /// </summary>
    public bool GetEnable()
    {
        return g_bEnable;
    }

    /// <summary>
    /// Fills the prompt for g_Type. The title comes from the type's row at g_iLanguageColumn and
    /// the body text from the same row one column over; then come the key bindings and their
    /// per-language layout. It ends by activating the chosen root and calling UpdateSprite to pick
    /// keyboard or controller icons.
    /// </summary>
    void SetSprite()
    {
        // A reopening during the fade-out hides the previous root before another is picked.
        if (g_PromptRoot != null)
        {
            g_PromptRoot.gameObject.SetActive(false);
        }
        // Cleared first, so a type without a matching case leaves it null and reaches the error
        // log below.
        g_PromptRoot = null;

        switch (g_Type)
        {
            case PromptType.TutorialAttackJump:
                {   
                    // Title from row 2. In Simplified Chinese, for example, column 3 gives this
                    // title and column 4 the body below.
                    g_TTitle.text = g_PassiveLanguage.getString(2, g_iLanguageColumn);


                    // Each type's root is a direct child of this object, found by name. Its own
                    // child named Text receives the body.
                    g_PromptRoot = g_RT.FindChild("TutorialAttackJump").GetComponent<RectTransform>();
                    // Trim removes only leading and trailing double quotes, so "Jump" in quotes
                    // becomes Jump and quotes inside the text stay. ToString on a string returns
                    // the same string.
                    g_PromptRoot.FindChild("Text").GetComponent<Text>().text = g_PassiveLanguage.getString(2, g_iLanguageColumn + 1).ToString().Trim(new char[] { '"' });

                    // Keyboard icons always take the KM bindings; only the controller icons depend
                    // on the controller type.
                    g_PCAttack.SetValue(Config.iKM_Attack);
                    g_PCJump.SetValue(Config.iKM_Jump);


                    // Controller type 1 selects PS4 style and PS4 bindings; every other value uses
                    // XBOne.
                    if (Config.iGameControllerType != 1)
                    {
                        g_JOYAttack.InputMode = UIModifyKeyButton.InputType.XBOne;
                        g_JOYAttack.SetValue(Config.iXB_Attack);

                        g_JOYJump.InputMode = UIModifyKeyButton.InputType.XBOne;
                        g_JOYJump.SetValue(Config.iXB_Jump);
                    }
                    else
                    {
                        g_JOYAttack.InputMode = UIModifyKeyButton.InputType.PS4;
                        g_JOYAttack.SetValue(Config.iPS4_Attack);

                        g_JOYJump.InputMode = UIModifyKeyButton.InputType.PS4;
                        g_JOYJump.SetValue(Config.iPS4_Jump);
                    }


                    // Anchored positions depend on the language. The PC and JOY icons share one
                    // position because UpdateSprite shows only one of them. Simplified Chinese is
                    // grouped with the other Chinese cases here, and the default branch covers
                    // English and any other language.
                    switch ((SystemLanguage)Config.iSystemLanguage)
                    {
                        case SystemLanguage.ChineseSimplified:
                        case SystemLanguage.ChineseTraditional:
                        case SystemLanguage.Chinese:
                            {
                                g_PCAttack.GetComponent<RectTransform>().anchoredPosition = g_JOYAttack.GetComponent<RectTransform>().anchoredPosition = new Vector2(-55.0f, 90.0f);
                                g_PCJump.GetComponent<RectTransform>().anchoredPosition = g_JOYJump.GetComponent<RectTransform>().anchoredPosition = new Vector2(-27.0f, 0.0f);
                            }
                            break;
                        case SystemLanguage.English:
                        default:
                            {
                                g_PCAttack.GetComponent<RectTransform>().anchoredPosition = g_JOYAttack.GetComponent<RectTransform>().anchoredPosition = new Vector2(-99.0f, 90.0f);
                                g_PCJump.GetComponent<RectTransform>().anchoredPosition = g_JOYJump.GetComponent<RectTransform>().anchoredPosition = new Vector2(-16.0f, 0.0f);
                            }
                            break;
                        case SystemLanguage.Japanese:
                            {
                                g_PCAttack.GetComponent<RectTransform>().anchoredPosition = g_JOYAttack.GetComponent<RectTransform>().anchoredPosition = new Vector2(-72.0f, 90.0f);
                                g_PCJump.GetComponent<RectTransform>().anchoredPosition = g_JOYJump.GetComponent<RectTransform>().anchoredPosition = new Vector2(-72.0f, 0.0f);
                            }
                            break;
                    }
                }
                break;
            case PromptType.TutorialAimShot:
                {                    
                    g_TTitle.text = g_PassiveLanguage.getString(3, g_iLanguageColumn);

                    // Same pattern as AttackJump: find the root, set the body text, set KM
                    // bindings, set controller bindings by type, then apply per-language
                    // positions.
                    g_PromptRoot = g_RT.FindChild("TutorialAimShot").GetComponent<RectTransform>();
                    g_PromptRoot.FindChild("Text").GetComponent<Text>().text = g_PassiveLanguage.getString(3, g_iLanguageColumn + 1).ToString().Trim(new char[] { '"' });

                    g_PCAim.SetValue(Config.iKM_Aim);
                    g_PCShot.SetValue(Config.iKM_Shot);


                    if (Config.iGameControllerType != 1)
                    {
                        g_JOYAim.InputMode = UIModifyKeyButton.InputType.XBOne;
                        g_JOYAim.SetValue(Config.iXB_Aim);

                        g_JOYShot.InputMode = UIModifyKeyButton.InputType.XBOne;
                        g_JOYShot.SetValue(Config.iXB_Shot);
                    }
                    else
                    {
                        g_JOYAim.InputMode = UIModifyKeyButton.InputType.PS4;
                        g_JOYAim.SetValue(Config.iPS4_Aim);

                        g_JOYShot.InputMode = UIModifyKeyButton.InputType.PS4;
                        g_JOYShot.SetValue(Config.iPS4_Shot);
                    }


                    switch ((SystemLanguage)Config.iSystemLanguage)
                    {
                        case SystemLanguage.ChineseSimplified:
                        case SystemLanguage.ChineseTraditional:
                        case SystemLanguage.Chinese:
                            {
                                g_PCAim.GetComponent<RectTransform>().anchoredPosition = g_JOYAim.GetComponent<RectTransform>().anchoredPosition = new Vector2(-27.0f, 90.0f);
                                g_PCShot.GetComponent<RectTransform>().anchoredPosition = g_JOYShot.GetComponent<RectTransform>().anchoredPosition = new Vector2(-94.0f, 0.0f);
                            }
                            break;
                        case SystemLanguage.English:
                        default:
                            {
                                g_PCAim.GetComponent<RectTransform>().anchoredPosition = g_JOYAim.GetComponent<RectTransform>().anchoredPosition = new Vector2(26.0f, 90.0f);
                                g_PCShot.GetComponent<RectTransform>().anchoredPosition = g_JOYShot.GetComponent<RectTransform>().anchoredPosition = new Vector2(34.0f, 0.0f);
                            }
                            break;
                        case SystemLanguage.Japanese:
                            {
                                g_PCAim.GetComponent<RectTransform>().anchoredPosition = g_JOYAim.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150.0f, 90.0f);
                                g_PCShot.GetComponent<RectTransform>().anchoredPosition = g_JOYShot.GetComponent<RectTransform>().anchoredPosition = new Vector2(-253.0f, 0.0f);
                            }
                            break;
                    }
                }
                break;
            case PromptType.TutorialDash:
                {
                    // Dash reads row 6 while Dodge below reads row 5, so the rows do not follow
                    // the enum order.
                    g_TTitle.text = g_PassiveLanguage.getString(6, g_iLanguageColumn);

                    g_PromptRoot = g_RT.FindChild("TutorialDash").GetComponent<RectTransform>();
                    g_PromptRoot.FindChild("Text").GetComponent<Text>().text = g_PassiveLanguage.getString(6, g_iLanguageColumn + 1).ToString().Trim(new char[] { '"' }); ;

                    g_PCDash.SetValue(Config.iKM_Dash);


                    if (Config.iGameControllerType != 1)
                    {
                        g_JOYDash.InputMode = UIModifyKeyButton.InputType.XBOne;
                        g_JOYDash.SetValue(Config.iXB_Dash);
                    }
                    else
                    {
                        g_JOYDash.InputMode = UIModifyKeyButton.InputType.PS4;
                        g_JOYDash.SetValue(Config.iPS4_Dash);
                    }


                    switch ((SystemLanguage)Config.iSystemLanguage)
                    {
                        case SystemLanguage.ChineseSimplified:
                        case SystemLanguage.ChineseTraditional:
                        case SystemLanguage.Chinese:
                            {
                                g_PCDash.GetComponent<RectTransform>().anchoredPosition = g_JOYDash.GetComponent<RectTransform>().anchoredPosition = new Vector2(53.0f, -45.0f);
                            }
                            break;
                        case SystemLanguage.English:
                        default:
                            {
                                g_PCDash.GetComponent<RectTransform>().anchoredPosition = g_JOYDash.GetComponent<RectTransform>().anchoredPosition = new Vector2(-82.0f, -45.0f);
                            }
                            break;
                        case SystemLanguage.Japanese:
                            {
                                // Japanese puts the Dash icon at y 49, while Chinese and the
                                // default branch use y -45.
                                g_PCDash.GetComponent<RectTransform>().anchoredPosition = g_JOYDash.GetComponent<RectTransform>().anchoredPosition = new Vector2(221.0f, 49.0f);
                            }
                            break;
                    }
                }
                break;
            case PromptType.TutorialDodge:
                {
                    g_TTitle.text = g_PassiveLanguage.getString(5, g_iLanguageColumn);

                    g_PromptRoot = g_RT.FindChild("TutorialDodge").GetComponent<RectTransform>();
                    g_PromptRoot.FindChild("Text").GetComponent<Text>().text = g_PassiveLanguage.getString(5, g_iLanguageColumn + 1).ToString().Trim(new char[] { '"' });

                    // Dodge has a single icon pair, like Dash.
                    g_PCDodge.SetValue(Config.iKM_Dodge);


                    if (Config.iGameControllerType != 1)
                    {
                        g_JOYDodge.InputMode = UIModifyKeyButton.InputType.XBOne;
                        g_JOYDodge.SetValue(Config.iXB_Dodge);
                    }
                    else
                    {
                        g_JOYDodge.InputMode = UIModifyKeyButton.InputType.PS4;
                        g_JOYDodge.SetValue(Config.iPS4_Dodge);
                    }


                    switch ((SystemLanguage)Config.iSystemLanguage)
                    {
                        case SystemLanguage.ChineseSimplified:
                        case SystemLanguage.ChineseTraditional:
                        case SystemLanguage.Chinese:
                            {
                                g_PCDodge.GetComponent<RectTransform>().anchoredPosition = g_JOYDodge.GetComponent<RectTransform>().anchoredPosition = new Vector2(-27.0f, 0.0f);
                            }
                            break;
                        case SystemLanguage.English:
                        default:
                            {
                                g_PCDodge.GetComponent<RectTransform>().anchoredPosition = g_JOYDodge.GetComponent<RectTransform>().anchoredPosition = new Vector2(-23.0f, 0.0f);
                            }
                            break;
                        case SystemLanguage.Japanese:
                            {
                                g_PCDodge.GetComponent<RectTransform>().anchoredPosition = g_JOYDodge.GetComponent<RectTransform>().anchoredPosition = new Vector2(-85.0f, 0.0f);
                            }
                            break;
                    }
                }
                break;
            case PromptType.TutorialItem:
                {
                    // Item uses three icon pairs: select left, select right and use.
                    g_TTitle.text = g_PassiveLanguage.getString(8, g_iLanguageColumn);

                    g_PromptRoot = g_RT.FindChild("TutorialItem").GetComponent<RectTransform>();
                    g_PromptRoot.FindChild("Text").GetComponent<Text>().text = g_PassiveLanguage.getString(8, g_iLanguageColumn + 1).ToString().Trim(new char[] { '"' });

                    g_PCItemLeft.SetValue(Config.iKM_ItemSelectL);
                    g_PCItemRight.SetValue(Config.iKM_ItemSelectR);
                    g_PCItemUse.SetValue(Config.iKM_UseItem);


                    if (Config.iGameControllerType != 1)
                    {
                        g_JOYItemLeft.InputMode = UIModifyKeyButton.InputType.XBOne;
                        g_JOYItemLeft.SetValue(Config.iXB_ItemSelectL);

                        g_JOYItemRight.InputMode = UIModifyKeyButton.InputType.XBOne;
                        g_JOYItemRight.SetValue(Config.iXB_ItemSelectR);

                        g_JOYItemUse.InputMode = UIModifyKeyButton.InputType.XBOne;
                        g_JOYItemUse.SetValue(Config.iXB_UseItem);
                    }
                    else
                    {
                        g_JOYItemLeft.InputMode = UIModifyKeyButton.InputType.PS4;
                        g_JOYItemLeft.SetValue(Config.iPS4_ItemSelectL);

                        g_JOYItemRight.InputMode = UIModifyKeyButton.InputType.PS4;
                        g_JOYItemRight.SetValue(Config.iPS4_ItemSelectR);

                        g_JOYItemUse.InputMode = UIModifyKeyButton.InputType.PS4;
                        g_JOYItemUse.SetValue(Config.iPS4_UseItem);
                    }

                    switch ((SystemLanguage)Config.iSystemLanguage)
                    {
                        case SystemLanguage.ChineseSimplified:
                        case SystemLanguage.ChineseTraditional:
                        case SystemLanguage.Chinese:
                            {
                                g_PCItemLeft.GetComponent<RectTransform>().anchoredPosition = g_JOYItemLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(-115.0f, 0.0f);
                                g_PCItemRight.GetComponent<RectTransform>().anchoredPosition = g_JOYItemRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(61.0f, 0.0f);
                                g_PCItemUse.GetComponent<RectTransform>().anchoredPosition = g_JOYItemUse.GetComponent<RectTransform>().anchoredPosition = new Vector2(-27.0f, -90.0f);
                            }
                            break;
                        case SystemLanguage.English:
                        default:
                            {
                                g_PCItemLeft.GetComponent<RectTransform>().anchoredPosition = g_JOYItemLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(-136.0f, 0.0f);
                                g_PCItemRight.GetComponent<RectTransform>().anchoredPosition = g_JOYItemRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(-14.0f, 0.0f);
                                g_PCItemUse.GetComponent<RectTransform>().anchoredPosition = g_JOYItemUse.GetComponent<RectTransform>().anchoredPosition = new Vector2(-66.0f, -90.0f);
                            }
                            break;
                        case SystemLanguage.Japanese:
                            {
                                g_PCItemLeft.GetComponent<RectTransform>().anchoredPosition = g_JOYItemLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(-278.0f, 0.0f);
                                g_PCItemRight.GetComponent<RectTransform>().anchoredPosition = g_JOYItemRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(-101.0f, 0.0f);
                                g_PCItemUse.GetComponent<RectTransform>().anchoredPosition = g_JOYItemUse.GetComponent<RectTransform>().anchoredPosition = new Vector2(-149.0f, -90.0f);
                            }
                            break;
                    }
                }
                break;
            case PromptType.TutorialCharge:
                {
                    g_TTitle.text = g_PassiveLanguage.getString(9, g_iLanguageColumn);

                    g_PromptRoot = g_RT.FindChild("TutorialCharge").GetComponent<RectTransform>();
                    g_PromptRoot.FindChild("Text").GetComponent<Text>().text = g_PassiveLanguage.getString(9, g_iLanguageColumn + 1).ToString().Trim(new char[] { '"' });

                    // Both charge icons take the same Charge binding and differ only in position;
                    // in Chinese, for example, they sit at y 90 and y -90.
                    g_PCCharge.SetValue(Config.iKM_Charge);
                    g_PCCharge02.SetValue(Config.iKM_Charge);


                    if (Config.iGameControllerType != 1)
                    {
                        g_JOYCharge.InputMode = UIModifyKeyButton.InputType.XBOne;
                        g_JOYCharge.SetValue(Config.iXB_Charge);

                        g_JOYCharge02.InputMode = UIModifyKeyButton.InputType.XBOne;
                        g_JOYCharge02.SetValue(Config.iXB_Charge);
                    }
                    else
                    {
                        g_JOYCharge.InputMode = UIModifyKeyButton.InputType.PS4;
                        g_JOYCharge.SetValue(Config.iPS4_Charge);

                        g_JOYCharge02.InputMode = UIModifyKeyButton.InputType.PS4;
                        g_JOYCharge02.SetValue(Config.iPS4_Charge);
                    }


                    // The second charge icon's x changes most between languages: -42 in Chinese,
                    // -390 in the default branch and -182 in Japanese.
                    switch ((SystemLanguage)Config.iSystemLanguage)
                    {
                        case SystemLanguage.ChineseSimplified:
                        case SystemLanguage.ChineseTraditional:
                        case SystemLanguage.Chinese:
                            {
                                g_PCCharge.GetComponent<RectTransform>().anchoredPosition = g_JOYCharge.GetComponent<RectTransform>().anchoredPosition = new Vector2(-42.0f, 90.0f);
                                g_PCCharge02.GetComponent<RectTransform>().anchoredPosition = g_JOYCharge02.GetComponent<RectTransform>().anchoredPosition = new Vector2(-42.0f, -90.0f);
                            }
                            break;
                        case SystemLanguage.English:
                        default:
                            {
                                g_PCCharge.GetComponent<RectTransform>().anchoredPosition = g_JOYCharge.GetComponent<RectTransform>().anchoredPosition = new Vector2(-56.0f, 90.0f);
                                g_PCCharge02.GetComponent<RectTransform>().anchoredPosition = g_JOYCharge02.GetComponent<RectTransform>().anchoredPosition = new Vector2(-390.0f, -90.0f);
                            }
                            break;
                        case SystemLanguage.Japanese:
                            {
                                g_PCCharge.GetComponent<RectTransform>().anchoredPosition = g_JOYCharge.GetComponent<RectTransform>().anchoredPosition = new Vector2(-113.0f, 90.0f);
                                g_PCCharge02.GetComponent<RectTransform>().anchoredPosition = g_JOYCharge02.GetComponent<RectTransform>().anchoredPosition = new Vector2(-182.0f, -90.0f);
                            }
                            break;
                    }
                }
                break;
            case PromptType.TutorialFastCharge:
                {
                    // FastCharge, ReplyManaCrystal, ReplyMana, GameSave and Absorb set only the
                    // title and body. They bind no icons, and UpdateSprite has no case for them.
                    g_TTitle.text = g_PassiveLanguage.getString(10, g_iLanguageColumn);

                    g_PromptRoot = g_RT.FindChild("TutorialFastCharge").GetComponent<RectTransform>();
                    g_PromptRoot.FindChild("Text").GetComponent<Text>().text = g_PassiveLanguage.getString(10, g_iLanguageColumn + 1).ToString().Trim(new char[] { '"' });
                }
                break;
            case PromptType.ReplyManaCrystal:
                {
                    g_TTitle.text = g_PassiveLanguage.getString(4, g_iLanguageColumn);

                    // The root for this type is named TutorialReplyManaCrystal, not after the enum
                    // member.
                    g_PromptRoot = g_RT.FindChild("TutorialReplyManaCrystal").GetComponent<RectTransform>();
                    g_PromptRoot.FindChild("Text").GetComponent<Text>().text = g_PassiveLanguage.getString(4, g_iLanguageColumn + 1).ToString().Trim(new char[] { '"' });
                }
                break;
            case PromptType.TutorialReplyMana:
                {
                    g_TTitle.text = g_PassiveLanguage.getString(7, g_iLanguageColumn);

                    g_PromptRoot = g_RT.FindChild("TutorialReplyMana").GetComponent<RectTransform>();
                    g_PromptRoot.FindChild("Text").GetComponent<Text>().text = g_PassiveLanguage.getString(7, g_iLanguageColumn + 1).ToString().Trim(new char[] { '"' });
                }
                break;
            case PromptType.TutorialGameSave:
                {
                    g_TTitle.text = g_PassiveLanguage.getString(1, g_iLanguageColumn);

                    g_PromptRoot = g_RT.FindChild("TutorialGameSave").GetComponent<RectTransform>();
                    g_PromptRoot.FindChild("Text").GetComponent<Text>().text = g_PassiveLanguage.getString(1, g_iLanguageColumn + 1).ToString().Trim(new char[] { '"' });
                }
                break;
            case PromptType.TutorialAbsorb:
                {
                    g_TTitle.text = g_PassiveLanguage.getString(12, g_iLanguageColumn);

                    g_PromptRoot = g_RT.FindChild("TutorialAbsorb").GetComponent<RectTransform>();
                    g_PromptRoot.FindChild("Text").GetComponent<Text>().text = g_PassiveLanguage.getString(12, g_iLanguageColumn + 1).ToString().Trim(new char[] { '"' });
                }
                break;
            case PromptType.TutorialSwitchMagic:
                {
                    g_TTitle.text = g_PassiveLanguage.getString(11, g_iLanguageColumn);

                    g_PromptRoot = g_RT.FindChild("TutorialSwitchMagic").GetComponent<RectTransform>();
                    g_PromptRoot.FindChild("Text").GetComponent<Text>().text = g_PassiveLanguage.getString(11, g_iLanguageColumn + 1).ToString().Trim(new char[] { '"' });

                    // Both Switch icons take the Switch binding, the same pattern as the two
                    // Charge icons.
                    g_PCSwitch.SetValue(Config.iKM_Switch);
                    g_PCSwitch02.SetValue(Config.iKM_Switch);


                    if (Config.iGameControllerType != 1)
                    {
                        g_JOYSwitch.InputMode = UIModifyKeyButton.InputType.XBOne;
                        g_JOYSwitch.SetValue(Config.iXB_Switch);

                        g_JOYSwitch02.InputMode = UIModifyKeyButton.InputType.XBOne;
                        g_JOYSwitch02.SetValue(Config.iXB_Switch);
                    }
                    else
                    {
                        g_JOYSwitch.InputMode = UIModifyKeyButton.InputType.PS4;
                        g_JOYSwitch.SetValue(Config.iPS4_Switch);

                        g_JOYSwitch02.InputMode = UIModifyKeyButton.InputType.PS4;
                        g_JOYSwitch02.SetValue(Config.iPS4_Switch);
                    }

                    switch ((SystemLanguage)Config.iSystemLanguage)
                    {
                        case SystemLanguage.ChineseSimplified:
                        case SystemLanguage.ChineseTraditional:
                        case SystemLanguage.Chinese:
                            {
                                g_PCSwitch.GetComponent<RectTransform>().anchoredPosition = g_JOYSwitch.GetComponent<RectTransform>().anchoredPosition = new Vector2(-107.0f, 45.0f);
                                g_PCSwitch02.GetComponent<RectTransform>().anchoredPosition = g_JOYSwitch02.GetComponent<RectTransform>().anchoredPosition = new Vector2(118.0f, -45.0f);
                            }
                            break;
                        case SystemLanguage.English:
                        default:
                            {
                                g_PCSwitch.GetComponent<RectTransform>().anchoredPosition = g_JOYSwitch.GetComponent<RectTransform>().anchoredPosition = new Vector2(-209.0f, 45.0f);
                                g_PCSwitch02.GetComponent<RectTransform>().anchoredPosition = g_JOYSwitch02.GetComponent<RectTransform>().anchoredPosition = new Vector2(202.0f, -45.0f);
                            }
                            break;
                        case SystemLanguage.Japanese:
                            {
                                g_PCSwitch.GetComponent<RectTransform>().anchoredPosition = g_JOYSwitch.GetComponent<RectTransform>().anchoredPosition = new Vector2(-218.0f, 45.0f);
                                g_PCSwitch02.GetComponent<RectTransform>().anchoredPosition = g_JOYSwitch02.GetComponent<RectTransform>().anchoredPosition = new Vector2(12.0f, -45.0f);
                            }
                            break;
                    }
                }
                break;
            case PromptType.TutorialLock:
                {
                    g_TTitle.text = g_PassiveLanguage.getString(13, g_iLanguageColumn);

                    g_PromptRoot = g_RT.FindChild("TutorialLock").GetComponent<RectTransform>();
                    g_PromptRoot.FindChild("Text").GetComponent<Text>().text = g_PassiveLanguage.getString(13, g_iLanguageColumn + 1).ToString().Trim(new char[] { '"' });

                    // The Lock prompt shows the ResetCamera binding for keyboard, XBOne and PS4
                    // alike.
                    g_PCLock.SetValue(Config.iKM_ResetCamera);


                    if (Config.iGameControllerType != 1)
                    {
                        g_JOYLock.InputMode = UIModifyKeyButton.InputType.XBOne;
                        g_JOYLock.SetValue(Config.iXB_ResetCamera);
                    }
                    else
                    {
                        g_JOYLock.InputMode = UIModifyKeyButton.InputType.PS4;
                        g_JOYLock.SetValue(Config.iPS4_ResetCamera);
                    }

                    switch ((SystemLanguage)Config.iSystemLanguage)
                    {
                        case SystemLanguage.ChineseSimplified:
                        case SystemLanguage.ChineseTraditional:
                        case SystemLanguage.Chinese:
                            {
                                g_PCLock.GetComponent<RectTransform>().anchoredPosition = g_JOYLock.GetComponent<RectTransform>().anchoredPosition = new Vector2(-129.0f, 0.0f);
                            }
                            break;
                        case SystemLanguage.English:
                        default:
                            {
                                g_PCLock.GetComponent<RectTransform>().anchoredPosition = g_JOYLock.GetComponent<RectTransform>().anchoredPosition = new Vector2(-147.0f, 0.0f);
                            }
                            break;
                        // Japanese uses the same position as the default branch for this prompt.
                        case SystemLanguage.Japanese:
                            {
                                g_PCLock.GetComponent<RectTransform>().anchoredPosition = g_JOYLock.GetComponent<RectTransform>().anchoredPosition = new Vector2(-147.0f, 0.0f);
                            }
                            break;
                    }
                }
                break;
        }

        // When no case matched (for example NULL), the root stays null. SetColor then skips every
        // tint while the prompt is open.
        if(g_PromptRoot == null)
        {
            Debug.LogError("錯誤");
        }
        else
        {
            g_PromptRoot.gameObject.SetActive(true);
        }

        // Called last so icon visibility is decided after the bindings were just set.
        UpdateSprite();
    }

    /// <summary>
    /// Shows either the PC or the JOY icons of the current type, depending on
    /// GameInput.bInputKeyboard, and hides the other set. Types without icons, and NULL, change
    /// nothing. Being public, it can be rerun when the input device changes, without rebuilding the
    /// text or the bindings.
    /// </summary>
    public void UpdateSprite()
    {
        switch (g_Type)
        {
            case PromptType.TutorialAttackJump:
                {   
                    // Keyboard input turns the PC icons on and the controller icons off; the else
                    // branch is the exact mirror.
                    if (GameInput.bInputKeyboard)
                    {
                        g_PCAttack.gameObject.SetActive(true);
                        g_PCJump.gameObject.SetActive(true);

                        g_JOYAttack.gameObject.SetActive(false);
                        g_JOYJump.gameObject.SetActive(false);
                    }
                    else
                    {
                        g_PCAttack.gameObject.SetActive(false);
                        g_PCJump.gameObject.SetActive(false);

                        g_JOYAttack.gameObject.SetActive(true);
                        g_JOYJump.gameObject.SetActive(true);
                    }
                }
                break;
            case PromptType.TutorialAimShot:
                {
                    if (GameInput.bInputKeyboard)
                    {
                        g_PCAim.gameObject.SetActive(true);
                        g_PCShot.gameObject.SetActive(true);

                        g_JOYAim.gameObject.SetActive(false);
                        g_JOYShot.gameObject.SetActive(false);
                    }
                    else
                    {
                        g_PCAim.gameObject.SetActive(false);
                        g_PCShot.gameObject.SetActive(false);

                        g_JOYAim.gameObject.SetActive(true);
                        g_JOYShot.gameObject.SetActive(true);
                    }
                }
                break;
            case PromptType.TutorialDash:
                {
                    if (GameInput.bInputKeyboard)
                    {
                        g_PCDash.gameObject.SetActive(true);
                        g_JOYDash.gameObject.SetActive(false);
                    }
                    else
                    {
                        g_PCDash.gameObject.SetActive(false);
                        g_JOYDash.gameObject.SetActive(true);
                    }
                }
                break;
            case PromptType.TutorialDodge:
                {
                    if (GameInput.bInputKeyboard)
                    {
                        g_PCDodge.gameObject.SetActive(true);
                        g_JOYDodge.gameObject.SetActive(false);
                    }
                    else
                    {
                        g_PCDodge.gameObject.SetActive(false);
                        g_JOYDodge.gameObject.SetActive(true);
                    }
                }
                break;
            case PromptType.TutorialItem:
                {
                    if (GameInput.bInputKeyboard)
                    {
                        g_PCItemLeft.gameObject.SetActive(true);
                        g_PCItemRight.gameObject.SetActive(true);
                        g_PCItemUse.gameObject.SetActive(true);

                        g_JOYItemLeft.gameObject.SetActive(false);
                        g_JOYItemRight.gameObject.SetActive(false);
                        g_JOYItemUse.gameObject.SetActive(false);
                    }
                    else
                    {
                        g_PCItemLeft.gameObject.SetActive(false);
                        g_PCItemRight.gameObject.SetActive(false);
                        g_PCItemUse.gameObject.SetActive(false);

                        g_JOYItemLeft.gameObject.SetActive(true);
                        g_JOYItemRight.gameObject.SetActive(true);
                        g_JOYItemUse.gameObject.SetActive(true);
                    }
                }
                break;
            case PromptType.TutorialCharge:
                {
                    if (GameInput.bInputKeyboard)
                    {
                        // The second copies switch together with the first, so both positions show
                        // the same input style.
                        g_PCCharge.gameObject.SetActive(true);
                        g_JOYCharge.gameObject.SetActive(false);
                        g_PCCharge02.gameObject.SetActive(true);
                        g_JOYCharge02.gameObject.SetActive(false);
                    }
                    else
                    {
                        g_PCCharge.gameObject.SetActive(false);
                        g_JOYCharge.gameObject.SetActive(true);
                        g_PCCharge02.gameObject.SetActive(false);
                        g_JOYCharge02.gameObject.SetActive(true);
                    }
                }
                break;
            case PromptType.TutorialSwitchMagic:
                {
                    if (GameInput.bInputKeyboard)
                    {
                        g_PCSwitch.gameObject.SetActive(true);
                        g_JOYSwitch.gameObject.SetActive(false);
                        g_PCSwitch02.gameObject.SetActive(true);
                        g_JOYSwitch02.gameObject.SetActive(false);
                    }
                    else
                    {
                        g_PCSwitch.gameObject.SetActive(false);
                        g_JOYSwitch.gameObject.SetActive(true);
                        g_PCSwitch02.gameObject.SetActive(false);
                        g_JOYSwitch02.gameObject.SetActive(true);
                    }
                }
                break;
            case PromptType.TutorialLock:
                {
                    if (GameInput.bInputKeyboard)
                    {
                        g_PCLock.gameObject.SetActive(true);
                        g_JOYLock.gameObject.SetActive(false);
                    }
                    else
                    {
                        g_PCLock.gameObject.SetActive(false);
                        g_JOYLock.gameObject.SetActive(true);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Applies one color to every visible part of the prompt. It returns before touching anything
    /// while no root is selected, so the title, base and button then keep their previous color as
    /// well.
    /// </summary>
    void SetColor(Color Col)
    {
        if(g_PromptRoot == null)
        {
            return;
        }

        // Body Text of the current root, which must hold a child named Text.
        g_PromptRoot.FindChild("Text").GetComponent<Text>().color = Col;
        // ImageRoot is optional. When present, every direct child is treated as a
        // UIModifyKeyButton and tinted through it.
        Transform tRoot = g_PromptRoot.FindChild("ImageRoot");

        if (tRoot != null)
        {
            for(int i = 0; i < tRoot.childCount; i++)
            {
                tRoot.GetChild(i).GetComponent<UIModifyKeyButton>().SetColor(Col);
            }
        }

        // The button, title and base images get the same color as the body, so the whole prompt
        // fades as one.
        g_Button.SetColor(Col);

        g_TTitle.color = Col;

        for(int i = 0; i < g_IBase.Length; ++i)
        {
            g_IBase[i].color = Col;
        }

        // Multiplying a Color by a float scales all four channels. With Col (1,1,1,0.8) and frame
        // alpha 0.5 the frames get (0.5,0.5,0.5,0.4), darker as well as more transparent.
        g_IFrameR.color = g_IFrameL.color = Col * g_fFrameAlpha;
    }

    /// <summary>
    /// Only the button label follows a language change here. The title and body text are re-read
    /// from the table on the next open.
    /// </summary>
    public void UpdtatLanguage(SystemUILanguage Language)
    {
        g_Button.SetText(Language.GetConfirm());
    }
};
