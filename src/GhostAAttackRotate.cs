/*
 * Drives three spinning meshes in two phases. For g_fContinueTime seconds of world time, they
 * follow g_This while their shader alpha and alpha width ease toward the inspector targets at
 * g_fAppSpeed. After that, these values ease back to zero while the scales ease toward the big
 * sizes, and the effect stays where it was. InitData must run first, since Update does nothing
 * without a SceneManager. Stop jumps straight to the second phase.
 */
using UnityEngine;

//GhostA攻擊用的旋轉花式

//旋轉花式有兩種以上做法
//1.需在開始時設定好透明度、光滑度、大小、順時針、逆時針
//2.需在設定完當下將透明度、光滑度慢慢降下
public class GhostAAttackRotate : MonoBehaviour
{
    private SceneManager g_SM;
    private Transform g_This;

    public MeshRenderer Rotate02;
    public MeshRenderer Rotate03;
    public MeshRenderer Rotate04;
    private Material g_Mat02;
    private Material g_Mat03;
    private Material g_Mat04;
    public float g_R02Alpha = 0.6f;
    private float g_R02AlphaVal;
    public float g_R02AlphaWidth = 0.8f;
    private float g_R02AlphaWidthVal;
    public float g_R03Alpha = 0.85f;
    private float g_R03AlphaVal;
    public float g_R03AlphaWidth = 4f;
    private float g_R03AlphaWidthVal;
    public float g_R04Alpha = 0.9f;
    private float g_R04AlphaVal;
    public float g_R04AlphaWidth = 3f;
    private float g_R04AlphaWidthVal;

    private Vector3 g_v3OR02 = Vector3.zero;
    public Vector3 g_R02BigSize;
    private Vector3 g_v3OR03 = Vector3.zero;
    public Vector3 g_R03BigSize;
    private Vector3 g_v3OR04 = Vector3.zero;
    public Vector3 g_R04BigSize;
    private Vector3 g_v3R02;
    private Vector3 g_v3R03;
    private Vector3 g_v3R04;

    private float g_fTime;

