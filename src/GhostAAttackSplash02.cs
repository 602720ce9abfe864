/*
 * Plays a water-splash spread on four mesh materials for three seconds. The gradient V offset
 * scrolls down at GradientSpeed, and the transform in ObjectScale grows from unit scale toward
 * ScaleVal. Two alpha values fade at separate speeds, one for renderers 1 and 2 and one for
 * renderers 3 and 4. ResetData puts everything back to the start, and Play also restarts the
 * particle system with its children. World delta time from the SceneManager is used when InitData
 * supplied one.
 */
using UnityEngine;

//Boss A攻擊展開水面效果
public class GhostAAttackSplash02 : MonoBehaviour
{
    private SceneManager g_SM;

    bool Loop;
    float g_fGradient;

    public MeshRenderer Render01;
    public MeshRenderer Render02;
    public MeshRenderer Render03;
    public MeshRenderer Render04;

    private Material g_Mat01;
    private Material g_Mat02;
    private Material g_Mat03;
    private Material g_Mat04;

    public Transform ObjectScale;

    public Vector3 ScaleVal;
    private Vector3 g_v3ScaleVal;

    public float StartGradient = 0.6f;
    public float GradientSpeed = 4f;

    public float ScaleSpeed = 1f;

    float g_TimeVal;

    public float StartAlpha = 0.85f;
    public float AlphaSpeed = 1f;
    public float AlphaSpeed2 = 0.5f;

    float g_Alpha = 0.9f;
    float g_Alpha2 = 0.9f;

    float g_Time = 3f;

    float g_StartEndTime = 0.01f;

    // Use this for initialization
    void Start()
    {
        if (g_Mat01 == null)
        {
            g_Mat01 = Render01.material;
        }
        if (g_Mat02 == null)
        {
            g_Mat02 = Render02.material;
        }
        if (g_Mat03 == null)
        {
            g_Mat03 = Render03.material;
        }
        if (g_Mat04 == null)
        {
            g_Mat04 = Render04.material;
        }

        ResetData();
    }

    /// <summary>
    /// Only the first SceneManager is kept; materials are fetched here too in case this runs before
    /// Start.
    /// </summary>
    public void InitData(SceneManager SM)
    {
        if (g_SM == null)
        {
            g_SM = SM;
        }
        if (g_Mat01 == null)
        {
            g_Mat01 = Render01.material;
        }
        if (g_Mat02 == null)
        {
            g_Mat02 = Render02.material;
        }
        if (g_Mat03 == null)
        {
            g_Mat03 = Render03.material;
        }
        if (g_Mat04 == null)
        {
            g_Mat04 = Render04.material;
        }

        ResetData();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            Play();
        }

        float fDeltaTime;

        if (g_SM != null)
        {
            fDeltaTime = g_SM.GetWorldDeltaTime();
        }
        else
        {
            fDeltaTime = Time.deltaTime;
        }

        // Each frame writes the current values first and advances them afterwards, so the
        // materials always show the previous frame's state.
        if (g_TimeVal < g_Time)
        {
            g_Mat01.SetFloat("_GradientVOffset", g_fGradient);
            g_Mat02.SetFloat("_GradientVOffset", g_fGradient);
            g_Mat03.SetFloat("_GradientVOffset", g_fGradient);
            g_Mat04.SetFloat("_GradientVOffset", g_fGradient);
            g_fGradient -= GradientSpeed * fDeltaTime;

            ObjectScale.localScale = g_v3ScaleVal;
            g_Mat01.SetFloat("_Alpha", g_Alpha);
            g_Mat02.SetFloat("_Alpha", g_Alpha);
            g_Mat03.SetFloat("_Alpha", g_Alpha2);
            g_Mat04.SetFloat("_Alpha", g_Alpha2);

            // Scale and alpha stay put for the first 0.01 s. With StartAlpha 0.85 and speeds 1 and
            // 0.5, the first alpha reaches zero about 0.86 s in and the second about 1.71 s in.
            if (g_TimeVal > g_StartEndTime)
            {
                g_v3ScaleVal = Vector3.Lerp(g_v3ScaleVal, ScaleVal, fDeltaTime * ScaleSpeed);

                g_Alpha -= fDeltaTime * AlphaSpeed;
                g_Alpha2 -= fDeltaTime * AlphaSpeed2;
            }


        }
        else
        {
            // After three seconds, values stop being written; the effect restarts only when Loop
            // is set.
            if (Loop)
            {
                ResetData();
            }
        }

        // Time keeps counting past the end, so nothing changes until ResetData sets it back to
        // zero.
        g_TimeVal += fDeltaTime;


    }

    void ResetData()
    {
        g_fGradient = StartGradient;
        g_Mat01.SetFloat("_GradientVOffset", g_fGradient);
        g_Mat02.SetFloat("_GradientVOffset", g_fGradient);
        g_Mat03.SetFloat("_GradientVOffset", g_fGradient);
        g_Mat04.SetFloat("_GradientVOffset", g_fGradient);

        g_v3ScaleVal = new Vector3(1f, 1f, 1f);
        g_Alpha = StartAlpha;
        g_Alpha2 = StartAlpha;

        g_TimeVal = 0f;
    }

    public void Play()
    {
        ResetData();

        // Play needs a ParticleSystem on this object, since the lookup result is used without a
        // check.
        GetComponent<ParticleSystem>().Play(true);
    }

    public void SetTimeScale(float fTimeScale)
    {
        g_Mat01.SetFloat("_TimeScale", fTimeScale);
        g_Mat02.SetFloat("_TimeScale", fTimeScale);
        g_Mat03.SetFloat("_TimeScale", fTimeScale);
        g_Mat04.SetFloat("_TimeScale", fTimeScale);
    }
}
