/*
 * Runs a timed fade on this object's mesh material. PlayEffect starts a cycle of LifeTime seconds
 * in which the gradient offsets scroll and the alpha holds for ContinueAlpha seconds, then falls
 * at FadeOutAlpha per second. When the cycle ends, it restarts if looping; otherwise Update stops
 * writing. Timing uses the world delta time of the SceneManager that Start finds by tag.
 */
using UnityEngine;

public class Eff_GhostA_AttackComboA01 : MonoBehaviour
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

    private bool g_bPlay;

    // Use this for initialization
    void Start()
    {
        g_SM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();
        if (g_SM == null)
        {
            Debug.LogError("找不到SceneManager");
        }

        g_Mat = GetComponent<MeshRenderer>().material;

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

        float DeltaValue = g_SM.GetWorldDeltaTime();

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
                // With the defaults, alpha stays at 0.95 for 0.5 s, then reaches zero about 0.95 s
                // later, inside the 2 s life.
                g_Alpha -= DeltaValue * FadeOutAlpha;
            }
        }
        else
        {
            // On expiry, a looping effect resets and writes its starting values in the same frame;
            // otherwise the last values are written once more and updates stop.
            if (Loop)
            {
                ResetData();
            }
            else
            {
                g_bPlay = false;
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
        g_Mat.SetFloat("_TimeScale", g_SM.GetWorldTimeScale());
    }

    public void PlayEffect(bool bLoop = false)
    {
        Loop = bLoop;

        g_bPlay = true;

        ResetData();
    }

    /// <summary>
    /// Only clears Loop, so the current cycle plays to its end before stopping.
    /// </summary>
    public void StopEffect()
    {
        Loop = false;
    }

    public void SetTimeScale(float fTimeScale)
    {
        g_Mat.SetFloat("_TimeScale", fTimeScale);
    }
}
