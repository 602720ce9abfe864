/*
 * Burns away two fire particle materials by shrinking their _NoiseWidth. Both widths start at 2
 * and hold for one second, then fall at 2 and 1.2 per second, reaching zero about 1 and 1.67
 * seconds after the hold. Time comes from the SceneManager passed to InitData, or from
 * Time.deltaTime without one. Start and InitData both reset the sequence.
 */
using UnityEngine;

public class Eff_BossAct01_Birth : MonoBehaviour
{
    //粒子
    public ParticleSystemRenderer Fire01;
    public ParticleSystemRenderer Fire02;

    private SceneManager g_SM;

    private Material g_Mat01;
    private Material g_Mat02;

    private float g_fAlpha01;
    private float g_fAlpha02;

    private float g_fSpeed01;
    private float g_fSpeed02;

    private float g_fContinueTime = 1f;

    // Use this for initialization
    void Start()
    {
        g_Mat01 = Fire01.material;
        g_Mat02 = Fire02.material;

        g_fAlpha01 = g_fAlpha02 = 2f;

        g_fSpeed01 = 2f;
        g_fSpeed02 = 1.2f;

        g_fContinueTime = 1f;

        g_Mat01.SetFloat("_NoiseWidth", g_fAlpha01);
        g_Mat02.SetFloat("_NoiseWidth", g_fAlpha02);
    }

    public void InitData(SceneManager SM)
    {
        g_SM = SM;

        g_Mat01 = Fire01.material;
        g_Mat02 = Fire02.material;

        g_fAlpha01 = g_fAlpha02 = 2f;

        g_fSpeed01 = 2f;
        g_fSpeed02 = 1.2f;

        g_fContinueTime = 1f;

        g_Mat01.SetFloat("_NoiseWidth", g_fAlpha01);
        g_Mat02.SetFloat("_NoiseWidth", g_fAlpha02);
    }

    // Update is called once per frame
    void Update()
    {
        float fDeltaTime;
        if (g_SM != null)
        {
            fDeltaTime = g_SM.GetWorldDeltaTime();
        }
        else
        {
            fDeltaTime = Time.deltaTime;
        }

        if (g_fContinueTime > 0f)
        {
            g_fContinueTime -= fDeltaTime;
        }
        else
        {
            // The test comes before the subtraction, so each width ends slightly below zero and
            // then stops being written.
            if (g_fAlpha01 > 0f)
            {
                g_fAlpha01 -= fDeltaTime * g_fSpeed01;
                g_Mat01.SetFloat("_NoiseWidth", g_fAlpha01);
            }

            if (g_fAlpha02 > 0f)
            {
                g_fAlpha02 -= fDeltaTime * g_fSpeed02;
                g_Mat02.SetFloat("_NoiseWidth", g_fAlpha02);
            }
        }
    }

    /// <summary>
    /// Only forwards the scale to both shaders; the countdown in Update uses the delta time alone.
    /// </summary>
    public void SetTimeScale(float fTimeScale)
    {
        g_Mat01.SetFloat("_TimeScale", fTimeScale);
        g_Mat02.SetFloat("_TimeScale", fTimeScale);
    }
}
