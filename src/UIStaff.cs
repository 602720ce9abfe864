/*
 * Runs a panel of staff texts with one OK button. While enabled, Update fades the panel in and
 * grows it from half to full size. While disabled, it fades the panel out and then deactivates it.
 * While shown, it tracks whether the SystemUIController cursor is on the button, fades the side
 * frames to match and plays a sound when the cursor arrives. Submit, option or cancel input closes
 * it through SetEnable, and SetColor pushes one colour to every child graphic.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStaff : MonoBehaviour
{
    private SystemUIController g_System;

    private RectTransform g_RT;
    private bool g_bEnable;
    private float g_fScale;

    private Text g_TTitle;

    private Transform g_Base;
    private Image[] g_IBase;

    private Image g_IFrameL;
    private Image g_IFrameR;
    /// <summary>
    /// Opacity factor for the two side frames, eased toward 1 while the cursor is on the OK button
    /// and toward 0 otherwise; SetColor multiplies it into the panel colour.
    /// </summary>
    private float g_fFrameAlpha;

    private UIButton g_Button;

    private Text[] g_TJob;

    private float g_fAlpha;
    private const float g_fShowSpeed = 10f;

    private bool g_bCursorOn;
    private bool g_bPreCursorOn;

    private float g_fDeltaTime;

    void Start()
    {

    }

    /// <summary>
    /// Looks up children by name and must run before SetEnable or UpdateLanguage, which use them;
    /// it ends with the panel inactive, transparent and at half scale.
    /// </summary>
    public void InitData(SystemUIController System)
    {
        g_System = System;
        g_RT = GetComponent<RectTransform>();
        g_fScale = 0.5f;
        g_RT.localScale = new Vector3(g_fScale, g_fScale, 1f);

        g_TTitle = g_RT.FindChild("ITitle").GetComponent<Text>();
        g_TTitle.gameObject.SetActive(true);

        g_Base = g_RT.FindChild("Base");
        g_IBase = new Image[g_Base.childCount];
        for (int i = 0; i < g_IBase.Length; i++)
        {
            g_IBase[i] = g_Base.GetChild(i).GetComponent<Image>();
        }
        g_Base.gameObject.SetActive(true);

        g_IFrameL = g_RT.FindChild("FrameL").GetComponent<Image>();
        g_IFrameL.gameObject.SetActive(true);
        g_IFrameR = g_RT.FindChild("FrameR").GetComponent<Image>();
        g_IFrameR.gameObject.SetActive(true);
        g_IFrameR.color = g_IFrameL.color = new Color(1f, 1f, 1f, g_fFrameAlpha = 0f);

        g_Button = g_RT.FindChild("OK").GetComponent<UIButton>();
        g_Button.InitData(g_System);
        g_Button.gameObject.SetActive(true);

        Transform T = g_RT.FindChild("Text");
        g_TJob = new Text[T.childCount];
        for (int i=0; i < g_TJob.Length; i++)
        {
            g_TJob[i] = T.GetChild(i).GetComponent<Text>();
        }
        g_fAlpha = 0f;
        g_RT.gameObject.SetActive(g_bEnable = false);
    }

    void Update()
    {
        g_fDeltaTime = Time.deltaTime;

        g_bCursorOn = false;

        if (g_bEnable)
        {
            // Exponential ease: at 60 fps the step is about 0.0167 × 10 ≈ 0.17, so alpha goes 0,
            // 0.17, 0.31 and onward, nearing 1 without exactly reaching it.
            g_fAlpha = Mathf.Lerp(g_fAlpha, 1f, g_fDeltaTime * g_fShowSpeed);
            SetColor(new Color(1f, 1f, 1f, g_fAlpha));

            g_fScale = Mathf.Lerp(g_fScale, 1f, g_fDeltaTime * g_fShowSpeed);
            g_RT.localScale = new Vector3(g_fScale, g_fScale, 1f);

            if (GameInput.GetOptionSelectUp(g_fDeltaTime) || GameInput.GetOptionSelectDown(g_fDeltaTime) || GameInput.GetOptionSelectLeft(g_fDeltaTime) || GameInput.GetOptionSelectRight(g_fDeltaTime))
            {
                // Directional input snaps the cursor onto the button, and clearing the previous
                // state lets the cursor-on sound play again for that snap.
                g_bPreCursorOn = false;
                g_System.SetCursorPos(g_Button.GetPos());
            }

            if (g_Button.GetIsCursorOn(g_System.GetCursorPos())) { g_bCursorOn = true; }

            if (g_bCursorOn)
            {
                g_fFrameAlpha = Mathf.Lerp(g_fFrameAlpha, 1f, g_fDeltaTime * g_fShowSpeed);
            }
            else
            {
                g_fFrameAlpha = Mathf.Lerp(g_fFrameAlpha, 0f, g_fDeltaTime * g_fShowSpeed);
            }

            if (!g_bPreCursorOn && g_bCursorOn) { g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.CURSORON); }
            // Remembering this frame's state makes the cursor-on sound play once on entry rather
            // than every frame.
            g_bPreCursorOn = g_bCursorOn;

            if (GameInput.GetSubmitKeyDown() && g_Button.GetIsConfirm())
            {
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
                SetEnable(false);
            }
            else if (GameInput.GetOptionKeyDown(false) || (GameInput.GetCancelKeyDown()))
            {
                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                SetEnable(false);
            }
        }
        else
        {
            g_fAlpha = Mathf.Lerp(g_fAlpha, 0f, g_fDeltaTime * g_fShowSpeed);
            g_fFrameAlpha = Mathf.Lerp(g_fFrameAlpha, 0f, g_fDeltaTime * g_fShowSpeed);
            SetColor(new Color(1f, 1f, 1f, g_fAlpha));
            // Once almost invisible, the object is deactivated, which stops Update until
            // SetEnable(true) reactivates it.
            if (g_fAlpha < 0.001f) { g_RT.gameObject.SetActive(false); }
        }
    }

    /// <summary>
    /// A call with the current state does nothing. Opening restarts the fade at zero alpha and half
    /// size, and with a hidden cursor it moves the cursor onto the OK button.
    /// </summary>
    public void SetEnable(bool bEnable)
    {
        if (g_bEnable == bEnable) { return; }

        if (g_bEnable = bEnable)
        {
            if (g_System.GetIsHideCursor())
            {
                g_System.SetCursorPos(g_Button.GetPos());
            }
            g_RT.gameObject.SetActive(true);
            g_fScale = 0.5f;
            g_RT.localScale = new Vector3(g_fScale, g_fScale, 1f);
            SetColor(new Color(1f, 1f, 1f, g_fAlpha = 0f));
        }
        else
        {
            // Closing with a hidden cursor hands the cursor to a TitleManager found by tag, if one
            // exists; the fade-out itself runs in Update.
            GameObject T = GameObject.FindGameObjectWithTag("TitleManager");
            if (T != null && g_System.GetIsHideCursor())
            {
                T.GetComponent<TitleManager>().SetCursorPosButton(3);
            }
        }
    }

    public bool GetEnable()
    {
        return g_bEnable;
    }

    private void SetColor(Color Col)
    {
        g_Button.SetColor(Col);
        g_TTitle.color = Col;
        {
            for (int i = 0; i < g_IBase.Length; i++)
            {
                g_IBase[i].color = Col;
            }
        }
        {
            for (int i = 0; i < g_TJob.Length; i++)
            {
                g_TJob[i].color = Col;
            }
        }
        // Multiplying the whole colour scales RGB and alpha alike: Col (1,1,1,0.8) with factor 0.5
        // gives (0.5,0.5,0.5,0.4).
        g_IFrameR.color = g_IFrameL.color = Col * g_fFrameAlpha;
    }

    /// <summary>
    /// Fills only the even-indexed job texts, so the Text container needs at least nine children;
    /// odd-indexed entries keep whatever text they already have.
    /// </summary>
    public void UpdateLanguage(SystemUILanguage Language)
    {
        g_TTitle.text = Language.GetStaff();
        g_TJob[0].text = Language.GetStaff3DArt();
        g_TJob[2].text = Language.GetStaffBOSSArt();
        g_TJob[4].text = Language.GetStaffUIArt();
        g_TJob[6].text = Language.GetStaffScenarist();
        g_TJob[8].text = Language.GetStaffJapTranslation();
        g_Button.SetText(Language.GetConfirm());
    }
}
