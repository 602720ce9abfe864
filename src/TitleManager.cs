/*
 * Sets up the title scene. Awake reuses the object tagged SystemUI or instantiates the SystemUIObj
 * prefab, parents it here, and initialises its Canvas controller, the BGM and the title UI. Start
 * then applies the stored settings and fetches the IME handle. Update turns the IME off whenever
 * it is on, refreshes the GameInput axes and caches deltaTime for GetDeltaTime; the remaining
 * methods forward to BGM or TitleUI.
 */
using UnityEngine;

public class TitleManager : MonoBehaviour {

    public GameObject SystemUIObj;

    public TitleUIController TitleUI;

    public SceneBGMController BGM;
    
    //IME
    private System.IntPtr handle;
    private System.IntPtr imm;

    private SystemUIController g_SystemUI;

	// Use this for initialization
    void Awake()
    {
        var g_SystemUIObj = GameObject.FindGameObjectWithTag("SystemUI");

        if (g_SystemUIObj == null)
        {
            if (SystemUIObj != null)
            {
                g_SystemUIObj = (GameObject)Instantiate(SystemUIObj);
            }
            else
            {
                Debug.LogError("系統UI建立失敗");
            }
        }

        //設定父母
        g_SystemUIObj.transform.parent = this.transform;

        // The SystemUIController must sit on a child named Canvas. InitData runs here in Awake so
        // the controller is ready before TitleUI.InitData receives it and before Start calls
        // SetAllGameSetting.
        g_SystemUI = g_SystemUIObj.transform.FindChild("Canvas").GetComponent<SystemUIController>();

        g_SystemUI.InitData();

        if (BGM == null)
        {
            Debug.LogError("找不到BGM播放系統");
        }
        else
        {
            BGM.InitData(null);
        }

        TitleUI.InitData(g_SystemUI, this, BGM);
    }
    void Start()
    {
        g_SystemUI.SetAllGameSetting();

        //輸入法
        handle = CWin32Help.GetProcessWnd();
        imm = CWin32Help.GetIme(handle);
    }
	
	// Update is called once per frame
    void Update()
    {
        //如果IME開啟則關掉
        if (CWin32Help.GetImeStatus(imm) == true)
        {
            CWin32Help.SetImeStatus(imm, false);
        }

        //取得輸入值
        GameInput.UpdateAxis();

        g_fDeltaTime = Time.deltaTime;
    }

    //播放音樂
    public void PlayTitleBGM()
    {
        BGM.PlayBGM(0);
    }

    //停止BGM
    public void StopTitleBGM()
    {
        BGM.StopBGM();
    }

    //設定游標位置
    public void SetCursorPosButton(int i)
    {
        TitleUI.SetCursorPosButton(i);
    }

    //刪除存檔開始清空
    public void DeleteSaveFile(int i)
    {
        TitleUI.DeleteSaveFile(i);
    }

    //取得時間差
    private float g_fDeltaTime;
    public float GetDeltaTime()
    {
        return g_fDeltaTime;
    }

    public void UpdateLogeLanguage()
    {
        TitleUI.UpdateLogoLanguage();
    }
}
