/*
 * Runs the same timed mesh fade: PlayEffect starts a LifeTime cycle with scrolling gradient
 * offsets, an alpha hold of ContinueAlpha seconds and a fall at FadeOutAlpha per second, repeating
 * while Loop is set. InitDate supplies the SceneManager for world delta time and time scale;
 * without it, Time.deltaTime drives the fade. A non-looping cycle ends by stopping updates and,
 * with AutoClose, deactivating the GameObject.
 */
using UnityEngine;

public class Evaporating01 : MonoBehaviour
{
    private SceneManager g_SM;
    private Material g_Mat;

    public bool Loop = true;
    public float LifeTime = 2.0f;
    public float StartAlpha = 0.95f;
    public float ContinueAlpha = 0.5f;
    public float FadeOutAlpha = 1.0f;


    private float g_Time;
    private float g_Alpha;
    private float g_ContinueAlpha;

    public float GradientXStart;
    public float GradientYStart;
    public float GradientXSpeed;
    public float GradientYSpeed;
    private float g_GradientX;
    private float g_GradientY;

    public MeshRenderer MR;

    private bool g_bPlay;

    public bool AutoClose = true;

    // Use this for initialization
    void Start()
    {
        g_Mat = MR.material;

        g_Mat.SetFloat("_Alpha", 0.0f);
    }

    public void InitDate(SceneManager SM)
    {
        g_SM = SM;

        // The material is fetched here as well, because InitDate can run before Start, which
        // otherwise sets it.
        if (g_Mat == null)
        {
            g_Mat = MR.material;
        }

        g_Mat.SetFloat("_Alpha", 0.0f);

        g_Mat.SetFloat("_TimeScale", 0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (!g_bPlay)
        {
            return;
        }

        float DeltaValue;

        if (g_SM != null)
        {
            DeltaValue = g_SM.GetWorldDeltaTime();
        }
        else
        {
            DeltaValue = Time.deltaTime;
        }

        if (g_Time >= 0.0f)
        {
            g_Time -= DeltaValue;

            g_GradientX += GradientXSpeed * DeltaValue;
            g_GradientY += GradientYSpeed * DeltaValue;

            if (g_ContinueAlpha > 0.0f)
            {
                g_ContinueAlpha -= DeltaValue;
            }
            else
            {
                g_Alpha -= DeltaValue * FadeOutAlpha;
            }
        }
        else
        {
            if (Loop)
            {
                ResetData();
            }
            else
            {
                g_bPlay = false;

                // Once the object is deactivated, Update no longer runs until something
                // reactivates it.
                if (AutoClose)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        g_Mat.SetFloat("_GradientUOffset", g_GradientX);
        g_Mat.SetFloat("_GradientVOffset", g_GradientY);
        g_Mat.SetFloat("_Alpha", g_Alpha);
    }

    public void ResetData()
    {
        g_Time = LifeTime;
        g_Alpha = StartAlpha;
        g_ContinueAlpha = ContinueAlpha;
        g_GradientX = GradientXStart;
        g_GradientY = GradientYStart;
        if (g_Mat == null)
        {
            Debug.Log("aaaaaaa");
        }
        // Without a SceneManager, the shader time scale keeps whatever value it last had.
        if (g_SM != null)
        {
            g_Mat.SetFloat("_TimeScale", g_SM.GetWorldTimeScale());
        }
    }

    public void PlayEffect(bool bLoop = false)
    {
        Loop = bLoop;

        g_bPlay = true;

        ResetData();
    }

    /// <summary>
    /// Besides ending the loop, zeroing the hold makes the alpha start falling on the next frame;
    /// the cycle still lasts until LifeTime runs out.
    /// </summary>
    public void StopEffect()
    {
        Loop = false;
        g_ContinueAlpha = 0.0f;
    }

    public void SetTimeScale(float fTimeScale)
    {
        g_Mat.SetFloat("_TimeScale", fTimeScale);
    }
}
