/*
 * Holds the art and lookup tables for a controller button prompt, and fades the prompt's
 * background, two frames and text in and out. The Get...ToCodeKey methods turn keyboard/mouse,
 * Xbox and PS4 enum IDs into integer codes, and the per-device Get...Sprite methods turn those
 * codes back into sprites, so both sets of switch tables must agree on each number. InitData must
 * run first: it caches the child Image and Text components and the SystemUIController, makes
 * everything transparent and deactivates the object. SetEnable sets the target state. Update eases
 * the shared alpha toward that target, scales it by the system alpha, and deactivates the object
 * once it has fully faded out.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerImage : MonoBehaviour
{
    /// <summary>
    /// Keyboard and mouse defaults; GetKMDefaultIDToCodeKey gives every entry here, including Null,
    /// its own code.
    /// </summary>
    public enum KMDefaultID
    {
        W,
        S,
        A,
        D,

        MouseLeft,
        MouseRight,
        MouseMiddle,

        Tab,
        Ctrl,
        C,
        Space,
        Shift,
        R,
        Q,
        E,
        Z,
        Alt,

        MouseWheelUp,
        MouseWheelDown,

        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        Alpha7,
        Alpha8,

        F1,
        F2,
        F3,
        F4,
        F5,
        F6,
        F7,
        F8,

        Null
    }

    /// <summary>
    /// Implicit values are positional: XB_A is 0, XB_Unknow 16, Null 17 and XB_MoveFront 18, so
    /// inserting or reordering an entry changes the integer of every later one. XB_Unknow and Null
    /// have no case in GetXBKeyIDIDToCodeKey and map to -1.
    /// </summary>
    public enum XBKeyID
    {
        XB_A,
        XB_B,
        XB_X,
        XB_Y,
        XB_LB,
        XB_RB,
        XB_Share,
        XB_Option,
        XB_L3,
        XB_R3,
        XB_CrossUp,
        XB_CrossDown,
        XB_CrossLeft,
        XB_CrossRight,
        XB_LT,
        XB_RT,
        XB_Unknow,
        Null,
        XB_MoveFront,
        XB_MoveBack,
        XB_MoveLeft,
        XB_MoveRight,
        XB_CameraUp,
        XB_CameraDown,
        XB_CameraLeft,
        XB_CameraRight,
        XB_OptionUp,
        XB_OptionDown,
        XB_OptionLeft,
        XB_OptionRight,
        XB_CursorUp,
        XB_CursorDown,
        XB_CursorLeft,
        XB_CursorRight,
    }

    /// <summary>
    /// Same positional layout as XBKeyID, with PS4_Unknow and Null mapping to -1 in
    /// GetPS4KeyIDIDToCodeKey; the matching sprite fields use a P4_ prefix instead of PS4_.
    /// </summary>
    public enum PS4KeyID
    {
        PS4_Fork,
        PS4_Round,
        PS4_Square,
        PS4_Triangle,
        PS4_L1,
        PS4_R1,
        PS4_Share,
        PS4_Option,
        PS4_L3,
        PS4_R3,
        PS4_CrossUp,
        PS4_CrossDown,
        PS4_CrossLeft,
        PS4_CrossRight,
        PS4_L2,
        PS4_R2,
        PS4_Unknow,
        Null,
        PS4_MoveFront,
        PS4_MoveBack,
        PS4_MoveLeft,
        PS4_MoveRight,
        PS4_CameraUp,
        PS4_CameraDown,
        PS4_CameraLeft,
        PS4_CameraRight,
        PS4_OptionUp,
        PS4_OptionDown,
        PS4_OptionLeft,
        PS4_OptionRight,
        PS4_CursorUp,
        PS4_CursorDown,
        PS4_CursorLeft,
        PS4_CursorRight,
    }

    /// <summary>
    /// Sprites assigned in the Inspector and handed out by the Get...Sprite lookups; any field left
    /// unassigned comes back as null, the same result as an unknown code.
    /// </summary>
    public Sprite XB_A;
    public Sprite XB_B;
    public Sprite XB_X;
    public Sprite XB_Y;
    public Sprite XB_LB;
    public Sprite XB_LT;
    public Sprite XB_RB;
    public Sprite XB_RT;
    public Sprite XB_L3;
    public Sprite XB_R3;
    public Sprite XB_CrossUp;
    public Sprite XB_CrossDown;
    public Sprite XB_CrossLeft;
    public Sprite XB_CrossRight;
    public Sprite XB_Option;
    public Sprite XB_Share;
    public Sprite XB_Unknow;
    /// <summary>
    /// Returned by GetKeyboardMouseSprite for code 1018, which is the code KMDefaultID.Null maps
    /// to.
    /// </summary>
    public Sprite XB_Null;

    public Sprite Keyboard_Base;
    public Sprite Mouse_Left;
    public Sprite Mouse_Right;
    public Sprite Mouse_Middle;
    public Sprite Mouse_WheelUp;
    public Sprite Mouse_WheelDown;

    /// <summary>
    /// Stick direction sprites shared by GetXBoxOneSprite and GetPS4Sprite; the PS4 lookup also
    /// returns XB_L3 and XB_R3 for its stick-press codes 340 and 341.
    /// </summary>
    public Sprite XB_LUp;
    public Sprite XB_LDown;
    public Sprite XB_LLeft;
    public Sprite XB_LRight;
    public Sprite XB_RUp;
    public Sprite XB_RDown;
    public Sprite XB_RLeft;
    public Sprite XB_RRight;

    /// <summary>
    /// PS4 face, shoulder, trigger, menu and d-pad sprites, read only by GetPS4Sprite.
    /// </summary>
    public Sprite P4_Up;
    public Sprite P4_Down;
    public Sprite P4_Left;
    public Sprite P4_Right;
    public Sprite P4_L1;
    public Sprite P4_L2;
    public Sprite P4_R1;
    public Sprite P4_R2;
    public Sprite P4_Option;
    public Sprite P4_Share;
    public Sprite P4_Round;
    public Sprite P4_Fork;
    public Sprite P4_Square;
    public Sprite P4_Triangle;

    public Sprite Keyboard_BaseSmall;

    /// <summary>
    /// Source of the system-wide alpha that multiplies this prompt's own fade; it is set in
    /// InitData and read every Update, so Update must not run before InitData.
    /// </summary>
    private SystemUIController g_System;

    private Image g_BG;
    private Image g_FrameUp;
    private Image g_FrameDown;
    private Text g_Text;

    /// <summary>
    /// The prompt's own fade level, 0 when hidden and approaching 1 when shown, before it is
    /// multiplied by the system alpha.
    /// </summary>
    private float g_fAlpha;
    /// <summary>
    /// Lerp rate per second: each frame closes deltaTime * 10 of the remaining gap, so at 60 fps
    /// about 16% of the gap closes per frame.
    /// </summary>
    private const float g_fAlphaSpeed = 10f;

    /// <summary>
    /// Target of the fade: true fades in, false fades out and then deactivates the object.
    /// </summary>
    private bool g_bEnable;

    // Use this for initialization
    void Start()
    {

    }

    //初始化資訊
    public void InitData(SystemUIController System)
    {
        g_System = System;

        // The prefab needs direct children named BG, FrameUp, FrameDown and Text; if one is
        // missing, FindChild gives a null Transform and the GetComponent call throws.
        g_BG = transform.FindChild("BG").GetComponent<Image>();
        g_FrameUp = transform.FindChild("FrameUp").GetComponent<Image>();
        g_FrameDown = transform.FindChild("FrameDown").GetComponent<Image>();
        g_Text = transform.FindChild("Text").GetComponent<Text>();

        //取得顏色
        Color DefaultColor = new Color(1f, 1f, 1f, g_fAlpha = 0f);

        //文字顏色
        g_BG.color = g_FrameUp.color = g_FrameDown.color = DefaultColor;
        // With the line above, every graphic now matches the reset g_fAlpha of 0, so a later
        // SetEnable(true) fades in from fully transparent instead of popping in.
        g_Text.color = DefaultColor;

        //關掉
        gameObject.SetActive(false);
    }

    private float g_fDeltaTime;

    // Update is called once per frame
    void Update()
    {
        // Update only runs while the GameObject is active, so after InitData deactivates it
        // nothing here happens until SetEnable(true) reactivates it.
        g_fDeltaTime = Time.deltaTime;

        // Read every frame but applied only while fading; once the fade reaches its threshold the
        // colors stop being rewritten, so later system-alpha changes reach this prompt only during
        // the next fade.
        var SystemAlpha = g_System.GetSystemAlpha();

        if (g_bEnable)
        {
            // The 0.999 cutoff ends the easing because Lerp toward 1 only approaches it; the last
            // color written keeps an alpha just under the system alpha.
            if (g_fAlpha < 0.999f)
            {
                // Mathf.Lerp clamps its factor at 1, so a frame of 0.1 s or longer jumps straight
                // to full. Example at 0.016 s: the factor is 0.16 and alpha goes 0 → 0.16 → 0.294
                // → 0.407.
                g_fAlpha = Mathf.Lerp(g_fAlpha, 1f, g_fDeltaTime * ControllerImage.g_fAlphaSpeed);

                // All four graphics share one white color whose alpha is the own fade times the
                // system alpha, e.g. 0.5 × 0.8 = 0.4.
                var DefaultColor = new Color(1f, 1f, 1f, g_fAlpha * SystemAlpha);

                //文字顏色
                g_BG.color = g_FrameUp.color = g_FrameDown.color = DefaultColor;
                g_Text.color = DefaultColor;
            }
        }
        else
        {
            // Below 0.001 the fade counts as finished and the else branch deactivates the object;
            // the graphics keep the nearly transparent color written by the last fading frame.
            if (g_fAlpha > 0.001f)
            {
                //取得Alpha
                g_fAlpha = Mathf.Lerp(g_fAlpha, 0f, g_fDeltaTime * ControllerImage.g_fAlphaSpeed);

                //取得顏色
                var DefaultColor = new Color(1f, 1f, 1f, g_fAlpha * SystemAlpha);

                //文字顏色
                g_BG.color = g_FrameUp.color = g_FrameDown.color = DefaultColor;
                g_Text.color = DefaultColor;
            }
            else
            {
                //關掉
                gameObject.SetActive(false);
            }
        }
    }

    //設定是否要開啟
    public void SetEnable(bool bEnable)
    {
        // The condition contains an assignment: the flag is stored first and then tested, so only
        // enabling has to activate the object here for Update to start running.
        if (g_bEnable = bEnable)
        {
            //開啟
            gameObject.SetActive(true);
        }
        // Disabling only clears the flag; Update fades the prompt out and then deactivates it.
    }

    //更新語系
    public void UpdateLanguage(SystemUILanguage Language)
    {
        //取得文字
        g_Text.text = Language.GetReplaceButton();
    }

    //將預設值KB對應到Code中的Key
    public int GetKMDefaultIDToCodeKey(KMDefaultID ID)
    {
        // Each key maps to a fixed code. The mouse codes 323–325, the wheel codes 1001 and 1002
        // and Null's 1018 are the ones GetKeyboardMouseSprite turns back into sprites; the letter,
        // digit, function and modifier codes have no case there and give null.
        switch (ID)
        {
            case KMDefaultID.W:
                return 119;
            case KMDefaultID.S:
                return 115;
            case KMDefaultID.A:
                return 97;
            case KMDefaultID.D:
                return 100;

            case KMDefaultID.MouseLeft:
                return 323;
            case KMDefaultID.MouseRight:
                return 324;
            case KMDefaultID.MouseMiddle:
                return 325;

            case KMDefaultID.Tab:
                return 9;
            case KMDefaultID.Ctrl:
                return 306;
            case KMDefaultID.C:
                return 99;
            case KMDefaultID.Space:
                return 32;
            case KMDefaultID.Shift:
                return 304;
            case KMDefaultID.R:
                return 114;
            case KMDefaultID.Q:
                return 113;
            case KMDefaultID.E:
                return 101;
            case KMDefaultID.Z:
                return 122;
            case KMDefaultID.Alt:
                return 308;

            case KMDefaultID.MouseWheelUp:
                return 1001;
            case KMDefaultID.MouseWheelDown:
                return 1002;

            case KMDefaultID.Alpha1:
                return 49;
            case KMDefaultID.Alpha2:
                return 50;
            case KMDefaultID.Alpha3:
                return 51;
            case KMDefaultID.Alpha4:
                return 52;
            case KMDefaultID.Alpha5:
                return 53;
            case KMDefaultID.Alpha6:
                return 54;
            case KMDefaultID.Alpha7:
                return 55;
            case KMDefaultID.Alpha8:
                return 56;

            case KMDefaultID.F1:
                return 282;
            case KMDefaultID.F2:
                return 283;
            case KMDefaultID.F3:
                return 284;
            case KMDefaultID.F4:
                return 285;
            case KMDefaultID.F5:
                return 286;
            case KMDefaultID.F6:
                return 287;
            case KMDefaultID.F7:
                return 288;
            case KMDefaultID.F8:
                return 289;

            case KMDefaultID.Null:
                return 1018;
        }

        // Reached only for a value outside the enum, since every named KMDefaultID has a case.
        return -1;
    }

    //將預設值XB對應到Code中的Key
    public int GetXBKeyIDIDToCodeKey(XBKeyID ID)
    {
        // These codes feed GetXBoxOneSprite. Some directions share codes: OptionUp/Down/Left/Right
        // reuse the d-pad codes 2072, 2071, 2061 and 2062, and CursorUp/Down/Left/Right reuse the
        // camera codes 2051, 2052, 2041 and 2042, so each such pair resolves to the same sprite.
        switch (ID)
        {
            case XBKeyID.XB_A:
                return 330;
            case XBKeyID.XB_B:
                return 331;
            case XBKeyID.XB_X:
                return 332;
            case XBKeyID.XB_Y:
                return 333;
            case XBKeyID.XB_LB:
                return 334;
            case XBKeyID.XB_RB:
                return 335;
            case XBKeyID.XB_Share:
                return 336;
            case XBKeyID.XB_Option:
                return 337;
            case XBKeyID.XB_L3:
                return 338;
            case XBKeyID.XB_R3:
                return 339;
            case XBKeyID.XB_CrossUp:
                return 2072;
            case XBKeyID.XB_CrossDown:
                return 2071;
            case XBKeyID.XB_CrossLeft:
                return 2061;
            case XBKeyID.XB_CrossRight:
                return 2062;
            case XBKeyID.XB_LT:
                return 2092;
            case XBKeyID.XB_RT:
                return 2102;


            case XBKeyID.XB_MoveFront:
                return 2021;
            case XBKeyID.XB_MoveBack:
                return 2022;
            case XBKeyID.XB_MoveLeft:
                return 2011;
            case XBKeyID.XB_MoveRight:
                return 2012;
            case XBKeyID.XB_CameraUp:
                return 2051;
            case XBKeyID.XB_CameraDown:
                return 2052;
            case XBKeyID.XB_CameraLeft:
                return 2041;
            case XBKeyID.XB_CameraRight:
                return 2042;

            //左搖桿
            case XBKeyID.XB_OptionUp:
                return 2072;
            case XBKeyID.XB_OptionDown:
                return 2071;
            case XBKeyID.XB_OptionLeft:
                return 2061;
            case XBKeyID.XB_OptionRight:
                return 2062;
            //右搖桿
            case XBKeyID.XB_CursorUp:
                return 2051;
            case XBKeyID.XB_CursorDown:
                return 2052;
            case XBKeyID.XB_CursorLeft:
                return 2041;
            case XBKeyID.XB_CursorRight:
                return 2042;
        }

        // Returned for XB_Unknow, Null and any out-of-range value.
        return -1;
    }

    //將預設值PS4對應到Code中的Key
    public int GetPS4KeyIDIDToCodeKey(PS4KeyID ID)
    {
        // These codes are for GetPS4Sprite, not GetXBoxOneSprite, and the same number can mean a
        // different input per pad: 2061 is camera-up here but d-pad left on Xbox, and 336/337 are
        // L2/R2 here but Share/Option on Xbox. As on Xbox, Option directions reuse the d-pad codes
        // and Cursor directions reuse the camera codes.
        switch (ID)
        {
            case PS4KeyID.PS4_Round:
                return 332;
            case PS4KeyID.PS4_Fork:
                return 331;
            case PS4KeyID.PS4_Square:
                return 330;
            case PS4KeyID.PS4_Triangle:
                return 333;
            case PS4KeyID.PS4_L1:
                return 334;
            case PS4KeyID.PS4_R1:
                return 335;
            case PS4KeyID.PS4_Share:
                return 338;
            case PS4KeyID.PS4_Option:
                return 339;
            case PS4KeyID.PS4_L3:
                return 340;
            case PS4KeyID.PS4_R3:
                return 341;

            case PS4KeyID.PS4_CrossUp:
                return 2082;
            case PS4KeyID.PS4_CrossDown:
                return 2081;
            case PS4KeyID.PS4_CrossLeft:
                return 2071;
            case PS4KeyID.PS4_CrossRight:
                return 2072;
            case PS4KeyID.PS4_L2:
                return 336;
            case PS4KeyID.PS4_R2:
                return 337;

            case PS4KeyID.PS4_MoveFront:
                return 2021;
            case PS4KeyID.PS4_MoveBack:
                return 2022;
            case PS4KeyID.PS4_MoveLeft:
                return 2011;
            case PS4KeyID.PS4_MoveRight:
                return 2012;
            case PS4KeyID.PS4_CameraUp:
                return 2061;
            case PS4KeyID.PS4_CameraDown:
                return 2062;
            case PS4KeyID.PS4_CameraLeft:
                return 2031;
            case PS4KeyID.PS4_CameraRight:
                return 2032;

            //左搖桿
            case PS4KeyID.PS4_OptionUp:
                return 2082;
            case PS4KeyID.PS4_OptionDown:
                return 2081;
            case PS4KeyID.PS4_OptionLeft:
                return 2071;
            case PS4KeyID.PS4_OptionRight:
                return 2072;
            //右搖桿
            case PS4KeyID.PS4_CursorUp:
                return 2061;
            case PS4KeyID.PS4_CursorDown:
                return 2062;
            case PS4KeyID.PS4_CursorLeft:
                return 2031;
            case PS4KeyID.PS4_CursorRight:
                return 2032;
        }

        // Returned for PS4_Unknow, Null and any out-of-range value.
        return -1;
    }

    //PS4的Sprite
    public Sprite GetPS4Sprite(int ID)
    {
        // Covers every code GetPS4KeyIDIDToCodeKey produces, so a round trip such as PS4_CameraUp
        // → 2061 → XB_RUp always lands on a field; the result is still null if that field isn't
        // assigned.
        switch (ID)
        {
            case 332:
                return P4_Round;
            case 331:
                return P4_Fork;
            case 330:
                return P4_Square;
            case 333:
                return P4_Triangle;

            case 334:
                return P4_L1;
            case 335:
                return P4_R1;
            case 338:
                return P4_Share;
            case 339:
                return P4_Option;

            case 340:
                return XB_L3;
            case 341:
                return XB_R3;

            case 2082:
                return P4_Up;
            case 2081:
                return P4_Down;
            case 2071:
                return P4_Left;
            case 2072:
                return P4_Right;

            //扳機鍵
            case 336:
                return P4_L2;
            case 337:
                return P4_R2;

            case 2021:
                return XB_LUp;
            case 2022:
                return XB_LDown;
            case 2011:
                return XB_LLeft;
            case 2012:
                return XB_LRight;
            case 2061:
                return XB_RUp;
            case 2062:
                return XB_RDown;
            case 2031:
                return XB_RLeft;
            case 2032:
                return XB_RRight;
        }

        // Any other code gives null, including Xbox-only codes such as the trigger code 2092.
        return null;
    }

    //XBox One的Sprite
    public Sprite GetXBoxOneSprite(int ID)
    {
        // Accepts exactly the codes GetXBKeyIDIDToCodeKey returns. A PS4 code can still match
        // here, e.g. 336 gives XB_Share although the PS4 table uses 336 for L2, so callers must
        // pick the lookup that matches the connected pad.
        switch (ID)
        {
            case 330:
                return XB_A;
            case 331:
                return XB_B;
            case 332:
                return XB_X;
            case 333:
                return XB_Y;

            case 334:
                return XB_LB;
            case 335:
                return XB_RB;
            case 336:
                return XB_Share;
            case 337:
                return XB_Option;

            case 338:
                return XB_L3;
            case 339:
                return XB_R3;

            case 2072:
                return XB_CrossUp;
            case 2071:
                return XB_CrossDown;
            case 2061:
                return XB_CrossLeft;
            case 2062:
                return XB_CrossRight;

            //扳機鍵
            case 2092:
                return XB_LT;
            case 2102:
                return XB_RT;

            //左搖桿
            case 2022:
                return XB_LDown;
            case 2021:
                return XB_LUp;
            case 2011:
                return XB_LLeft;
            case 2012:
                return XB_LRight;
            //右搖桿
            case 2041:
                return XB_RLeft;
            case 2042:
                return XB_RRight;
            case 2051:
                return XB_RUp;
            case 2052:
                return XB_RDown;
        }

        // Any code outside the Xbox table gives null.
        return null;
    }

    //鍵盤滑鼠的Sprite
    public Sprite GetKeyboardMouseSprite(int ID)
    {
        // Handles only the three mouse buttons, the two wheel codes and the Null code; every
        // keyboard key code from GetKMDefaultIDToCodeKey falls through to null.
        switch (ID)
        {
            case 1001:
                return Mouse_WheelUp;
            case 1002:
                return Mouse_WheelDown;
            case 323:
                return Mouse_Left;
            case 324:
                return Mouse_Right;
            case 325:
                return Mouse_Middle;
            case 1018:
                return XB_Null;
        }

        return null;
    }
}
