/*
 * Draws a flickering lightning line between two points with a LineRenderer, animating both the
 * shape and a vertical strip of texture frames. Start needs StartPos and EndPos assigned and lays
 * out iNodeNum + 2 evenly spaced base points with the tint at zero alpha. NewUse later moves the
 * base points to new ends and makes the line fully visible. While the duration lasts, Update
 * jitters the points around their base and steps through texture frames. After that it fades the
 * tint and goes idle once alpha drops below zero.
 */
using UnityEngine;

public class Lightning : MonoBehaviour 
{
    private SceneManager g_SM;
    private LineRenderer g_LR;
    private Material g_Mat;

    public int iNodeNum;
    public Transform StartPos;
    public Transform EndPos;
    private Vector3 g_v3StartPos;
    private Vector3 g_v3EndPos;
    private Vector3[] g_v3OriginalPos;
    public float fTextureNum = 11f;
    public float iYOffsetChangeTime = 0.03f;
    public float fRandomRange = 0.5f;
    public float fDuration = 1f;
    public float fFadOut = 1f;

    private float g_fYScale;
    private int g_iYOffset;
    private float g_fYOffsetTime;
    private float g_fDuration;
    private float g_fFadOut;
    private float g_fAlpha = 1f;

    void Start () 
    {
        if (StartPos == null || EndPos == null)
        {
            return;
        }

        g_SM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();
        if (g_SM == null)
        {
            Debug.LogError("找不到SceneManager");
        }
        g_LR = this.GetComponent<LineRenderer>();
        // With iNodeNum 3 there are 5 points, and each is a quarter of the span from its
        // neighbour.
        g_LR.positionCount = iNodeNum + 2;
        g_v3OriginalPos = new Vector3[g_LR.positionCount];
        float fSatrtOff = 1f / (g_LR.positionCount - 1);
        Vector3 fOff = EndPos.position - StartPos.position;
        for (int i = 0; i < g_LR.positionCount; ++i)
        {
            g_v3OriginalPos[i] = StartPos.position + (fOff * (fSatrtOff * i));
            g_LR.SetPosition(i, g_v3OriginalPos[i]);
        }

        g_Mat = g_LR.material;
        // The texture holds fTextureNum frames stacked vertically. Scaling V to one frame and
        // offsetting by the frame index shows one frame at a time; for example, 11 frames give
        // each frame a height of about 0.0909.
        g_fYScale = 1f / fTextureNum;
        g_Mat.SetTextureOffset("_MainTex", new Vector2(0f, g_fYScale * g_iYOffset));
        g_Mat.SetTextureScale("_MainTex", new Vector2(1f, g_fYScale));

        // Alpha starts at zero, so the line stays invisible until NewUse.
        g_fAlpha = 0f;
        g_Mat.SetColor("_TintColor", new Color(g_fAlpha, g_fAlpha, g_fAlpha, g_fAlpha));

        g_fDuration = fDuration;
        g_fFadOut = fFadOut;
	}
	
	void Update () 
    {
        if (StartPos == null || EndPos == null)
        {
            return;
        }

        // A negative alpha marks a finished fade, and Update stays idle until NewUse sets alpha
        // back to 1.
        if (g_fAlpha < 0)
        {
            return;
        }

        float fDeltaTime = g_SM.GetPlayerDeltaTime();
        if (fDeltaTime <= 0f)
        {
            return;
        }

        g_fYOffsetTime += fDeltaTime;
        if (g_fYOffsetTime > iYOffsetChangeTime && g_fDuration > 0)
        {
            g_fYOffsetTime -= iYOffsetChangeTime;

            for (int i = 0; i < g_LR.positionCount; ++i)
            {
                // Jitter amplitude forms a tent along the line. With 5 points, fVal is 0, 0.5, 1,
                // 0.5, 0 times fRandomRange, so both ends stay fixed and the middle moves most.
                // Offsets are in world x and z only.
                float fVal = ((1f / (g_LR.positionCount - 1f)) * i) * 2f;
                if (fVal > 1f) { fVal = 1f - (fVal - 1f); }
                fVal *= fRandomRange;
                Vector3 fRandom = new Vector3(Random.Range(-fVal, fVal), 0, Random.Range(-fVal, fVal));
                Vector3 v3NewPos = g_v3OriginalPos[i] + fRandom;
                g_LR.SetPosition(i, v3NewPos);
            }

            g_iYOffset++;

            if (g_iYOffset >= fTextureNum)
            {
                g_iYOffset = 0;
            }

            g_Mat.SetTextureOffset("_MainTex", new Vector2(0f, g_fYScale * g_iYOffset));
            g_Mat.SetTextureScale("_MainTex", new Vector2(1f, g_fYScale));
        }

        if (g_fDuration > 0f)
        {
            g_fDuration -= fDeltaTime;
        }
        else if (g_fFadOut > 0f)
        {
            g_fFadOut -= fDeltaTime;

            // Alpha falls at a rate that brings it to zero as the fade time runs out.
            g_fAlpha -= fDeltaTime / fFadOut;
            // All four channels are set to alpha, so the tint darkens along with its transparency.
            g_Mat.SetColor("_TintColor", new Color(g_fAlpha, g_fAlpha, g_fAlpha, g_fAlpha));
        }
    }

    public void NewUse(Vector3 v3StartPos, Vector3 v3EndPos)
    {
        g_fAlpha = 1f;
        g_fDuration = fDuration;
        g_fFadOut = fFadOut;

        g_v3StartPos = v3StartPos;
        g_v3EndPos = v3EndPos;

        // NewUse relies on g_LR and g_v3OriginalPos from Start, which are only set when StartPos
        // and EndPos were assigned.
        float fSatrtOff = 1f / (g_LR.positionCount - 1);
        Vector3 fOff = g_v3EndPos - g_v3StartPos;
        for (int i = 0; i < g_LR.positionCount; ++i)
        {
            g_v3OriginalPos[i] = g_v3StartPos + (fOff * (fSatrtOff * i));
            g_LR.SetPosition(i, g_v3OriginalPos[i]);
        }

        g_Mat = g_LR.material;
        g_fYScale = 1f / fTextureNum;
        g_Mat.SetTextureOffset("_MainTex", new Vector2(0f, g_fYScale * g_iYOffset));
        g_Mat.SetTextureScale("_MainTex", new Vector2(1f, g_fYScale));

        g_fAlpha = 1f;
        // Unlike the fade, this sets the colour channels to white and only alpha to g_fAlpha.
        g_Mat.SetColor("_TintColor", new Color(1f, 1f, 1f, g_fAlpha));
    }
}
