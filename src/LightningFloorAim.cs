/*
 * Shows a spinning decal and particle effect on the floor; Open turns it on and Close fades it
 * out. While it is enabled, the decal tint eases toward g_OriginalColor. After Close, the tint
 * eases toward black while a two-second life counts down, and the object then deactivates. Time
 * runs on Time.deltaTime times a scale that SetTimeScale also applies to the particle simulation.
 */
using ch.sycoforge.Decal;
using UnityEngine;

public class LightningFloorAim : MonoBehaviour
{
    private SceneManager g_SM;
    private ParticleSystem g_PS;
    private Transform g_Decal;
    private Material g_DecalMat;
    private Color g_OriginalColor;
    private Color g_Color;
    private bool g_bEnable;
    private float g_fLife;
    private float g_fDecalRotateSpeed = 10f;
    private float g_fColorSpeed = 5f;
    private float g_fTimeScale = 1f;

    void Start()
    {
        g_SM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();
        if (g_SM == null)
        {
            Debug.LogError("場景管理錯誤");
        }

        g_PS = this.GetComponent<ParticleSystem>();
        g_PS.Stop(true);

        g_Decal = this.transform.FindChild("MagicDecal");
        g_DecalMat = g_Decal.GetComponent<EasyDecal>().DecalMaterial;
        g_OriginalColor = new Color(1f, 1f, 0.3f, 1f);
        g_DecalMat.SetColor("_TintColor", g_Color = Color.black);
    }

    void Update()
    {
        float fDeltaTime = g_fTimeScale * Time.deltaTime;

        if (fDeltaTime <= 0f)
        {
            return;
        }

        if (g_fLife <= 0f)
        {
            this.gameObject.SetActive(false);
            return;
        }

        if (g_bEnable)
        {
            // The Lerp factor is 5 × delta, so at 0.02 s each frame closes 10% of the gap to the
            // target colour.
            g_Color = Color.Lerp(g_Color, g_OriginalColor, g_fColorSpeed * fDeltaTime);
        }
        else
        {
            g_Color = Color.Lerp(g_Color, Color.black, g_fColorSpeed * fDeltaTime);
            g_fLife -= fDeltaTime;
        }
        g_DecalMat.SetColor("_TintColor", g_Color);
        g_Decal.Rotate(0f, g_fDecalRotateSpeed * fDeltaTime, 0f);
    }

    public void Open()
    {
        // Ignored while already enabled, so repeated Open calls don't restart the particles or the
        // life.
        if (g_bEnable) { return; }

        this.gameObject.SetActive(true);
        g_PS.Play(true);
        g_bEnable = true;
        g_fLife = 2f;
    }

    public void Close()
    {
        g_PS.Stop(true);
        g_bEnable = false;
    }

    public bool GetEnable()
    {
        return g_bEnable;
    }

    public void SetTimeScale(float fTimeScale)
    {
        // If Start has not yet found the particle system, the call is ignored and the scale is not
        // stored.
        if (g_PS == null) { return; }
        g_fTimeScale = fTimeScale;
        ParticleSystem.MainModule vMainModule = g_PS.main;
        vMainModule.simulationSpeed = g_fTimeScale;
    }
}
