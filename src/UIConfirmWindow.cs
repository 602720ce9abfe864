/*
 * Runs a modal confirm window that shows a message with either a lone Submit button or a
 * Submit/Cancel pair, opened and closed through SetEnable with a ConfirmWindowTyep. SetEnable
 * resets the fade and stores the type, and SetButton uses that type to pick the text, which
 * buttons are visible, their positions and their left/right links. While open, Update fades and
 * scales the window in, waits a short input delay, then reads mouse hover and GameInput keys to
 * move the selection highlight and call ButtonConfirm or ButtonCancel. Those methods act on the
 * shared SystemUIController for the stored type and then close the window, and Update fades it out
 * before deactivating it. InitData must run before SetEnable, because SetEnable uses the transform
 * and buttons that InitData looks up.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIConfirmWindow : MonoBehaviour {
    /// <summary>
    /// Shared controller that supplies the global UI alpha, cursor position and visibility, sounds,
    /// language strings and the option and save pages acted on by the buttons.
    /// </summary>
    private SystemUIController g_System;

    private RectTransform g_Rt;
    private Image g_IFrameUp;
    private Image g_IFrameDown;
    private Text g_TText;
    private UIButton g_BSubmit;
    private UIButton g_BCancel;

    /// <summary>
    /// All three X values are 0, so the two-button layout differs only in Y: Submit sits at Y 0 and
    /// Cancel at Y -65. When Cancel is hidden, the lone Submit sits at Y -30.
    /// </summary>
    private const float fLeftPosX = 0.0f;  // 左邊按鈕的x座標
    private const float fLeftPosY = 0.0f;  // 左邊按鈕的y座標
    private const float fMiddlePosX = 0.0f;  // 只有確認按鈕的座標
    private const float fMiddlePosY = -30.0f;
    private const float fRightPosX = 0.0f;  // 右邊按鈕的座標
    private const float fRightPosY = -65.0f;

    /// <summary>
    /// Built once in InitData from the constants above and passed to UIButton.SetPos by SetButton.
    /// </summary>
    private Vector2 g_v2LeftPos;
    private Vector2 g_v2MiddlePos;
    private Vector2 g_v2RightPos;

    /// <summary>
    /// g_fAlpha is the window fade from 0 to 1, and g_fScale is the pop-in scale from 0.5 to 1.
    /// g_bEnable is the logical open state; the GameObject stays active after it turns false until
    /// the fade-out finishes.
    /// </summary>
    private float g_fAlpha;
    private float g_fScale;
    private bool g_bEnable;
    /// <summary>
    /// Used as the Lerp factor fTime * 10. At 60 fps that is about 0.167 per frame, so alpha goes
    /// 0, 0.167, 0.306 and so on, passing 0.999 after roughly 38 frames. Mathf.Lerp clamps t, so a
    /// frame longer than 0.1 s jumps straight to the target.
    /// </summary>
    private const float g_fShowSpeed = 10.0f;

    /// <summary>
    /// The highlight is a RectTransform with two images, L and R, moved onto the selected button.
    /// g_bSelectBase says whether it should show, g_fSelectAlpha is its own fade, and g_BSelecting
    /// is the current button, where null means none.
    /// </summary>
    private RectTransform g_SelectRt;
    private Image g_SelectL;
    private Image g_SelectR;
    private bool g_bSelectBase;
    private float g_fSelectAlpha;
    private UIButton g_BSelecting;

    /// <summary>
    /// Input delay of 0.2 s. g_fControllVal accumulates deltaTime from 0 after every state change
    /// in SetEnable, and no hover or key input is read until it reaches g_fControll.
    /// </summary>
    private const float g_fControll = 0.20f;
    private float g_fControllVal;

    /// <summary>
    /// Holds last frame's g_bSelectBase. The arrow-key handlers clear it so that each keyboard move
    /// plays the cursor-on sound again.
    /// </summary>
    private bool g_bPreCursorOn;    // 決定音效用，不播放重覆音效

    /// <summary>
    /// Set only in SetEnable. It is read by SetButton, ButtonConfirm and ButtonCancel to choose the
    /// layout and actions.
    /// </summary>
    private ConfirmWindowTyep g_Type;

    /// <summary>
    /// Only Submit has an explicit value of 0, and the rest count up from it. ButtonConfirm and
    /// ButtonCancel each have a case for every member.
    /// </summary>
    public enum ConfirmWindowTyep
    {
        Submit = 0,
        QuitGame,
        UnavailableKeyID,
        ReturnMenu,
        UnableCreateNewSaveFile,
        DeleteSaveFile,
        LoadSaveFile,
        UnableLoadSaveFile,
        DeadReturnMenu,
        DeadQuitGame,
        SkipScript,
        ExitConfig,
        DemoCompletedSave,
    }
    void Start()
    {

    }

    /// <summary>
    /// Finds the children by name with Transform.FindChild, so a missing or renamed child gives a
    /// NullReferenceException here. It initialises both buttons and leaves the window hidden: alpha
    /// 0, scale 0.5 and the object inactive.
    /// </summary>
    public void InitData(SystemUIController System)
    {
        g_System = System;
        g_Rt = GetComponent<RectTransform>();
        g_IFrameUp = g_Rt.FindChild("IFrameUp").GetComponent<Image>();
        g_IFrameDown = g_Rt.FindChild("IFrameDown").GetComponent<Image>();
        g_SelectRt = g_Rt.FindChild("Select").GetComponent<RectTransform>();
        g_SelectL = g_SelectRt.FindChild("L").GetComponent<Image>();
        g_SelectR = g_SelectRt.FindChild("R").GetComponent<Image>();
        g_TText = g_Rt.FindChild("Text").GetComponent<Text>();
        g_BSubmit = g_Rt.FindChild("BSubmit").GetComponent<UIButton>();
        g_BSubmit.InitData(g_System); // 初始化按鈕
        g_BCancel = g_Rt.FindChild("BCancel").GetComponent<UIButton>();
        g_BCancel.InitData(g_System); // 初始化按鈕
        // Assignments inside the arguments set the field and pass the same value in one step, here
        // resetting g_fAlpha and g_fSelectAlpha to 0 and g_fScale to 0.5.
        SetColor(new Color(1.0f, 1.0f, 1.0f, g_fAlpha = 0.0f));
        g_SelectR.color = g_SelectL.color = new Color(1.0f, 1.0f, 1.0f, g_fSelectAlpha = 0.0f);
        g_Rt.localScale = new Vector3(g_fScale = 0.50f, g_fScale, g_fScale);
        g_Rt.gameObject.SetActive(g_bEnable = false);

        g_v2LeftPos = new Vector2(fLeftPosX, fLeftPosY);
        g_v2MiddlePos = new Vector2(fMiddlePosX, fMiddlePosY);
        g_v2RightPos = new Vector2(fRightPosX, fRightPosY);
        // 設左下
        g_BSubmit.SetUpButton(g_BCancel);
        g_BSubmit.SetDownButton(g_BCancel);
        g_BSubmit.SetLeftButton(g_BSubmit);
        g_BSubmit.SetRightButton(g_BSubmit);
        // 設右下
        g_BCancel.SetUpButton(g_BSubmit);
        g_BCancel.SetDownButton(g_BSubmit);
        g_BCancel.SetLeftButton(g_BCancel);
        g_BCancel.SetRightButton(g_BCancel);
    }

    /// <summary>
    /// Runs only while the GameObject is active, which means from SetEnable(true) until the
    /// fade-out ends. Every alpha is multiplied by the controller's system alpha, so the window
    /// dims together with the rest of the system UI.
    /// </summary>
    void Update()
    {
        float fTime = Time.deltaTime;
        float fSystemAlpha = g_System.GetSystemAlpha();

        if (g_bEnable)
        {
            // Eases toward fully visible each frame. The fade restarts from 0 because SetEnable
            // resets g_fAlpha when the window opens.
            g_fAlpha = Mathf.Lerp(g_fAlpha, 1.0f, fTime * g_fShowSpeed);
            SetColor(new Color(1.0f, 1.0f, 1.0f, g_fAlpha * fSystemAlpha));

            // The highlight fades in only while a button is hovered or picked, and fades out
            // otherwise. The 0.999 and 0.001 thresholds stop the colour writes once the fade is
            // effectively done.
            if (g_bSelectBase && g_BSelecting != null)
            {
                if (g_fSelectAlpha < 0.999f)
                    g_SelectR.color = g_SelectL.color = new Color(1.0f, 1.0f, 1.0f, (g_fSelectAlpha = Mathf.Lerp(g_fSelectAlpha, 1.0f, fTime * g_fShowSpeed)) * g_fAlpha * fSystemAlpha);
            }
            else if (g_fSelectAlpha > 0.001f)
                g_SelectR.color = g_SelectL.color = new Color(1.0f, 1.0f, 1.0f, (g_fSelectAlpha = Mathf.Lerp(g_fSelectAlpha, 0.0f, fTime * g_fShowSpeed)) * g_fAlpha * fSystemAlpha);

            // Grows from 0.5 toward 1 in X and Y, while Z is written as 1.0 here even though
            // InitData and SetEnable set it to 0.5.
            if (g_fScale < 0.999f)
                g_Rt.localScale = new Vector3(g_fScale = Mathf.Lerp(g_fScale, 1.0f, fTime * g_fShowSpeed), g_fScale, 1.0f);

            // During the first 0.2 s after each open or close, only the timer advances and all
            // hover and key handling below is skipped.
            if (g_fControllVal < g_fControll)
                g_fControllVal += fTime;
            else
            {
                // The highlight state is rebuilt from hover every frame. Cancel is tested first
                // and Submit second, so if the cursor reports on both, Submit becomes the
                // selection.
                g_bSelectBase = false;

                Vector2 v2MouseCursor = g_System.GetCursorPos();

                if (g_BCancel.gameObject.activeSelf && g_BCancel.GetIsCursorOn(v2MouseCursor))
                {
                    g_bSelectBase = true;
                    g_BSelecting = g_BCancel;
                }
                if (g_BSubmit.gameObject.activeSelf && g_BSubmit.GetIsCursorOn(v2MouseCursor))
                {
                    g_bSelectBase = true;
                    g_BSelecting = g_BSubmit;
                }
                // The submit key acts on whichever button reports GetIsConfirm, with Cancel
                // checked first. If neither reports it, the key press does nothing.
                if (GameInput.GetSubmitKeyDown())
                {
                    if (g_BCancel.GetIsConfirm())
                        ButtonCancel();
                    else if (g_BSubmit.GetIsConfirm())
                        ButtonConfirm();
                }
                // Cancel or the option key always runs the cancel action for the current type,
                // whatever button is selected.
                if (GameInput.GetCancelKeyDown() || GameInput.GetOptionKeyDown(false)) // 選項按鈕不靜止
                {
                    ButtonCancel();
                }
                // With nothing selected, Up picks Submit; otherwise it follows the Up link to the
                // other button. If the result is null or hidden, as Cancel is in the single-button
                // types, it falls back to Submit. Example with two buttons and nothing selected:
                // Up gives Submit, then Cancel, then Submit. Moving the system cursor onto the
                // button lets next frame's hover test turn it into the highlight.
                if (GameInput.GetOptionSelectUp(fTime))
                {
                    g_bPreCursorOn = false;
                    if (g_BSelecting == null)
                        g_BSelecting = g_BSubmit;
                    else
                        g_BSelecting = g_BSelecting.GetUpButton();
                    if (g_BSelecting == null || !g_BSelecting.gameObject.activeSelf)
                        g_BSelecting = g_BSubmit;
                    g_System.SetCursorPos(g_BSelecting.GetPos());
                }
                // Same as Up, except that from no selection Down prefers Cancel when it is
                // visible, and Submit otherwise.
                if (GameInput.GetOptionSelectDown(fTime))
                {
                    g_bPreCursorOn = false;
                    if (g_BSelecting == null)
                    {
                        if (g_BCancel.gameObject.activeSelf)
                            g_BSelecting = g_BCancel;
                        else
                            g_BSelecting = g_BSubmit;
                    }
                    else
                        g_BSelecting = g_BSelecting.GetDownButton();
                    if (g_BSelecting == null || !g_BSelecting.gameObject.activeSelf)
                        g_BSelecting = g_BSubmit;
                    g_System.SetCursorPos(g_BSelecting.GetPos());
                }
                // Left and Right never change an existing selection. They only pick Submit when
                // none is set, then put the cursor back on the selected button.
                if (GameInput.GetOptionSelectLeft(fTime))
                {
                    g_bPreCursorOn = false;
                    if (g_BSelecting == null)
                        g_BSelecting = g_BSubmit;
                    g_System.SetCursorPos(g_BSelecting.GetPos());
                }
                if (GameInput.GetOptionSelectRight(fTime))
                {
                    g_bPreCursorOn = false;
                    if (g_BSelecting == null)
                        g_BSelecting = g_BSubmit;
                    g_System.SetCursorPos(g_BSelecting.GetPos());
                }
                // 設定特效
                if (g_bSelectBase && g_BSelecting != null)
                    g_SelectRt.anchoredPosition = g_BSelecting.GetPos();
            }
        }
        else if (g_fAlpha > 0.001f)
        {
            // The window is closed but still visible, so the window and highlight fade toward 0.
            // Once alpha is 0.001 or below, the object is deactivated, which stops Update.
            g_fAlpha = Mathf.Lerp(g_fAlpha, 0.0f, fTime * g_fShowSpeed);
            SetColor(new Color(1.0f, 1.0f, 1.0f, g_fAlpha * fSystemAlpha));

            if (g_fSelectAlpha > 0.001f)
                g_SelectR.color = g_SelectL.color = new Color(1.0f, 1.0f, 1.0f, (g_fSelectAlpha = Mathf.Lerp(g_fSelectAlpha, 0.0f, fTime * g_fShowSpeed)) * g_fAlpha * fSystemAlpha);
        }
        else
            g_Rt.gameObject.SetActive(false);

        // 決定音效
        if (!g_bPreCursorOn && g_bSelectBase)
            g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.CURSORON);
        // The cursor-on sound plays only on the frame the highlight turns on, not on every frame
        // it stays on.
        g_bPreCursorOn = g_bSelectBase;
    }

    /// <summary>
    /// Runs the confirm action for g_Type and then always closes the window, which also resets
    /// g_Type to Submit through the default argument.
    /// </summary>
    private void ButtonConfirm()
    {
        switch (g_Type)
        {
            // Plays the apply sound and turns off the background, the option-open flag and the
            // cursor.
            case ConfirmWindowTyep.Submit:
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.APPLY);
                g_System.SetBackgroundEnable(false);
                g_System.SetOpenOptionIng(false);
                g_System.SetCursorEnable(false);
                break;

            // Does the same shutdown as Submit and then calls Application.Quit, which Unity
            // ignores when running in the Editor.
            case ConfirmWindowTyep.QuitGame:
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.APPLY);
                g_System.SetBackgroundEnable(false);
                g_System.SetOpenOptionIng(false);
                g_System.SetCursorEnable(false);
                Application.Quit();
                    break;

            // Makes the same SetSwitchScene call as DeadReturnMenu, without clearing the
            // background or cursor first.
            case ConfirmWindowTyep.ReturnMenu:
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.APPLY);
                g_System.SetSwitchScene(0, SaveData.iFileNumber, 0.0f);
                    break;

            // This is a single-button notice. The cursor position is reset only when the
            // controller reports the cursor as hidden.
            case ConfirmWindowTyep.UnavailableKeyID:
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
                if (g_System.GetIsHideCursor())
                    g_System.GetOptionMenu().RessetCursorPos();
                break;

            case ConfirmWindowTyep.UnableCreateNewSaveFile:
            case ConfirmWindowTyep.UnableLoadSaveFile:
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
                if (g_System.GetIsHideCursor())
                    g_System.GetSavePage().RessetCursorPos();
                break;

            // The save file is deleted before the save page cursor is reset.
            case ConfirmWindowTyep.DeleteSaveFile:
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.APPLY);
                g_System.GetSavePage().DeleteSaveFile();
                if (g_System.GetIsHideCursor())
                    g_System.GetSavePage().RessetCursorPos();
                break;

            // Stops the title music only if an object tagged TitleManager exists, then has the
            // save page load the selected file.
            case ConfirmWindowTyep.LoadSaveFile:
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.ENTERGAME);
                GameObject gTitelMana = GameObject.FindGameObjectWithTag("TitleManager");
                if (gTitelMana != null)
                    gTitelMana.GetComponent<TitleManager>().StopTitleBGM();
                g_System.GetSavePage().LoadSaveFile();
                break;

            case ConfirmWindowTyep.DeadQuitGame:
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.APPLY);
                Application.Quit();
                break;

            case ConfirmWindowTyep.DeadReturnMenu:
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.APPLY);
                g_System.SetSwitchScene(0, SaveData.iFileNumber, 0.0f);
                break;

            // If no SceneManager-tagged object is found, an error is logged, but the cursor,
            // option flag and background are still turned off.
            case ConfirmWindowTyep.SkipScript:
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.APPLY);
                GameObject gSceneManager = GameObject.FindGameObjectWithTag("SceneManager");
                if (gSceneManager != null)
                    gSceneManager.GetComponent<SceneManager>().SkipScript();
                else
                    Debug.LogError("找不到SceneManager物件");
                g_System.SetCursorEnable(false);
                g_System.SetOpenOptionIng(false);
                g_System.SetBackgroundEnable(false);
                break;

            // Delegates to the option menu and plays the window back sound instead of a button
            // sound.
            case ConfirmWindowTyep.ExitConfig:
                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                g_System.GetOptionMenu().ConfirmWindowExitConfig();
                    break;

            // Saves through the tagged SceneManager component and then switches scene with
            // SaveData.fGameTime. The cancel path makes the same switch but skips the save.
            case ConfirmWindowTyep.DemoCompletedSave:
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.APPLY);
                GameObject gSceneManagerDemo = GameObject.FindGameObjectWithTag("SceneManager");
                if (gSceneManagerDemo != null)
                    gSceneManagerDemo.GetComponent<SceneManager>().DemoCompletedSave();
                else
                    Debug.LogError("找不到SceneManager");
                g_System.SetSwitchScene(0, SaveData.iFileNumber, SaveData.fGameTime);
                break;
        }
        // Closes after every type, including the types that switch scenes or quit.
        SetEnable(false);
    }

    /// <summary>
    /// Runs the cancel action for g_Type and then closes the window. It is reached from the submit
    /// key on a confirming Cancel button, and from the cancel or option keys.
    /// </summary>
    private void ButtonCancel()
    {
        switch (g_Type)
        {
            case ConfirmWindowTyep.Submit:
                g_System.SetBackgroundEnable(false);
                g_System.SetOpenOptionIng(false);
                g_System.SetCursorEnable(false);
                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                break;

            // 回主選單
            case ConfirmWindowTyep.QuitGame:
            // Cancelling QuitGame or ReturnMenu does the same as cancelling Submit: it clears the
            // background, option flag and cursor and plays the back sound.
            case ConfirmWindowTyep.ReturnMenu:
                g_System.SetBackgroundEnable(false);
                g_System.SetOpenOptionIng(false);
                g_System.SetCursorEnable(false);
                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                break;

            case ConfirmWindowTyep.UnavailableKeyID:
                g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.KEYDOWN);
                if (g_System.GetIsHideCursor())
                    g_System.GetOptionMenu().RessetCursorPos();
                break;

            // The four save page types share one cancel path, which resets the save page cursor
            // when it is hidden.
            case ConfirmWindowTyep.UnableCreateNewSaveFile:
            case ConfirmWindowTyep.DeleteSaveFile:
            case ConfirmWindowTyep.LoadSaveFile:
            case ConfirmWindowTyep.UnableLoadSaveFile:
                if (g_System.GetIsHideCursor())
                    g_System.GetSavePage().RessetCursorPos();
                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                break;

            // Unlike the other types, cancelling a death prompt turns the cursor and the death
            // menu back on instead of closing the menus.
            case ConfirmWindowTyep.DeadReturnMenu: // 遊戲死掉時的問答視窗
            case ConfirmWindowTyep.DeadQuitGame:
                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                g_System.SetCursorEnable(true);
                g_System.SetDeadMenuEnable(true);
                break;

            case ConfirmWindowTyep.SkipScript:
                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                g_System.SetBackgroundEnable(false);
                g_System.SetOpenOptionIng(false);
                g_System.SetCursorEnable(false);
                break;

            // Plays only the back sound, so the option menu stays as it was.
            case ConfirmWindowTyep.ExitConfig:
                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                break;

            // Still switches scene with the same arguments as confirming, but without calling
            // DemoCompletedSave.
            case ConfirmWindowTyep.DemoCompletedSave:
                g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
                g_System.SetSwitchScene(0, SaveData.iFileNumber, SaveData.fGameTime);
                break;
        }
        SetEnable(false);
    }

    /// <summary>
    /// Returns early only when both the open state and the type are unchanged. Calling it while
    /// open with a new type runs the open path again, so the window restarts at alpha 0 and scale
    /// 0.5. Example: SetEnable(true, DeleteSaveFile) while closed resets the timer, stores the
    /// type, activates the object, lays out both buttons, enables the cursor and, if the cursor is
    /// hidden, places it on Cancel.
    /// </summary>
    public void SetEnable(bool bEnable, ConfirmWindowTyep Type = ConfirmWindowTyep.Submit)
    {
        if (g_bEnable == bEnable && g_Type == Type)
            return;
        // The 0.2 s input delay restarts on both open and close.
        g_fControllVal = 0.0f;
        g_Type = Type;

        // Stores the new state and branches on it in one step. Closing only clears g_bEnable and
        // leaves the fade-out to Update.
        if (g_bEnable = bEnable)
        {
            g_Rt.gameObject.SetActive(true);
            g_Rt.localScale = new Vector3(g_fScale = 0.5f, g_fScale, g_fScale);
            SetColor(new Color(1.0f, 1.0f, 1.0f, g_fAlpha = 0.0f));

            SetButton();
            g_BSelecting = null;
            g_System.SetCursorEnable(true);
            if (g_System.GetIsHideCursor())
            {
                // With a hidden cursor, ReturnMenu, DeleteSaveFile and SkipScript start on Cancel,
                // and every other type starts on Submit.
                switch (Type)
                {
                    case ConfirmWindowTyep.ReturnMenu:
                    case ConfirmWindowTyep.DeleteSaveFile:
                    case ConfirmWindowTyep.SkipScript:
                        g_System.SetCursorPos(g_BCancel.GetPos());
                        break;
                    default:
                        g_System.SetCursorPos(g_BSubmit.GetPos());
                        break;
                }
            }
        }
        // Both buttons get their scale reset on open and on close.
        g_BSubmit.ResetScale();
        g_BCancel.ResetScale();
        // Set true only on open: with g_BSelecting null it shows no highlight, because both
        // highlight checks in Update also require a selected button. Closing clears it, so the
        // hover sound check does not play the cursor-on sound for a close.
        g_bSelectBase = g_bEnable;
        g_BSelecting = null;
    }

    /// <summary>
    /// Reports the logical state, so it returns false during the fade-out even though the window is
    /// still active and visible.
    /// </summary>
    public bool GetEnable() { return g_bEnable; }

    /// <summary>
    /// Labels the buttons from the language object, then sets up one of two layouts for g_Type.
    /// Notice types show only Submit in the middle and clear all left/right links. Question types
    /// show Submit and Cancel with left/right cross-linked. Submit, the two quit types and
    /// ExitConfig use message literals written in this method; the other types take their message
    /// from the language object.
    /// </summary>
    private void SetButton()
    {
        g_BSubmit.SetText(g_System.GetSystemUILanguage().GetConfirm());
        g_BCancel.SetText(g_System.GetSystemUILanguage().GetCancel());
        switch (g_Type)
        {
            case ConfirmWindowTyep.Submit:
                g_TText.text = "確定!!";
                g_BSubmit.gameObject.SetActive(true);
                g_BSubmit.SetPos(g_v2MiddlePos);
                g_BCancel.gameObject.SetActive(false);
                // 連線
                g_BSubmit.SetLeftButton(null);
                g_BSubmit.SetRightButton(null);
                g_BCancel.SetLeftButton(null);
                g_BCancel.SetRightButton(null);
                break;

            case ConfirmWindowTyep.QuitGame:
            case ConfirmWindowTyep.DeadQuitGame:
                g_TText.text = "確定要離開遊戲嗎?";
                g_BSubmit.gameObject.SetActive(true);
                g_BSubmit.SetPos(g_v2LeftPos);
                g_BCancel.gameObject.SetActive(true);
                g_BCancel.SetPos(g_v2RightPos);
                // 連線
                g_BSubmit.SetLeftButton(g_BCancel);
                g_BSubmit.SetRightButton(g_BCancel);
                g_BCancel.SetLeftButton(g_BSubmit);
                g_BCancel.SetRightButton(g_BSubmit);
                break;

            case ConfirmWindowTyep.UnavailableKeyID:
                g_TText.text = g_System.GetSystemUILanguage().GetWindowUnSetButton();
                g_BSubmit.gameObject.SetActive(true);
                g_BSubmit.SetPos(g_v2MiddlePos);
                g_BCancel.gameObject.SetActive(false);
                // 連線
                g_BSubmit.SetLeftButton(null);
                g_BSubmit.SetRightButton(null);
                g_BCancel.SetLeftButton(null);
                g_BCancel.SetRightButton(null);
                break;

            case ConfirmWindowTyep.ReturnMenu:
            case ConfirmWindowTyep.DeadReturnMenu:
                g_TText.text = g_System.GetSystemUILanguage().GetWindowReturnMenu();
                g_BSubmit.gameObject.SetActive(true);
                g_BSubmit.SetPos(g_v2LeftPos);
                g_BCancel.gameObject.SetActive(true);
                g_BCancel.SetPos(g_v2RightPos);
                // 連線
                g_BSubmit.SetLeftButton(g_BCancel);
                g_BSubmit.SetRightButton(g_BCancel);
                g_BCancel.SetLeftButton(g_BSubmit);
                g_BCancel.SetRightButton(g_BSubmit);
                break;

            case ConfirmWindowTyep.UnableCreateNewSaveFile:
                g_TText.text = g_System.GetSystemUILanguage().GetWindowUnCreateSave();
                g_BSubmit.gameObject.SetActive(true);
                g_BSubmit.SetPos(g_v2MiddlePos);
                g_BCancel.gameObject.SetActive(false);
                // 連線
                g_BSubmit.SetLeftButton(null);
                g_BSubmit.SetRightButton(null);
                g_BCancel.SetLeftButton(null);
                g_BCancel.SetRightButton(null);
                break;

            case ConfirmWindowTyep.DeleteSaveFile:
                g_TText.text = g_System.GetSystemUILanguage().GetWindowDeleteSave();
                g_BSubmit.gameObject.SetActive(true);
                g_BSubmit.SetPos(g_v2LeftPos);
                g_BCancel.gameObject.SetActive(true);
                g_BCancel.SetPos(g_v2RightPos);
                // 連線
                g_BSubmit.SetLeftButton(g_BCancel);
                g_BSubmit.SetRightButton(g_BCancel);
                g_BCancel.SetLeftButton(g_BSubmit);
                g_BCancel.SetRightButton(g_BSubmit);
                break;

            case ConfirmWindowTyep.LoadSaveFile:
                g_TText.text = g_System.GetSystemUILanguage().GetWindowLoadSave();
                g_BSubmit.gameObject.SetActive(true);
                g_BSubmit.SetPos(g_v2LeftPos);
                g_BCancel.gameObject.SetActive(true);
                g_BCancel.SetPos(g_v2RightPos);
                // 連線
                g_BSubmit.SetLeftButton(g_BCancel);
                g_BSubmit.SetRightButton(g_BCancel);
                g_BCancel.SetLeftButton(g_BSubmit);
                g_BCancel.SetRightButton(g_BSubmit);
                break;

            case ConfirmWindowTyep.UnableLoadSaveFile:
                g_TText.text = g_System.GetSystemUILanguage().GetWindowUnLoadSave();
                g_BSubmit.gameObject.SetActive(true);
                g_BSubmit.SetPos(g_v2MiddlePos);
                g_BCancel.gameObject.SetActive(false);
                // 連線
                g_BSubmit.SetLeftButton(null);
                g_BSubmit.SetRightButton(null);
                g_BCancel.SetLeftButton(null);
                g_BCancel.SetRightButton(null);
                break;

            case ConfirmWindowTyep.SkipScript:
                g_TText.text = g_System.GetSystemUILanguage().GetWindowSkipScript();
                g_BSubmit.gameObject.SetActive(true);
                g_BSubmit.SetPos(g_v2LeftPos);
                g_BCancel.gameObject.SetActive(true);
                g_BCancel.SetPos(g_v2RightPos);
                // 連線
                g_BSubmit.SetLeftButton(g_BCancel);
                g_BSubmit.SetRightButton(g_BCancel);
                g_BCancel.SetLeftButton(g_BSubmit);
                g_BCancel.SetRightButton(g_BSubmit);
                break;

            case ConfirmWindowTyep.ExitConfig:
                g_TText.text = "設定已更變，確定要不儲存離開嗎?";
                g_BSubmit.gameObject.SetActive(true);
                g_BSubmit.SetPos(g_v2LeftPos);
                g_BCancel.gameObject.SetActive(true);
                g_BCancel.SetPos(g_v2RightPos);
                // 連線
                g_BSubmit.SetLeftButton(g_BCancel);
                g_BSubmit.SetRightButton(g_BCancel);
                g_BCancel.SetLeftButton(g_BSubmit);
                g_BCancel.SetRightButton(g_BSubmit);
                break;

            case ConfirmWindowTyep.DemoCompletedSave:
                g_TText.text = g_System.GetSystemUILanguage().GetWindowDemoClearSave();
                g_BSubmit.gameObject.SetActive(true);
                g_BSubmit.SetPos(g_v2LeftPos);
                g_BCancel.gameObject.SetActive(true);
                g_BCancel.SetPos(g_v2RightPos);
                // 連線
                g_BSubmit.SetLeftButton(g_BCancel);
                g_BSubmit.SetRightButton(g_BCancel);
                g_BCancel.SetLeftButton(g_BSubmit);
                g_BCancel.SetRightButton(g_BSubmit);
                break;
        }
    }

#region 視窗用的函式
    // 設定透明度
    private void SetColor(Color Col)
    {
        // Applies one colour to both frame images, the message and both buttons, including a
        // hidden Cancel. The highlight images are not included here, because Update colours them
        // with their own fade.
        g_IFrameUp.color = g_IFrameDown.color = Col;
        g_TText.color = Col;
        g_BSubmit.SetColor(Col);
        g_BCancel.SetColor(Col);
    }
#endregion
}
