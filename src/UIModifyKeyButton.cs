/*
 * Shows one rebindable input binding as an on-screen button with either a controller sprite or a
 * text label. InitData finds the child "Button", "Text" and optional "SelectFrame" objects, then
 * SetDefault turns the chosen XBKey, KMKey or PS4Key into an integer code through ControllerImage
 * and displays it. That code is kept in g_iValue: GetValue reads it, and SetValue replaces it and
 * redraws. Hover and frame fading rely on the caller invoking GetIsCursorOn and then SetColor each
 * frame. InitData must run before Update or any other method, because they use its fields without
 * null checks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIModifyKeyButton : MonoBehaviour
{
    /// <summary> 使用鍵盤還是XBOx </summary>
    public enum InputType
    {
        XBOne,
        Keyboard,
        PS4,
    }
    /// <summary> 系統控制器 </summary>
    SystemUIController g_System = null;
    /// <summary> 按鈕資料 </summary>
    ControllerImage g_ControllImage = null;
    /// <summary> 輸入的類別 </summary>
    public InputType InputMode = InputType.XBOne;
    /// <summary> ID對應的值 </summary>
    int g_iValue = 0;
    /// <summary> 本身元件 </summary>
    UIButton g_Button = null;
    /// <summary> 文字Rt </summary>
    RectTransform g_TextRt = null;
    /// <summary> 文字物件 </summary>
    Text g_Text = null;
    /// <summary> 選取框 </summary>
    Transform g_SelectFrame = null;
    /// <summary> 左選取框 </summary>
    Image g_ISelectL = null;
    /// <summary> 右選取框 </summary>
    Image g_ISelectR = null;
    /// <summary> 選取框透明度 </summary>
    float g_fSelectAlpha = 0;
    /// <summary> 滑鼠是否在按鈕上 </summary>
    bool g_bCursorOn = false;
    /// <summary> 文字色 </summary>
    Color g_TextColor = new Color();

    /// <summary> XBoxOne按鈕ID </summary>
    public ControllerImage.XBKeyID XBKey = ControllerImage.XBKeyID.XB_Unknow;

    /// <summary> KeyboardMouse按鈕ID </summary>
    public ControllerImage.KMDefaultID KMKey = ControllerImage.KMDefaultID.Null;
    
    /// <summary> PS4按鈕ID </summary>
    public ControllerImage.PS4KeyID PS4Key = ControllerImage.PS4KeyID.PS4_Unknow;

    /// <summary>
    /// Read by InitData to enable or disable the inner button, and by SetColor to halve the text
    /// tint when false.
    /// </summary>
    public bool Active = true;

    // Function -----------------------------------------------

    void Start()
    {
    }

    /// <summary>
    /// 初始化資料
    /// </summary>
    public void InitData(SystemUIController System)
    {
        g_System = System;
        g_ControllImage = g_System.GetControllerImage();
        // Each early return below leaves the later fields unset and skips SetDefault, so the
        // button shows nothing.
        Transform tf = transform.FindChild("Button");
        if (tf == null)
        {
            Debug.LogError("找不到子按鈕 : " + this.name);
            return;
        }
        g_Button = tf.GetComponent<UIButton>();
        if (g_Button == null)
        {
            Debug.LogError("找不到按鈕元件 : " + this.name);
            return;
        }
        // 設定按鈕
        g_Button.InitData(g_System);
        g_Button.SetActive(Active);
        // 設置文字
        g_TextRt = transform.FindChild("Text").GetComponent<RectTransform>();
        if (g_TextRt == null)
        {
            Debug.LogError("找不到文字元件 : " + this.name);
            return;
        }
        g_Text = g_TextRt.GetComponent<Text>();
        g_Text.text = string.Empty;
        // Base label tint with alpha 1; SetColor multiplies it by the colour it is given.
        g_TextColor = new Color(0.129f, 0.953f, 0.797f);
        // 設置選取框
        g_SelectFrame = transform.FindChild("SelectFrame");
        // The selection frame is optional; without it SetColor skips all frame fading.
        if (g_SelectFrame != null)
        {
            g_ISelectL = g_SelectFrame.FindChild("L").GetComponent<Image>();
            g_ISelectR = g_SelectFrame.FindChild("R").GetComponent<Image>();
            g_fSelectAlpha = 0;
            // Both frame halves start fully transparent, so the frame stays hidden until the
            // cursor hovers.
            g_ISelectR.color = g_ISelectL.color = new Color(1, 1, 1, 0);
        }

        // 設定預設圖片
        SetDefault();
    }
    
    void Update()
    {
        // Copies the inner button's scale to the label every frame so the text grows and shrinks
        // with it.
        g_TextRt.localScale = g_Button.GetScale(); // 跟著縮放
    }

    /// <summary>
    /// 設置放大色調
    /// </summary>
    public void SetColor(Color Col)
    {
        g_Button.SetColor(Col);
        if (Active == true)
        {
            // Component-wise product: a white Col gives exactly (0.129, 0.953, 0.797, 1).
            g_Text.color = Col * g_TextColor;
        }
        else
        {
            // Scaling by 0.5 also halves alpha, so an inactive label is half transparent as well
            // as darker.
            g_Text.color = Col * g_TextColor * 0.5f;
        }
        // 設置選取框
        if (g_SelectFrame != null)
        {
            // Hover snaps the frame to full alpha at once; only leaving it fades, and the fade
            // advances only on frames that call SetColor.
            if (g_bCursorOn == true)
            {
                g_fSelectAlpha = 1;
            }
            else
            {
                if (g_fSelectAlpha > 0)
                {
                    // Lerping toward slightly below zero makes the value actually cross zero
                    // instead of only approaching it. At 60 fps t is about 0.33, so alpha goes
                    // roughly 1, 0.67, 0.44 and so on until the clamp below sets it to 0.
                    g_fSelectAlpha = Mathf.Lerp(g_fSelectAlpha, -0.001f, Time.deltaTime * 20);
                    if (g_fSelectAlpha < 0)
                    {
                        g_fSelectAlpha = 0;
                    }
                }
            }
            // Alpha scales every channel of Col: with white and alpha 0.5 the frame becomes (0.5,
            // 0.5, 0.5, 0.5).
            g_ISelectR.color = g_ISelectL.color = Col * g_fSelectAlpha;
        }
    }

    /// <summary> 滑鼠是否在按鈕上 </summary>
    public UIButton GetIsCursorOn(Vector2 MousePos)
    {
        // Stores the hover result for SetColor and returns the inner button so the caller knows
        // which button is under the cursor.
        if (g_Button.GetIsCursorOn(MousePos) == true)
        {
            g_bCursorOn = true;
            return g_Button;
        }
        g_bCursorOn = false;
        return null;
    }

    /// <summary> 按鈕是否點下 </summary>
    public bool GetIsSubmit()
    {
        if (g_Button.GetIsConfirm() == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 設定按鈕方向
    /// </summary>
    public void SetButtonDirection(UIButton Up, UIButton Down, UIButton Left, UIButton Right)
    {
        g_Button.SetUpButton(Up);
        g_Button.SetDownButton(Down);
        g_Button.SetLeftButton(Left);
        g_Button.SetRightButton(Right);
    }
    /// <summary>
    /// 取得按鈕
    /// </summary>
    public UIButton GetButton()
    {
        return g_Button;
    }

    /// <summary>
    /// 設定預設值
    /// </summary>
    public void SetDefault()
    {
        // Stores the converted default code in g_iValue, so GetValue reports the default binding
        // after this runs.
        switch (InputMode)
        {
            case InputType.XBOne:
                g_iValue = g_ControllImage.GetXBKeyIDIDToCodeKey(XBKey);
                Sprite tempS1 = g_ControllImage.GetXBoxOneSprite(g_iValue);
                if (tempS1 == null)
                {
                    // Gamepad modes have no text fallback here: without a sprite they show the
                    // XB_Null image with an empty label.
                    g_Button.SetSprite(g_ControllImage.XB_Null);
                    g_Text.text = string.Empty;
                    return;
                }
                g_Button.SetSprite(tempS1);
                g_Text.text = string.Empty;
                break;
            case InputType.Keyboard:
                g_iValue = g_ControllImage.GetKMDefaultIDToCodeKey(KMKey);
                Sprite tempS2 = g_ControllImage.GetKeyboardMouseSprite(g_iValue);
                if (tempS2 != null)
                {
                    g_Button.SetSprite(tempS2);
                    g_Text.text = string.Empty;
                    return;
                }
                g_Text.text = ((KeyCode)g_iValue).ToString();
                // Unlike SetValue, this path always reads the value as a KeyCode, never as an axis
                // name; the keycap and font size follow the label length as in SetValue.
                if (g_Text.text.Length >= 4)
                {
                    g_Text.fontSize = 16;
                    g_Button.SetSprite(g_ControllImage.Keyboard_Base);
                    return;
                }
                g_Text.fontSize = 20;
                g_Button.SetSprite(g_ControllImage.Keyboard_BaseSmall);
                break;
            case InputType.PS4:
                g_iValue = g_ControllImage.GetPS4KeyIDIDToCodeKey(PS4Key);
                Sprite tempS3 = g_ControllImage.GetPS4Sprite(g_iValue);
                if (tempS3 == null)
                {
                    // PS4 mode also falls back to the XB_Null image.
                    g_Button.SetSprite(g_ControllImage.XB_Null);
                    g_Text.text = string.Empty;
                    return;
                }
                g_Button.SetSprite(tempS3);
                g_Text.text = string.Empty;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 取得值
    /// </summary>
    public int GetValue()
    {
        return g_iValue;
    }

    /// <summary>
    /// 設定值
    /// </summary>
    public void SetValue(int iValue)
    {
        // The code is stored before any lookup, so GetValue returns it even when no sprite or name
        // matches.
        g_iValue = iValue;
        switch (InputMode)
        {
            case InputType.XBOne:
                Sprite tempS1 = g_ControllImage.GetXBoxOneSprite(g_iValue);

                if (tempS1 != null)
                {
                    g_Text.text = string.Empty;
                    g_Button.SetSprite(tempS1);
                    return;
                }

                // Codes below 1000 are read as Unity KeyCode values and named by the enum
                // (KeyCode.Space, 32, gives "Space"). Codes of 1000 and above are treated as axis
                // IDs named by GameInput.GetAxisIDName.
                if (g_iValue < 1000)
                {
                    g_Text.text = ((KeyCode)g_iValue).ToString();
                }
                else
                {
                    g_Text.text = GameInput.GetAxisIDName(g_iValue);
                }
                g_Button.SetSprite(g_ControllImage.XB_Null);
                break;
            case InputType.Keyboard:
                Sprite tempS2 = g_ControllImage.GetKeyboardMouseSprite(g_iValue);
                if (tempS2 != null)
                {
                    g_Button.SetSprite(tempS2);
                    g_Text.text = string.Empty;
                    return;
                }

                if (g_iValue < 1000)
                {
                    g_Text.text = ((KeyCode)g_iValue).ToString();
                }
                else
                {
                    g_Text.text = GameInput.GetAxisIDName(g_iValue);
                }
                // Label length picks the keycap: "Space" (5 characters) gets font size 16 on
                // Keyboard_Base, while "Tab" (3) gets font size 20 on Keyboard_BaseSmall.
                if (g_Text.text.Length >= 4)
                {
                    g_Text.fontSize = 16;
                    g_Button.SetSprite(g_ControllImage.Keyboard_Base);
                    return;
                }
                g_Text.fontSize = 20;
                g_Button.SetSprite(g_ControllImage.Keyboard_BaseSmall);

                break;
            case InputType.PS4:
                Sprite tempS3 = g_ControllImage.GetPS4Sprite(g_iValue);
                if (tempS3 != null)
                {
                    g_Button.SetSprite(tempS3);
                    g_Text.text = string.Empty;
                    return;
                }
                if (g_iValue < 1000)
                {
                    g_Text.text = ((KeyCode)g_iValue).ToString();
                }
                else
                {
                    g_Text.text = GameInput.GetAxisIDName(g_iValue);
                }
                // Gamepad labels are drawn over the XB_Null image and leave fontSize as it was
                // last set.
                g_Button.SetSprite(g_ControllImage.XB_Null);
                break;
            default:
                break;
        }
    }
}
