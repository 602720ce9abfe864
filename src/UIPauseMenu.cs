/*
 * Runs a three-button pause window (resume, settings, return to menu) that grows and fades in when
 * opened, then fades out and deactivates itself when closed. InitData must run first: it caches
 * the child frames, title, selection marks and buttons, links the buttons into a vertical ring and
 * hides the object. SetEnable opens or closes the window and resets the input delay and the
 * highlight. Update then animates alpha and scale each frame, tracks which button the shared
 * cursor is over, and hands control to the option menu, the confirm window or ButtonClose. All
 * visible alpha is multiplied by the system alpha from SystemUIController.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPauseMenu : MonoBehaviour
{

    SystemUIController g_System;
    RectTransform g_Rt;
    bool g_bEnable;
    /// <summary>
    /// Current uniform scale of the window, reset to 0.5 on each open and eased toward 1 in Update
    /// to give a grow-in.
    /// </summary>
    float g_fScale;
    Image g_IFrameUp;
    Image g_IFrameDown;
    /// <summary>
    /// Fade level of the frames, title and buttons before the system alpha is applied: 0 is hidden
    /// and 1 is fully shown.
    /// </summary>
    float g_fAlpha;
    const float g_fShowSpeed = 10f;
    Text g_TPause;
    RectTransform g_SelectRt;
    Image g_ISelectL;
    Image g_ISelectR;
    /// <summary>
    /// True on frames where the cursor is over one of the three buttons; it drives the fade of the
    /// L/R selection marks and the hover sound.
    /// </summary>
    bool g_bSelectBase;
    float g_fSelectBaseAlpha;
    /// <summary>
    /// Seconds of input lockout after each SetEnable call, so a key read in the same frame the
    /// window opens or closes is not also taken as a menu command.
    /// </summary>
    const float g_fControll = 0.1f;
    float g_fControllVal;
    UIButton g_X;
    UIButton g_Setting;
    UIButton g_Menu;
    /// <summary>
    /// Button last hovered or moved to. It is null until the first hover or directional press and
    /// is the starting point for the next directional move.
    /// </summary>
    UIButton g_SelectIng;
    /// <summary>
    /// g_bSelectBase from the previous frame, used so the hover sound plays only on the frame the
    /// highlight turns on.
    /// </summary>
    bool g_bPreCursorOn;
    float g_fDeltaTime;

    // Use this for initialization
    void Start()
    {

    }

    public void InitData(SystemUIController System)
    {
        g_System = System;
        g_Rt = GetComponent<RectTransform>();

        g_fScale = 0.5f;
        g_Rt.localScale = new Vector3(g_fScale, g_fScale, 1f);

        // FindChild looks up direct children by these names. A missing child makes GetComponent
        // run on null and throw here, so the prefab hierarchy must keep these names.
        g_IFrameUp = g_Rt.FindChild("FrameUp").GetComponent<Image>();
        g_IFrameDown = g_Rt.FindChild("FrameDown").GetComponent<Image>();
        // The frames start fully transparent, and the inline assignment also zeroes g_fAlpha so
        // the first fade-in starts from 0.
        g_IFrameUp.color = g_IFrameDown.color = new Color(1f, 1f, 1f, g_fAlpha = 0f);

        g_TPause = g_Rt.FindChild("TPause").GetComponent<Text>();

        g_SelectRt = g_Rt.FindChild("Select").GetComponent<RectTransform>();
        g_ISelectL = g_SelectRt.FindChild("L").GetComponent<Image>();
        g_ISelectR = g_SelectRt.FindChild("R").GetComponent<Image>();
        g_fSelectBaseAlpha = 0f;
        g_bSelectBase = false;

        g_X = g_Rt.FindChild("X").GetComponent<UIButton>();
        g_X.InitData(g_System);
        g_Setting = g_Rt.FindChild("Settings").GetComponent<UIButton>();
        g_Setting.InitData(g_System);
        g_Menu = g_Rt.FindChild("Menu").GetComponent<UIButton>();
        g_Menu.InitData(g_System);

        // Up and down form a ring: down goes X → Settings → Menu → X and up goes the reverse way.
        // Left and right point back to the same button, so sideways presses keep the selection.
        g_X.SetUpButton(g_Menu);
        g_X.SetDownButton(g_Setting);
        g_X.SetLeftButton(g_X);
        g_X.SetRightButton(g_X);

        g_Setting.SetUpButton(g_X);
        g_Setting.SetDownButton(g_Menu);
        g_Setting.SetLeftButton(g_Setting);
        g_Setting.SetRightButton(g_Setting);

        g_Menu.SetUpButton(g_Setting);
        g_Menu.SetDownButton(g_X);
        g_Menu.SetLeftButton(g_Menu);
        g_Menu.SetRightButton(g_Menu);

        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        g_fDeltaTime = Time.deltaTime;
        float fCfgAlpha = g_System.GetSystemAlpha();

        if (g_bEnable)
        {
            // Lerp moves a fraction dt×10 of the remaining gap, clamped to 1. At 60 fps
            // (dt≈0.0167) that is about 0.167 per frame, so alpha goes 0 → 0.167 → 0.306 and
            // reaches 0.99 after roughly 26 frames.
            g_fAlpha = Mathf.Lerp(g_fAlpha, 1f, g_fDeltaTime * g_fShowSpeed);
            Color Col = new Color(1f, 1f, 1f, g_fAlpha * fCfgAlpha);
            SetColor(Col);

            if (g_bSelectBase)
            {
                g_fSelectBaseAlpha = Mathf.Lerp(g_fSelectBaseAlpha, 1f, g_fDeltaTime * g_fShowSpeed);
            }
            else
            {
                g_fSelectBaseAlpha = Mathf.Lerp(g_fSelectBaseAlpha, 0f, g_fDeltaTime * g_fShowSpeed);
            }
            Color Col02 = new Color(1f, 1f, 1f, g_fSelectBaseAlpha * fCfgAlpha);
            g_ISelectL.color = g_ISelectR.color = Col02;

            // Scale easing stops once the scale is within 0.001 of 1, and localScale is left
            // untouched after that.
            if (g_fScale < 0.999f)
            {
                g_fScale = Mathf.Lerp(g_fScale, 1f, g_fDeltaTime * g_fShowSpeed);
                g_Rt.localScale = new Vector3(g_fScale, g_fScale, 1f);
            }

            // The lockout counter only advances while the window is open. SetEnable zeroes it on
            // close, so the check below also skips all input handling while the window is closed.
            if (g_fControllVal < g_fControll)
            {
                g_fControllVal += g_fDeltaTime;
            }
        }
        else
        {
            // Closing fades twice as fast as opening: at 60 fps each frame removes about a third
            // of the remaining alpha.
            g_fAlpha = Mathf.Lerp(g_fAlpha, 0f, g_fDeltaTime * g_fShowSpeed * 2f);
            Color Col01 = new Color(1f, 1f, 1f, g_fAlpha * fCfgAlpha);
            SetColor(Col01);

            g_fSelectBaseAlpha = Mathf.Lerp(g_fSelectBaseAlpha, 0f, g_fDeltaTime * g_fShowSpeed);
            Color Col03 = new Color(1f, 1f, 1f, g_fSelectBaseAlpha * fCfgAlpha);
            g_ISelectL.color = g_ISelectR.color = Col03;

            // Deactivating the GameObject stops Unity from calling Update, so the fade-out ends
            // here.
            if (g_fAlpha <= 0.001f)
            {
                gameObject.SetActive(false);
            }
        }

        // Returns before any input is read during the lockout. The hover-sound edge check at the
        // end is skipped too, so g_bPreCursorOn keeps its old value.
        if (g_fControllVal < g_fControll)
        {
            return;
        }

        if (g_System.GetCursorEnable())
        {
            // Recomputed each frame from the cursor position. The checks run in the order X,
            // Settings, Menu, so if hit areas overlap, the later button ends up in g_SelectIng.
            g_bSelectBase = false;

            if (g_X.GetIsCursorOn(g_System.GetCursorPos()))
            {
                g_bSelectBase = true;
                g_SelectIng = g_X;
            }
            if (g_Setting.GetIsCursorOn(g_System.GetCursorPos()))
            {
                g_bSelectBase = true;
                g_SelectIng = g_Setting;
            }
            if (g_Menu.GetIsCursorOn(g_System.GetCursorPos()))
            {
                g_bSelectBase = true;
                g_SelectIng = g_Menu;
            }

            // Submit acts on the button whose GetIsConfirm reports true, testing X first. X closes
            // the window, Settings hides it and opens the option menu, and Menu hides it and opens
            // the return-to-menu confirm window.
            if (GameInput.GetSubmitKeyDown())
            {
                if (g_X.GetIsConfirm())
                {
                    ButtonClose();
                    return;
                }
                else if (g_Setting.GetIsConfirm())
                {
                    SetEnable(false);
                    g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.OPTION);
                    g_System.SetOptionMenuEnable(true, false);
                    return;
                }
                else if (g_Menu.GetIsConfirm())
                {
                    SetEnable(false);
                    g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.CONFIRM);
                    g_System.SetConfirmWindowEnable(true, UIConfirmWindow.ConfirmWindowTyep.ReturnMenu);
                }
            }
            // Cancel and the option key both resume through ButtonClose, the same path as the X
            // button.
            if (GameInput.GetCancelKeyDown())
            {
                ButtonClose(); return;
            }
            if (GameInput.GetOptionKeyDown())
            {
                ButtonClose(); return;
            }
            // When nothing has been selected yet, a directional move starts at Settings; otherwise
            // it follows the ring built in InitData. The shared cursor is then moved onto the new
            // button so next frame's hover check finds it. Clearing g_bPreCursorOn lets the hover
            // sound play again.
            if (GameInput.GetOptionSelectUp(g_fDeltaTime))
            {
                g_bPreCursorOn = false;

                if (g_SelectIng == null)
                {
                    g_SelectIng = g_Setting;
                }
                else
                {
                    g_SelectIng = g_SelectIng.GetUpButton();
                }
                g_System.SetCursorPos(g_SelectIng.GetPos());
            }
            if (GameInput.GetOptionSelectDown(g_fDeltaTime))
            {
                g_bPreCursorOn = false;

                if (g_SelectIng == null)
                {
                    g_SelectIng = g_Setting;
                }
                else
                {
                    g_SelectIng = g_SelectIng.GetDownButton();
                }
                g_System.SetCursorPos(g_SelectIng.GetPos());
            }
            if (GameInput.GetOptionSelectLeft(g_fDeltaTime))
            {
                g_bPreCursorOn = false;

                if (g_SelectIng == null)
                {
                    g_SelectIng = g_Setting;
                }
                else
                {
                    g_SelectIng = g_SelectIng.GetLeftButton();
                }
                g_System.SetCursorPos(g_SelectIng.GetPos());
            }
            if (GameInput.GetOptionSelectRight(g_fDeltaTime))
            {
                g_bPreCursorOn = false;

                if (g_SelectIng == null)
                {
                    g_SelectIng = g_Setting;
                }
                else
                {
                    g_SelectIng = g_SelectIng.GetRightButton();
                }
                g_System.SetCursorPos(g_SelectIng.GetPos());
            }

            // The selection marks follow the hovered button only while the cursor is over one;
            // otherwise they stay where they were and fade out.
            if (g_bSelectBase && g_SelectIng != null)
            {
                g_SelectRt.anchoredPosition = g_SelectIng.GetPos();
            }
        }

        // The hover sound plays on the rising edge of g_bSelectBase. Example: cursor off a button
        // last frame (false) and on one now (true) plays it once; staying on the button plays
        // nothing more.
        if (!g_bPreCursorOn && g_bSelectBase)
        {
            g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.CURSORON);
        }
        g_bPreCursorOn = g_bSelectBase;
    }

    /// <summary>
    /// 设置界面打开和关闭
    /// </summary>
    /// <param name="bEnable">Enable</param>
    public void SetEnable(bool bEnable)
    {
        g_bEnable = bEnable;

        if (g_bEnable)
        {
            // Each open restarts the grow-in from half size. g_fAlpha is not reset, so reopening
            // during a fade-out continues from the current alpha.
            g_fScale = 0.5f;
            gameObject.SetActive(true);

            g_System.SetBackgroundEnable(true);
            g_System.SetCursorEnable(true);

            // When GetIsHideCursor reports true, the cursor is placed on the X button so
            // navigation begins from resume.
            if (g_System.GetIsHideCursor())
            {
                g_System.SetCursorPos(g_X.GetPos());
            }
        }
        else
        {
            // Passes a point far outside the window to each button's hover check. The results are
            // ignored; the calls run for whatever state the check updates inside each button.
            Vector2 Pos = new Vector2(-10000, -10000);
            g_X.GetIsCursorOn(Pos);
            g_Setting.GetIsCursorOn(Pos);
            g_Menu.GetIsCursorOn(Pos);
        }

        // Opening and closing both restart the input lockout and make the selection marks
        // invisible at once.
        g_fControllVal = 0f;

        g_bSelectBase = false;
        g_fSelectBaseAlpha = 0f;
        g_ISelectL.color = g_ISelectR.color = new Color(1f, 1f, 1f, g_fSelectBaseAlpha);
    }

    /// <summary>
    /// Sets the color.
    /// </summary>
    /// <param name="Col">Col.</param>
    public void SetColor(Color Col)
    {
        g_IFrameUp.color = g_IFrameDown.color = Col;
        g_TPause.color = Col;

        g_X.SetColor(Col);
        g_Setting.SetColor(Col);
        g_Menu.SetColor(Col);
    }

    public void ButtonClose()
    {
        // Resume path: plays the back sound, turns off the shared background and cursor, clears
        // the option-open flag, then closes this window.
        g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
        g_System.SetBackgroundEnable(false);
        g_System.SetCursorEnable(false);
        g_System.SetOpenOptionIng(false);
        SetEnable(false);
    }

    public void UpdateLanguage(SystemUILanguage Language)
    {
        // Refreshes the title and the three button labels from the given language table.
        g_TPause.text = Language.GetPauseTitle();
        g_X.SetText(Language.GetPauseReGame());
        g_Setting.SetText(Language.GetPauseOption());
        g_Menu.SetText(Language.GetPauseMenu());
    }
}