    public float g_fContinueTime = 2.6f;
    public float g_fAppSpeed = 2.0f;
    public float g_fDisSpeed = 0.4f;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// The scene manager, follow target, materials and original scales are captured only once.
    /// Later calls keep those first values and just reset alpha, scale and time for a replay.
    /// </summary>
    public void InitData(SceneManager SM, Transform This)
    {
        if (g_SM == null)
        {
            g_SM = SM;
        }
        if (g_This == null)
        {
            g_This = This;
        }

        if (g_Mat02 == null)
        {
            g_Mat02 = Rotate02.material;
        }
        if (g_Mat03 == null)
        {
            g_Mat03 = Rotate03.material;
        }
        if (g_Mat04 == null)
        {
            g_Mat04 = Rotate04.material;
        }

        g_Mat02.SetFloat("_Alpha", g_R02AlphaVal = 0f);
        g_Mat03.SetFloat("_Alpha", g_R03AlphaVal = 0f);
        g_Mat04.SetFloat("_Alpha", g_R04AlphaVal = 0f);
        g_Mat04.SetFloat("_AlphaWidth", g_R04AlphaWidthVal = 0f);

        // A zero vector marks an original scale that has not been read yet, so a mesh whose scale
        // really is zero gets read again on every call.
        if (g_v3OR02 == Vector3.zero)
        {
            g_v3OR02 = Rotate02.transform.localScale;
        }
        if (g_v3OR03 == Vector3.zero)
        {
            g_v3OR03 = Rotate03.transform.localScale;
        }
        if (g_v3OR04 == Vector3.zero)
        {
            g_v3OR04 = Rotate04.transform.localScale;
        }

        g_v3R02 = g_v3OR02;
        g_v3R03 = g_v3OR03;
        g_v3R04 = g_v3OR04;
        Rotate02.transform.localScale = g_v3R02;
        Rotate03.transform.localScale = g_v3R03;
        Rotate04.transform.localScale = g_v3R04;


        g_fTime = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (g_SM == null)
        {
            return;
        }

        float fDeltaTime = g_SM.GetWorldDeltaTime();

        // Lerp with t equal to deltaTime times speed closes a fixed share of the remaining gap
        // each frame. At 60 fps and speed 2, that share is about 3.3%, so values approach the
        // target smoothly but never quite reach it.
        if (g_fTime < g_fContinueTime)
        {
            //出現
            g_R02AlphaVal = Mathf.Lerp(g_R02AlphaVal, g_R02Alpha, fDeltaTime * g_fAppSpeed);
            g_R02AlphaWidthVal = Mathf.Lerp(g_R02AlphaWidthVal, g_R02AlphaWidth, fDeltaTime * g_fAppSpeed);
            g_R03AlphaVal = Mathf.Lerp(g_R03AlphaVal, g_R03Alpha, fDeltaTime * g_fAppSpeed);
            g_R03AlphaWidthVal = Mathf.Lerp(g_R03AlphaWidthVal, g_R03AlphaWidth, fDeltaTime * g_fAppSpeed);
            g_R04AlphaVal = Mathf.Lerp(g_R04AlphaVal, g_R04Alpha, fDeltaTime * g_fAppSpeed);
            g_R04AlphaWidthVal = Mathf.Lerp(g_R04AlphaWidthVal, g_R04AlphaWidth, fDeltaTime * g_fAppSpeed);

            transform.position = g_This.position;
        }
        else
        {
            //消失
            g_R02AlphaVal = Mathf.Lerp(g_R02AlphaVal, 0f, fDeltaTime * g_fDisSpeed);
            g_R02AlphaWidthVal = Mathf.Lerp(g_R02AlphaWidthVal, 0f, fDeltaTime * g_fDisSpeed);
            g_R03AlphaVal = Mathf.Lerp(g_R03AlphaVal, 0f, fDeltaTime * g_fDisSpeed);
            g_R03AlphaWidthVal = Mathf.Lerp(g_R03AlphaWidthVal, 0f, fDeltaTime * g_fDisSpeed);
            g_R04AlphaVal = Mathf.Lerp(g_R04AlphaVal, 0f, fDeltaTime);
            g_R04AlphaWidthVal = Mathf.Lerp(g_R04AlphaWidthVal, 0f, fDeltaTime);

            // Scales grow only in the fade-out phase, from the restored original sizes toward the
            // big sizes; at speed 0.4 and 60 fps, each frame covers under 1% of the gap.
            g_v3R02 = Vector3.Lerp(g_v3R02, g_R02BigSize, fDeltaTime * g_fDisSpeed);
            Rotate02.transform.localScale = g_v3R02;
            g_v3R03 = Vector3.Lerp(g_v3R03, g_R03BigSize, fDeltaTime * g_fDisSpeed);
            Rotate03.transform.localScale = g_v3R03;
            g_v3R04 = Vector3.Lerp(g_v3R04, g_R04BigSize, fDeltaTime * g_fDisSpeed);
            Rotate04.transform.localScale = g_v3R04;
        }

        // Time is added after the phase test, so the switch happens on the first frame after
        // g_fContinueTime has been reached.
        g_fTime += fDeltaTime;

        // Material values are written every frame from the eased fields, in both phases.
        g_Mat02.SetFloat("_Alpha", g_R02AlphaVal);
        g_Mat03.SetFloat("_Alpha", g_R03AlphaVal);
        g_Mat04.SetFloat("_Alpha", g_R04AlphaVal);
        g_Mat04.SetFloat("_AlphaWidth", g_R04AlphaWidthVal);
    }

    /// <summary>
    /// Adding the full hold time guarantees that g_fTime is at least g_fContinueTime, since it
    /// starts at zero and only grows; any attached particles stop along with their children.
    /// </summary>
    public void Stop()
    {
        //停止
        g_fTime += g_fContinueTime;

        ParticleSystem PS = GetComponent<ParticleSystem>();
        if (PS != null)
        {
            PS.Stop(true);
        }
    }

    public void SetTimeScale(float fTimeScale)
    {
        g_Mat02.SetFloat("_TimeScale", fTimeScale);
        g_Mat03.SetFloat("_TimeScale", fTimeScale);
        g_Mat04.SetFloat("_TimeScale", fTimeScale);
    }
}
