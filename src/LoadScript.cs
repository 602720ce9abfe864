/*
 * When opened, asks the scene manager to load a script and passes this event along, which carries
 * ScriptName, the language file name, the events and the camera transforms.
 */
using UnityEngine;
using static SaveSystem;

public class LoadScript : SceneEvent
{
    public string ScriptName;
	public string ScriptLanugageFileName = string.Empty;

    public SceneEvent[] Event;
    public Transform[] Camera;

    // Use this for initialization
    void Start()
    {
    }

    public override void InitData(SceneManager SM, SceneEventManager SEM)
    {
        base.InitData(SM, SEM);
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void OpenEvent()
    {
        // An inactive object ignores the request, and an empty ScriptName logs an error.
        if (!gameObject.activeSelf)
            return;

        base.OpenEvent();

        if (ScriptName != string.Empty)
        {
            g_SM.LoadScript(this);
        }
        else
        {
            Debug.LogError("未輸入腳本名稱" + name);
        }
    }
}
