/*
 * Draws a jagged lightning bolt from StartPos to EndPos with a LineRenderer and rebuilds its shape
 * at a rate set by Frequency. Start caches the inspector ranges and line width, then calls NewUse.
 * NewUse restores those cached values, resets timers and tint, and activates the object. A
 * non-looping bolt keeps being rebuilt for Duration. After that it shrinks its width and darkens
 * its tint without being rebuilt, and it deactivates once its life runs out.
 */
using UnityEngine;

public class LightningBullet : MonoBehaviour
{
    private SceneManager g_SM;
    private LineRenderer g_LR;

    public Vector3 StartPos;
    public Vector3 EndPos;
    public int NodeNum = 3;
    public int NodeSmallNum = 10;
    public float RandomRange = 1;
    public float RandomSamllRange = 0.1f;
    public Vector3 RandomScale = new Vector3(1f, 1f, 1f);
    public bool Loop = true;
    public float Frequency;
    public float Duration = 0.1f;
    public float FadOutSpeed = 20f;
    public Color MatColor = Color.white;

    private float g_fStartRandomRange;
    private float g_fStartRandomSamllRange;
    private float g_fFrequency;
    private float g_fDuration;
    private float g_fOriginalWidth;
    private float g_fWidth;
    private Color g_MatColor;
    /// <summary>
    /// Counts down only when Loop is false. Start passes 0, so a non-looping bolt started that way
    /// deactivates on the update after its first one.
    /// </summary>
    private float g_fLife;

    private Material g_Mat;

    void Start()
    {
        g_SM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();
        if (g_SM == null)
        {
            Debug.LogError("找不到SceneManager");
        }

        g_LR = this.GetComponent<LineRenderer>();
        g_fStartRandomRange = RandomRange;
        g_fStartRandomSamllRange = RandomSamllRange;
        g_Mat = g_LR.material;
        g_fOriginalWidth = g_LR.widthMultiplier;

        NewUse(StartPos, EndPos, Loop, 0f);
    }

    void Update()
    {
        float fDeltaTime = g_SM.GetPlayerDeltaTime();
        if (fDeltaTime <= 0f)
        {
            return;
        }

        if (g_fLife < 0f)
        {
            this.gameObject.SetActive(false);
            return;
        }

        // Inspector values are clamped every frame so the node count, random ranges and frequency
        // never go negative.
        if (NodeNum < 0) { NodeNum = 0; }
        if (RandomRange < 0f) { RandomRange = 0f; }
        if (RandomSamllRange < 0f) { RandomSamllRange = 0f; }
        if (Frequency < 0f) { Frequency = 0f; }

        if (Loop == false) { g_fLife -= fDeltaTime; }

        // g_fFrequency accumulates delta time until it reaches Frequency, so with Frequency 0 the
        // bolt is rebuilt every frame. NewUse sets the accumulator to Frequency, so the first
        // update after it rebuilds straight away.
        if (g_fFrequency >= Frequency)
        {
            g_fFrequency -= Frequency;
        }
        else
        {
            g_fFrequency += fDeltaTime;
            return;
        }

        if (Loop == false)
        {
            if (g_fDuration > 0f)
            {
                g_fDuration -= fDeltaTime;
            }
            else
            {
                // Each Lerp factor is delta time times the speed. With FadOutSpeed 20 and a 0.02
                // delta, the ranges keep 60% and the width 80% of their value each frame, while
                // the colour moves 2% toward black.
                RandomRange = Mathf.Lerp(RandomRange, 0f, fDeltaTime * FadOutSpeed);
                RandomSamllRange = Mathf.Lerp(RandomSamllRange, 0f, fDeltaTime * FadOutSpeed);
                g_fWidth = Mathf.Lerp(g_fWidth, 0f, fDeltaTime * (FadOutSpeed * 0.5f));
                g_LR.widthMultiplier = g_fWidth;
                g_MatColor = Color.Lerp(g_MatColor, Color.black, fDeltaTime);
                g_Mat.SetColor("_TintColor", g_MatColor);
                return;
            }
        }

        // LookAt makes the local axes follow the bolt, so RandomScale.z scales jitter along the
        // line while x and y scale it across the line.
        transform.position = StartPos;
        transform.LookAt(EndPos);
        Vector3 v3Off = EndPos - StartPos;
        Vector3[] v3Nodes = new Vector3[NodeNum + 2];
        float fVal = 1f / (v3Nodes.Length - 1);
        for (int i = 0; i < v3Nodes.Length; ++i)
        {
            v3Nodes[i] = StartPos + (v3Off * (fVal * i));
            // Coarse jitter forms a tent: zero at both ends and up to RandomRange at the midpoint.
            float fMag = ((1f / (v3Nodes.Length - 1f)) * i) * 2f;
            if (fMag > 1f) { fMag = 1f - (fMag - 1f); }
            fMag *= RandomRange;
            Vector3 v3Random = Vector3.zero;
            v3Random += transform.right * Random.Range(-fMag, fMag) * RandomScale.x;
            v3Random += transform.up * Random.Range(-fMag, fMag) * RandomScale.y;
            v3Random += transform.forward * Random.Range(-fMag, fMag) * RandomScale.z;
            v3Nodes[i] += v3Random;
        }

        // Each of the NodeNum + 1 segments gets NodeSmallNum + 1 points, and one more point closes
        // the line. For example, NodeNum 3 and NodeSmallNum 10 give 4 × 11 = 44 points at indices
        // 0 to 43, plus index 44.
        g_LR.positionCount = NodeNum + 2 + (NodeSmallNum * (NodeNum + 1));

        fVal = 1f / (NodeSmallNum + 1);
        for (int i = 0; i < NodeNum + 1; ++i)
        {
            Vector3 v3Start = v3Nodes[i];
            Vector3 v3End = v3Nodes[i + 1];
            Vector3 v3SmallOff = v3End - v3Start;
            for (int j = 0; j < NodeSmallNum + 1; ++j)
            {
                int iIndex = i * (NodeSmallNum + 1) + j;
                Vector3 v3NewPos = v3Start + (v3SmallOff * (fVal * j));
                Vector3 v3SmallRandom = Vector3.zero;
                v3SmallRandom += transform.right * Random.Range(-RandomSamllRange, RandomSamllRange) * RandomScale.x;
                v3SmallRandom += transform.up * Random.Range(-RandomSamllRange, RandomSamllRange) * RandomScale.y;
                v3SmallRandom += transform.forward * Random.Range(-RandomSamllRange, RandomSamllRange) * RandomScale.z;
                g_LR.SetPosition(iIndex, v3NewPos + v3SmallRandom);
            }
        }
        // The last point is set to EndPos with no jitter, so the bolt always ends exactly on
        // target, while the first point still gets small jitter.
        g_LR.SetPosition(g_LR.positionCount - 1, EndPos);
    }

    public void NewUse(Vector3 Start, Vector3 End, bool bLoop = false, float fLife = 5f)
    {
        StartPos = Start;
        EndPos = End;
        RandomRange = g_fStartRandomRange;
        RandomSamllRange = g_fStartRandomSamllRange;
        g_fFrequency = Frequency;
        g_fDuration = Duration;
        g_LR.widthMultiplier = g_fWidth = g_fOriginalWidth;
        g_MatColor = MatColor;
        g_Mat.SetColor("_TintColor", g_MatColor);
        Loop = bLoop;
        g_fLife = fLife;

        this.gameObject.SetActive(true);
    }
}
