/*
 * Offsets a transform with an oscillation that either decays or loops. Start binds the transform
 * and, with bOriginalPos, captures its local position; SetShake or SetRandomShake then arms a
 * shake, and the owner calls Update each frame. Update scales a cosine wave by magnitude and
 * fade-in and turns it into an offset, either along the set direction or along a phase-driven
 * random direction. It then adds the offset to the world position, or places the object at the
 * captured local position plus the offset. A looping shake keeps its full time until SetStopLoop
 * lets it decay.
 */
using UnityEngine;

public class Shake  // 震動函式類別
{
    // 震動物件
    private Transform g_ShakeObj;
    //設定抖動方向
    private Vector3 g_v3SetDirection;
    //設定抖動波幅大小
    private float g_fSetMagnitude;
    //設定抖動粗糙度
    private float g_fSetRoughness;
    //設定震動淡出時間;
    private float g_fSetFadeOutTime;
    //設定震動淡入時間(不能超過總時間)
    private float g_fSetFadeInTime;
    //震動淡出時間
    private float g_fFadeOutTime;
    //震動淡入時間
    private float g_fFadeInTime;
    //是否開啟隨機行走
    private bool g_bRandom;
    //隨機用亂數
    private float g_fRandom;
    //是否以原本座標為中心震動
    private bool g_bOriginalPos;
    //起始座標
    private Vector3 g_v3OriginalPos;
    //是否迴圈
    private bool g_bLoop;
    public Shake() { }

    // 設定震動物件，如果傳入false，震動以自己目前座標為中心，反之震動以起始座標為中心
    public void Start(Transform ShakeObj, bool bOriginalPos = false)
    {
        g_ShakeObj = ShakeObj;

        if (g_ShakeObj == null) { Debug.LogError("錯誤"); }

        g_v3SetDirection = Vector3.zero;

        // A zero remaining time keeps Update idle until a shake is set.
        g_fSetMagnitude = g_fSetRoughness = g_fSetFadeOutTime = g_fFadeOutTime = g_fSetFadeInTime = g_fFadeInTime = 0.0f;

        g_bOriginalPos = bOriginalPos;

        // The base is captured only here, so while shaking around it, later moves of the object
        // are overwritten.
        if (g_bOriginalPos)
            g_v3OriginalPos = g_ShakeObj.localPosition;
    }

    // 設定震動  // 参数(方向, 波幅大小, 粗糙度, 震動時間, 淡入時間)
    public void SetShake(Vector3 Direction, float fMagnitude, float fRoughness, float fFadeOutTime, float fFadeInTime = 0, bool bLoop = false)
    {
        g_bRandom = false;

        // Normalizing means only fMagnitude sets the amplitude.
        Direction.Normalize();
        g_v3SetDirection = Direction;

        g_fSetMagnitude = fMagnitude;      //震幅
        g_fSetRoughness = fRoughness;      //頻率

        g_fSetFadeOutTime = g_fFadeOutTime = fFadeOutTime;

        g_fSetFadeInTime = g_fFadeInTime = fFadeInTime;

        g_bLoop = bLoop;
    }

    //隨機震動
    public void SetRandomShake(float fMagnitude, float fRoughness, float fFadeOutTime, float fFadeInTime = 0, bool bLoop = false)
    {
        g_bRandom = true;
        // Random phase between 0 and π that shapes the random direction in Update.
        g_fRandom = Random.Range(0, Mathf.PI);

        g_fSetMagnitude = fMagnitude;      //震幅
        g_fSetRoughness = fRoughness;      //頻率

        g_fSetFadeOutTime = g_fFadeOutTime = fFadeOutTime;

        g_fSetFadeInTime = g_fFadeInTime = fFadeInTime;

        g_bLoop = bLoop;
    }

    //關閉循環
    public void SetStopLoop()
    {
        g_bLoop = false;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        // The shake runs only while more than 0.001 seconds remain.
        if (g_fFadeOutTime > 0.001f && g_ShakeObj != null)
        {

            float fTmp = Time.deltaTime;

            //淡入值
            float fFadeInTmp;
            // The fade-in ratio climbs from 0 to 1 over the fade-in time; with no fade-in it is 1
            // at once.
            if (g_fSetFadeInTime > 0)
                fFadeInTmp = g_fFadeInTime / g_fSetFadeInTime;
            else
                fFadeInTmp = 1.0f;

            float f = 0;  //最後時間值
            float fCos;   //震動波

            //震幅強度值
            float f2;

            //非循環的震動
            if (!g_bLoop)
            {
                // f falls from 1 toward 0, shrinking both the amplitude and the phase. Example:
                // magnitude 2, roughness 4 and f 0.5 give cos(2π) = 1 and an offset of 1 at full
                // fade-in.
                f = g_fFadeOutTime / g_fSetFadeOutTime;
                fCos = Mathf.Cos(f * g_fSetRoughness * Mathf.PI);
                f2 = g_fSetMagnitude * f * fCos * fFadeInTmp;
            }
            //可循環的震動
            else
            {
                // Looping uses game time, and roughness enters twice, so the phase is Time.time ×
                // roughness² × π.
                f = Time.time * g_fSetRoughness;
                fCos = Mathf.Cos(f * g_fSetRoughness * Mathf.PI);
                f2 = g_fSetMagnitude * fCos * fFadeInTmp;
            }

            //偏移量
            Vector3 v3Tmp;
            if (!g_bRandom)
                v3Tmp = g_v3SetDirection * f2;
            else
            {
                // x and y turn with f, while z is the fixed random phase. The vector is
                // normalized, then scaled by f2.
                v3Tmp = new Vector3(Mathf.Sin(f * g_fSetRoughness * g_fRandom), Mathf.Cos(f * g_fSetRoughness * g_fRandom), g_fRandom);
                v3Tmp.Normalize();
                v3Tmp *= f2;
            }

            //是否已起始座標為中心震動
            if (!g_bOriginalPos)
                g_ShakeObj.position += v3Tmp;
            else
                g_ShakeObj.localPosition = g_v3OriginalPos + v3Tmp;

            //淡出時間
            if (!g_bLoop)
                g_fFadeOutTime = Mathf.Lerp(g_fFadeOutTime, 0, fTmp / g_fSetFadeOutTime * 4);

            //淡入時間
            if (g_fFadeInTime < g_fSetFadeInTime)
            {
                // Clamped so the fade-in ratio never exceeds 1.
                g_fFadeInTime += fTmp;

                if (g_fFadeInTime > g_fSetFadeInTime)
                    g_fFadeInTime = g_fSetFadeInTime;
            }
        }
    }  
}
