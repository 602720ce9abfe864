/*
 * Drives a full-screen cover that serves two roles. After InitData it stays opaque for a second
 * and then fades out, deactivating itself when clear. SwitchScene stores save values and enables
 * it, after which Update fades the cover back in and starts loading the target scene
 * asynchronously. Update also shows the loading text and bar, and lets the new scene activate only
 * once the cover is fully opaque.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UISwitchScene : MonoBehaviour
{
    private bool g_bEnable;

    private Image g_IBase;

    private float g_fBaseAlpha;

    private Text g_TLoad;
    private Image[] g_ILoad;
    private Image g_ILoadMain;
    private Image g_ITitle;
    private float g_fLoadAlpha;
    private AsyncOperation g_Load;

    private int g_iLevelNumber = -1;

    /// <summary>
    /// Seconds the cover stays fully opaque after InitData before it starts fading out.
    /// </summary>
    private float g_fOpeningTime;

    private float g_fDeltaTime;

    void Start()
    {

    }

    public void InitData(SystemUIController System)
    {
        g_IBase = transform.FindChild("Base").GetComponent<Image>();
        g_IBase.color = new Color(1f, 1f, 1f, g_fBaseAlpha = 1f);
        g_TLoad = transform.FindChild("Text").GetComponent<Text>();
        Transform T = transform.FindChild("LoadingBar");
        g_ILoadMain = T.Find("Loading").GetComponent<Image>();
        g_ILoad = new Image[5] {
        T.Find("LoadingBarL").GetComponent<Image>(),
        T.Find("LoadingBarM").GetComponent<Image>(),
        T.Find("LoadingBarR").GetComponent<Image>(),
        T.Find("LoadingFrameL").GetComponent<Image>(),
        T.Find("LoadingFrameR").GetComponent<Image>() };
        g_ITitle = transform.FindChild("ITitle").GetComponent<Image>();
        g_ILoad[4].color = g_ILoad[3].color = g_ILoad[2].color = g_ILoad[1].color = g_ILoad[0].color = g_ILoadMain.color = g_TLoad.color = g_ITitle.color = new Color(1f, 1f, 1f, g_fLoadAlpha = 0f);
        g_Load = null;
        g_fOpeningTime = 1f;
        g_bEnable = false;
        gameObject.SetActive(true);
    }

    void Update()
    {
        g_fDeltaTime = Time.deltaTime;

        if (g_bEnable)
        {
            // Lerp alone would only approach 1, so a linear 0.5 per second is added and clamped,
            // letting the base reach 1 and pass the activation check below.
            g_fBaseAlpha = Mathf.Lerp(g_fBaseAlpha, 1f, g_fDeltaTime * 2f);
            if (g_fBaseAlpha < 1f)
            {
                g_fBaseAlpha += g_fDeltaTime * 0.5f;
                if (g_fBaseAlpha > 1f) { g_fBaseAlpha = 1f; }
            }
            g_IBase.color = new Color(1f, 1f, 1f, g_fBaseAlpha);
            // Loading starts once, when the cover is more than three-quarters opaque; activation
            // is held back so the new scene cannot appear before the cover is complete.
            if (g_fBaseAlpha > 0.75f && g_Load == null)
            {
                g_Load = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(SaveData.LevelNumberToSceneName(g_iLevelNumber));
                g_Load.allowSceneActivation = false;
            }
            else if (g_Load != null)
            {
                g_fLoadAlpha = Mathf.Lerp(g_fLoadAlpha, 1f, g_fDeltaTime * 2f);
                g_ILoad[4].color = g_ILoad[3].color = g_ILoad[2].color = g_ILoad[1].color = g_ILoad[0].color = g_ILoadMain.color = g_TLoad.color = g_ITitle.color = new Color(1f, 1f, 1f, g_fLoadAlpha);
                // Unity reports progress only up to 0.9 while activation is held, so the text
                // stops near 90%; Ceil rounds up, turning 0.456 into 46.
                g_TLoad.text = "NOW LOADING..." + Mathf.Ceil(g_Load.progress * 100f).ToString() + "%";
                g_ILoadMain.rectTransform.localScale = new Vector3(g_Load.progress, 1f, 1f);
                if (g_fBaseAlpha >= 0.999f)
                {
                    g_Load.allowSceneActivation = true;
                }
            }
        }
        else
        {
            if (g_fOpeningTime <= 0f)
            {
                // Lerp factor deltaTime removes about 1.7% of the remaining alpha per frame at 60
                // fps.
                g_fBaseAlpha = Mathf.Lerp(g_fBaseAlpha, 0f, g_fDeltaTime);
            }
            else
            {
                g_fOpeningTime -= g_fDeltaTime;
            }
            if (g_fBaseAlpha <= 0.001f)
            {
                gameObject.SetActive(false);
            }
            g_IBase.color = new Color(1f, 1f, 1f, g_fBaseAlpha);

        }
    }

    /// <summary>
    /// Ignored while a switch is running, and a negative level only logs an error. The fade-in
    /// starts from whatever base alpha the opening fade has reached.
    /// </summary>
    public void SwitchScene(int iLevelNumber, int iFileNumber, float fGameTime = 0f)
    {
        if (g_bEnable) { return; }

        if (iLevelNumber < 0)
        {
            Debug.LogError("場景編號錯誤");
            return;
        }

        // The file number and play time are always stored; the default play time 0 makes Load keep
        // the time read from the file.
        PlayerPrefs.SetInt("SaveFileNumber", iFileNumber);

        PlayerPrefs.SetFloat("SaveGameTime", fGameTime);

        g_iLevelNumber = iLevelNumber;

        gameObject.SetActive(g_bEnable = true);
    }

    public bool GetEnable()
    {
        return g_bEnable;
    }
}
