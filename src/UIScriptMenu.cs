/*
 * Runs a three-button window over a script scene, with buttons to return to it, open settings, or
 * ask to skip it. InitData must run first to cache the children, link the buttons into a vertical
 * ring and hide the object. SetEnable either opens the window with a grow-in from half scale and a
 * fade from zero, or closes it and clears hover state. Update then fades and scales the window,
 * finds the hovered button through CursorOn, moves the selection on directional input, and hands
 * submit to KeyDownSubmit. Colors here are not multiplied by the system alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScriptMenu : MonoBehaviour
{

    SystemUIController g_System;

    RectTransform g_RT;
    
    bool g_bEnable;
    float g_fScale;
    Text g_TTitle;
    Image g_IFrameUp;
    Image g_IFrameDown;
    UIButton g_BRetrun;
    UIButton g_BSet;
    UIButton g_BSkip;
    float g_fAlpha;
    RectTransform g_RtSelect;
    Image g_ISelectL;
    Image g_ISelectR;
    /// <summary>
    /// Button the cursor is on, or the one directional input last moved to; null right after each
    /// open.
    /// </summary>
    UIButton g_BSelect;
    /// <summary>
    /// True only on frames where CursorOn found the cursor over a button; it gates the selection
    /// marks.
    /// </summary>
    bool g_bSelect;
    float g_fSelectAlpha;
    const float g_fShowSpeed = 10f;
    /// <summary>
    /// Input lockout in seconds after each SetEnable call, during which Update returns before
    /// hover, navigation and key checks.
    /// </summary>
    const float g_fControll = 0.2f;
    float g_fControllVal;
    float g_fDeltaTime;
    /// <summary>
    /// g_bCursor is this frame's hover result, reset at the start of each Update; g_bPreCursor is
    /// the last recorded one, used for the hover-sound edge.
    /// </summary>
    bool g_bCursor;
    bool g_bPreCursor;

    // Use this for initialization
    void Start()
    {

    }

    public void InitData(SystemUIController System)
    {
        g_System = System;
        g_RT = transform.GetComponent<RectTransform>();

        g_fScale = 0.5f;
        g_RT.localScale = new Vector3(g_fScale, g_fScale, 1f);

        g_TTitle = g_RT.FindChild("TPause").GetComponent<Text>();

        g_IFrameUp = g_RT.FindChild("FrameUp").GetComponent<Image>();
        g_IFrameDown = g_RT.FindChild("FrameDown").GetComponent<Image>();

        g_BRetrun = g_RT.FindChild("BReturn").GetComponent<UIButton>();
        g_BRetrun.InitData(g_System);

        g_BSet = g_RT.FindChild("Settings").GetComponent<UIButton>();
        g_BSet.InitData(g_System);

        g_BSkip = g_RT.FindChild("BSkip").GetComponent<UIButton>();
        g_BSkip.InitData(g_System);

        // Down moves Return → Settings → Skip → Return and up reverses it; left and right return
        // the same button.
        g_BRetrun.SetUpButton(g_BSkip);
        g_BRetrun.SetDownButton(g_BSet);
        g_BRetrun.SetLeftButton(g_BRetrun);
        g_BRetrun.SetRightButton(g_BRetrun);
        
        g_BSet.SetUpButton(g_BRetrun);
        g_BSet.SetDownButton(g_BSkip);
        g_BSet.SetLeftButton(g_BSet);
        g_BSet.SetRightButton(g_BSet);

        g_BSkip.SetUpButton(g_BSet);
        g_BSkip.SetDownButton(g_BRetrun);
        g_BSkip.SetLeftButton(g_BSkip);
        g_BSkip.SetRightButton(g_BSkip);

        SetColor(new Color(1f, 1f, 1f, g_fAlpha = 0f));

        g_RtSelect = g_RT.FindChild("ISelect").GetComponent<RectTransform>();
        g_ISelectL = g_RtSelect.FindChild("L").GetComponent<Image>();
        g_ISelectR = g_RtSelect.FindChild("R").GetComponent<Image>();

        g_ISelectL.color = g_ISelectR.color = new Color(1f, 1f, 1f, g_fSelectAlpha = 0f);

        //默认为关闭
        g_RT.gameObject.SetActive(g_bEnable = false);
    }

    // Update is called once per frame
    void Update()
    {
        g_fDeltaTime = Time.deltaTime;

        // Cleared every frame; only a hit inside CursorOn sets it again.
        g_bCursor = false;

        if (g_bEnable)
        {
            g_fAlpha = Mathf.Lerp(g_fAlpha, 1f, g_fDeltaTime * g_fShowSpeed);
            SetColor(new Color(1f, 1f, 1f, g_fAlpha));

            g_fScale = Mathf.Lerp(g_fScale, 1f, g_fDeltaTime * g_fShowSpeed);
            g_RT.localScale = new Vector3(g_fScale, g_fScale, 1f);

            // During the lockout the method returns here, after the fade and scale step but before
            // any input is read and before g_bPreCursor is updated.
            if (g_fControllVal < g_fControll)
            {
                g_fControllVal += g_fDeltaTime;
                return;
            }

            // Must run before the directional checks, because it sets g_bSelect and g_BSelect from
            // the cursor and the moves below step from that button.
            CursorOn(g_System.GetCursorPos());
            
            // With nothing selected, Up, Left and Right start at Return and Down starts at Skip; a
            // null neighbor falls back to the same buttons. The cursor is then moved onto the
            // chosen button and g_bPreCursor is cleared so the hover sound can play again.
            if (GameInput.GetOptionSelectUp(g_fDeltaTime))
            {
                g_bPreCursor = false;

                if (g_BSelect == null)
                {
                    g_BSelect = g_BRetrun;
                }
                else
                {
                    g_BSelect = g_BSelect.GetUpButton();

                    if (g_BSelect == null)
                    {
                        g_BSelect = g_BRetrun;
                    }
                }
                g_System.SetCursorPos(g_BSelect.GetPos());
            }
            if (GameInput.GetOptionSelectDown(g_fDeltaTime))
            {
                g_bPreCursor = false;

                if (g_BSelect == null)
                {
                    g_BSelect = g_BSkip;
                }
                else
                {
                    g_BSelect = g_BSelect.GetDownButton();

                    if (g_BSelect == null)
                    {
                        g_BSelect = g_BSkip;
                    }
                }
                g_System.SetCursorPos(g_BSelect.GetPos());
            }
            if (GameInput.GetOptionSelectLeft(g_fDeltaTime))
            {
                g_bPreCursor = false;

                if (g_BSelect == null)
                {
                    g_BSelect = g_BRetrun;
                }
                else
                {
                    g_BSelect = g_BSelect.GetLeftButton();

                    if (g_BSelect == null)
                    {
                        g_BSelect = g_BRetrun;
                    }
                }
                g_System.SetCursorPos(g_BSelect.GetPos());
            }
            if (GameInput.GetOptionSelectRight(g_fDeltaTime))
            {
                g_bPreCursor = false;

                if (g_BSelect == null)
                {
                    g_BSelect = g_BRetrun;
                }
                else
                {
                    g_BSelect = g_BSelect.GetRightButton();

                    if (g_BSelect == null)
                    {
                        g_BSelect = g_BRetrun;
                    }
                }
                g_System.SetCursorPos(g_BSelect.GetPos());
            }

            // g_bSelect being true means CursorOn assigned g_BSelect this frame, and the moves
            // above only replace it with another button, so GetPos has a target here.
            if (g_bSelect)
            {
                g_RtSelect.anchoredPosition = g_BSelect.GetPos();

                g_fSelectAlpha = Mathf.Lerp(g_fSelectAlpha, 1f, g_fDeltaTime * g_fShowSpeed);
            }
            else
            {
                g_fSelectAlpha = Mathf.Lerp(g_fSelectAlpha, 0f, g_fDeltaTime * g_fShowSpeed);
            }
            g_ISelectL.color = g_ISelectR.color = new Color(1f, 1f, 1f, g_fSelectAlpha);

            // A handled submit ends the frame, so cancel is not also read in the same frame.
            if (GameInput.GetSubmitKeyDown())
            {
                if (KeyDownSubmit())
                {
                    return;
                }
            }
            // Cancel and the option key take the same close path as the Return button.
            if(GameInput.GetCancelKeyDown() || GameInput.GetOptionKeyDown())
            {
                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                g_System.SetCursorEnable(false);
                g_System.SetOpenOptionIng(false);

                g_System.SetBackgroundEnable(false);
                SetEnable(false);
                return;
            }
        }
        else
        {
            g_fAlpha = Mathf.Lerp(g_fAlpha, 0f, g_fDeltaTime * g_fShowSpeed);
            SetColor(new Color(1f, 1f, 1f, g_fAlpha));

            // The window deactivates once alpha is below 0.001. With the Lerp at dt×10, that takes
            // about 38 frames at 60 fps.
            if(g_fAlpha < 0.001f)
            {
                g_RT.gameObject.SetActive(false);
            }

            g_fSelectAlpha = Mathf.Lerp(g_fSelectAlpha, 0f, g_fDeltaTime * g_fShowSpeed);
            g_ISelectL.color = g_ISelectR.color = new Color(1f, 1f, 1f, g_fSelectAlpha);
        }

        // The hover sound plays once on a rising edge. Example: false last frame and true now
        // plays it; true on both frames does not.
        if (!g_bPreCursor && g_bCursor)
        {
            g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.CURSORON);
        }
        g_bPreCursor = g_bCursor;
    }

    void CursorOn(Vector2 MousePos)
    {
        g_bSelect = false;

        if (g_BRetrun.GetIsCursorOn(MousePos))
        {
            g_bSelect = g_bCursor = true;
            g_BSelect = g_BRetrun;
        }
        if (g_BSet.GetIsCursorOn(MousePos))
        {
            g_bSelect = g_bCursor = true;
            g_BSelect = g_BSet;
        }
        if (g_BSkip.GetIsCursorOn(MousePos))
        {
            g_bSelect = g_bCursor = true;
            g_BSelect = g_BSkip;
        }
    }

    /// <summary>
    /// Tests the buttons in the order Return, Settings, Skip and acts on the first whose
    /// GetIsConfirm reports true. It returns false when none does, so Update goes on to the cancel
    /// check.
    /// </summary>
    bool KeyDownSubmit()
    {
        if (g_BRetrun.GetIsConfirm())
        {
            // Return closes the window exactly like cancel: back sound, shared cursor and
            // background off, option flag cleared.
            g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
            g_System.SetCursorEnable(false);
            g_System.SetOpenOptionIng(false);

            g_System.SetBackgroundEnable(false);
            SetEnable(false);
            return true;
        }
        else if (g_BSet.GetIsConfirm())
        {
            g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.OPTION);

            SetEnable(false);
            g_System.SetOptionMenuEnable(true, false);
            return true;
        }
        else if (g_BSkip.GetIsConfirm())
        {
            // Skip opens the confirm window with the SkipScript type before hiding this one.
            g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.CONFIRM);

            g_System.SetConfirmWindowEnable(true, UIConfirmWindow.ConfirmWindowTyep.SkipScript);
            SetEnable(false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Opening turns on the shared background and cursor and resets fade, selection marks, scale
    /// and selection. Closing only runs CursorOn on a far-off point, so g_bSelect goes false and
    /// hover state clears. Both paths restart the input lockout.
    /// </summary>
    public void SetEnable(bool bEnable)
    {
        g_bEnable = bEnable;
        if (g_bEnable)
        {
            g_System.SetBackgroundEnable(true);
            g_System.SetCursorEnable(true);

            if (g_System.GetIsHideCursor())
            {
                g_System.SetCursorPos(g_BRetrun.GetPos());
            }

            g_RT.gameObject.SetActive(true);
            SetColor(new Color(1f, 1f, 1f, g_fAlpha = 0f));

            g_ISelectL.color = g_ISelectR.color = new Color(1f, 1f, 1f, g_fSelectAlpha = 0f);
            g_fScale = 0.5f;
            g_RT.localScale = new Vector3(g_fScale, g_fScale, 1f);

            g_BSelect = null;
        }
        else
        {
            CursorOn(new Vector2(-10000, -10000));
        }
        g_fControllVal = 0f;
    }

    /// <summary>
    /// Reports the requested state. It turns false at once on close, even while the window is still
    /// fading out and active.
    /// </summary>
    public bool GetEnable()
    {
        return g_bEnable;
    }

    void SetColor(Color Col)
    {
        g_IFrameUp.color = g_IFrameDown.color = Col;
        g_TTitle.color = Col;

        g_BRetrun.SetColor(Col);
        g_BSet.SetColor(Col);
        g_BSkip.SetColor(Col);
    }

    /// <summary>
    /// The title and first two labels reuse the pause texts; only the third button gets the
    /// skip-script label.
    /// </summary>
    public void UpdateLanguage(SystemUILanguage Language)
    {
        g_TTitle.text = Language.GetPauseTitle();
        g_BRetrun.SetText(Language.GetPauseReGame());
        g_BSet.SetText(Language.GetPauseOption());
        g_BSkip.SetText(Language.GetPauseSkipScript());
    }
}
