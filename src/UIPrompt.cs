/*
 * Shows a small submit/cancel hint bar whose icons match the input device: mouse icons for
 * keyboard input and gamepad button sprites otherwise. InitData caches the child images and texts
 * and hides the bar. SetEnable(true) activates it, resets its fade and picks sprites through
 * UpdateSprite, and Update fades it in or out, deactivating it once fully faded. The final alpha
 * is the product of its own fade, a separate controller fade set through SetController, and the
 * system alpha, so the bar stays invisible unless controller mode is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPrompt : MonoBehaviour
{

    SystemUIController g_System;

    ControllerImage g_ColImg;

    Image g_imgBase;
    Image g_imgSubmitMouse;
    Image g_imgSubmigJoystick;
    Image g_imgCancelMouse;
    Image g_imgCancelJoystick;
    Text g_texSubmit;
    Text g_texCencel;

    float g_fAlpha;
    const float g_fAlphaSpeed = 10f;
    bool g_bEnable;
    bool g_bIsController;
    /// <summary>
    /// Fade driven by SetController. It starts at 0 and multiplies the bar's alpha, so with
    /// controller mode off the bar fades out even while enabled.
    /// </summary>
    float g_fControllerAlpha;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 加载数据
    /// </summary>
    public void InitData(ControllerImage ColImg, SystemUIController System)
    {
        g_System = System;
        g_ColImg = ColImg;

        g_imgBase = transform.FindChild("Base").GetComponent<Image>();

        g_imgSubmitMouse = transform.FindChild("SubmitMouse").GetComponent<Image>();
        g_imgSubmigJoystick = transform.FindChild("SubmitJoystick").GetComponent<Image>();
        g_imgCancelMouse = transform.FindChild("CancelMouse").GetComponent<Image>();
        g_imgCancelJoystick = transform.FindChild("CancelJoystick").GetComponent<Image>();

        g_texSubmit = transform.FindChild("SubmitText").GetComponent<Text>();
        g_texCencel = transform.FindChild("CancelText").GetComponent<Text>();

        //设置颜色
        SetColor(new Color(1f, 1f, 1f, g_fAlpha = 0f));
        
        g_bIsController = false;
        gameObject.SetActive(g_bEnable = false);
    }

    // Update is called once per frame
    void Update()
    {

        float DeltaTime = Time.deltaTime;
        float fAlpha = g_System.GetSystemAlpha();

        if (g_bEnable)
        {
            if (g_bIsController)
            {
                // Controller-fade easing stops within 0.001 of its target. At 60 fps each step
                // covers about a sixth of the remaining gap.
                if (g_fControllerAlpha < 0.999f)
                {
                    g_fControllerAlpha = Mathf.Lerp(g_fControllerAlpha, 1f, DeltaTime * g_fAlphaSpeed);
                }
            }
            else
            {
                if (g_fControllerAlpha > 0.001f)
                {
                    g_fControllerAlpha = Mathf.Lerp(g_fControllerAlpha, 0f, DeltaTime * g_fAlphaSpeed);
                }
            }
            g_fAlpha = Mathf.Lerp(g_fAlpha, 1f, DeltaTime * g_fAlphaSpeed);
            // Example: own fade 0.5, controller fade 0.8 and system alpha 1 give alpha 0.4 on
            // every image and text.
            SetColor(new Color(1f, 1f, 1f, g_fAlpha * g_fControllerAlpha * fAlpha));
        }
        else
        {
            if (g_fControllerAlpha > 0.001f)
            {
                g_fControllerAlpha = Mathf.Lerp(g_fControllerAlpha, 0f, DeltaTime * g_fAlphaSpeed);
            }

            // Once the own fade drops to 0.001 or below, both fades are zeroed and the object
            // deactivates, which stops Update until SetEnable(true) runs again.
            if (g_fAlpha > 0.001f)
            {
                g_fAlpha = Mathf.Lerp(g_fAlpha, 0f, DeltaTime * g_fAlphaSpeed);
                SetColor(new Color(1f, 1f, 1f, g_fAlpha * g_fControllerAlpha * fAlpha));
            }
            else
            {
                g_fAlpha = g_fControllerAlpha = 0f;
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 设置手柄模式
    /// </summary>
    /// <param name="bEnable">Enable</param>
    public void SetController(bool bEnable)
    {
        g_bIsController = bEnable;
    }

    /// <summary>
    /// 设置是否隐藏
    /// </summary>
    /// <param name="bEnable">Enable</param>
    public void SetEnable(bool bEnable)
    {
        // Repeated calls with the same value do nothing, so a running fade-in is not restarted
        // from zero.
        if (g_bEnable == bEnable)
        {
            return;
        }

        // The assignment inside the condition stores the new flag. Disabling only clears the flag
        // and leaves the fade-out to Update. Enabling restarts the own fade from 0 but keeps the
        // controller fade where it was.
        if (g_bEnable = bEnable)
        {
            gameObject.SetActive(true);

            SetColor(new Color(1f, 1f, 1f, g_fAlpha = 0f));

            UpdateSprite();
        }
    }

    /// <summary>
    /// 设置颜色
    /// </summary>
    /// <param name="Col">Col.</param>
    void SetColor(Color Col)
    {
        g_imgBase.color = Col;

        g_imgSubmitMouse.color = Col;
        g_imgSubmigJoystick.color = Col;
        g_imgCancelMouse.color = Col;
        g_imgCancelJoystick.color = Col;

        g_texSubmit.color = Col;
        g_texCencel.color = Col;
    }

    /// <summary>
    /// 更新图片
    /// </summary>
    public void UpdateSprite()
    {
        // Keyboard input shows the mouse icons; otherwise the joystick images get sprites for the
        // configured submit and cancel buttons. Controller types other than Xbox One and PS4 keep
        // whatever sprites the images already had.
        if (GameInput.bInputKeyboard)
        {
            g_imgSubmitMouse.gameObject.SetActive(true);
            g_imgCancelMouse.gameObject.SetActive(true);
            g_imgSubmigJoystick.gameObject.SetActive(false);
            g_imgCancelJoystick.gameObject.SetActive(false);
        }
        else
        {
            g_imgSubmitMouse.gameObject.SetActive(false);
            g_imgCancelMouse.gameObject.SetActive(false);
            g_imgSubmigJoystick.gameObject.SetActive(true);
            g_imgCancelJoystick.gameObject.SetActive(true);

            if (Config.iGameControllerType == (int)Config.GameControllerType.XBOXONE)
            {
                g_imgSubmigJoystick.sprite = g_ColImg.GetXBoxOneSprite(Config.iXB_Submit);
                g_imgCancelJoystick.sprite = g_ColImg.GetXBoxOneSprite(Config.iXB_Cancel);
            }
            else if (Config.iGameControllerType == (int)Config.GameControllerType.PS4)
            {

                g_imgSubmigJoystick.sprite = g_ColImg.GetPS4Sprite(Config.iPS4_Submit);
                g_imgCancelJoystick.sprite = g_ColImg.GetPS4Sprite(Config.iPS4_Cancel);
            }
        }
    }
}
