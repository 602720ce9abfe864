/*
 * Fades a light linearly after SetIntensity, removing intensity at Attenuation per second of
 * player time; for example, 2 with Attenuation 1 goes dark after about 2 s. The light is first
 * changed on the next Update, and SetIntensity is ignored when no light is assigned.
 */
using UnityEngine;

public class IceChargeShotLightSet : MonoBehaviour
{
  // 場景管理員
    private SceneManager g_SM;
    public Light g_Light;
    private float g_fIntensity;
    // 衰減
    public float Attenuation = 1;

    private void Start()
    {
        g_SM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();
        if( g_SM == null )
        {
            Debug.LogError("找不到SceneManager");
        }
    }
    private void Update()
    {
        if( g_Light == null )
        {
            return;
        }
        
        // 小於0.001 忽略
        if (g_fIntensity < 0.001f)
        {
            return;
        }

        float fUpdateTime = g_SM.GetPlayerDeltaTime();
        // 如果減速以達冰凍狀態就略過
        if (fUpdateTime <= 0)
        {
            return;
        }

        if (g_fIntensity > 0)
        {
            g_fIntensity -= fUpdateTime * Attenuation;
            g_Light.intensity = g_fIntensity;
        }
    }

    public void SetIntensity(float fIntensity)
    {
        if (g_Light != null)
        {
            g_fIntensity = fIntensity;
        }
    }
}
