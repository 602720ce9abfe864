/*
 * Static helpers for the game: float thresholds, distances and clamps, signed angles between
 * directions, a name search through a transform hierarchy, and creation of a sound-effect instance
 * from a prefab.
 */
using UnityEngine;

public static class Common {

    /// <summary>
    /// 剔除小於lowest的數值，並回傳value
    /// </summary>
    public static float Exceed(float lowest ,float value) {

        // Returns the value unchanged only if it reaches lowest. For example, Exceed(0.5f, 0.3f)
        // gives 0, while Exceed(0.5f, 0.7f) gives 0.7.
        if (value >= lowest) {
            return value;
        }

        return 0;
    }

    /// <summary>
    /// 取得相對位置
    /// </summary>
    public static float Gap(float a, float b) {
	    
        // Both branches give the absolute difference, so Gap(2, 5) and Gap(5, 2) both return 3.
        if (a > b) {
            return Mathf.Abs(a - b);
        }
        else if (a < b) {
            return Mathf.Abs(b - a);
        }
        else {
            return 0f;
        }
    }

    /// <summary>
    /// 取得最大值與最小值之間的數值，如果數值大於最大值返回最大值，如果數值小於最小值回傳最小值
    /// </summary>
    public static float Clamp(float fVal, float fMin, float fMax) {
        float val = fVal;

        // The minimum is checked first, so if fMin is above fMax, any value below fMin still
        // returns fMin.
        if (val < fMin) {
            val = fMin;
        } else if (val > fMax) {
            val = fMax;
        }

        return val;
    }


    /// <summary>
    /// 取得XZ平面上(繞Y軸)，兩向量間的角度差
    /// </summary>
    public static float YAxisDegreeBetween2Vector(Vector3 fromDir, Vector3 toDir) {

        fromDir.Normalize();
        toDir.Normalize();

        // The heading is measured from +Z toward +X in degrees. DeltaAngle returns the signed turn
        // in -180..180. For example, from (0,0,1) to (1,0,0) the result is 90.
        float start = Mathf.Atan2(fromDir.x, fromDir.z) * 180 / Mathf.PI;
        float end = Mathf.Atan2(toDir.x, toDir.z) * 180 / Mathf.PI;

        return Mathf.DeltaAngle(start, end);
    }

    /// <summary>
    /// 取得兩向量與Y軸夾角的角度差
    /// </summary>
    public static float XAxisDegreeBetween2Vector(Vector3 fromDir, Vector3 toDir) {
        fromDir.Normalize();
        toDir.Normalize();

        // Each angle is measured from +Y, with 0 straight up and 180 straight down, and the result
        // is negated. For example, from (0,1,0) to (0,0,1) the result is -90.
        float start = Mathf.Atan2((new Vector2(fromDir.x, fromDir.z)).magnitude, fromDir.y) * 180 / Mathf.PI;
        float end = Mathf.Atan2((new Vector2(toDir.x, toDir.z)).magnitude, toDir.y) * 180 / Mathf.PI;

        return 0f - Mathf.DeltaAngle(start, end);
    }

    /// <summary>
    /// 取得物件
    /// </summary>
    public static Transform FindChild(Transform check, string name) {

        // The search includes check itself and returns the first name match in traversal order, or
        // null if none matches.
        Transform[] AllChild = check.GetComponentsInChildren<Transform>();
 
        for (int i = 0; i < AllChild.Length; i++) {

            if (AllChild[i].name == name) {
                return AllChild[i];
            }
        }

        return null;
    }

    public static SoundEffect GetSoundEffectOfPrefabs(GameObject Source, Transform Parent) {

        if (Source == null) {
            return null;
        }

        // The new instance is parented and placed at Parent before InidData is called. If it lacks
        // a SoundEffect, null is returned but the instance stays in the scene.
        GameObject SoundEffectobj = Object.Instantiate(Source) as GameObject;
        SoundEffectobj.transform.parent = Parent;
        SoundEffectobj.transform.position = Parent.position;

        SoundEffect SEff = SoundEffectobj.GetComponent<SoundEffect>();
        if (SEff == null) {
            Debug.LogError("找不到聲音元件t : " + Source.name);
            return null;
        }

        SEff.InidData();

        return SEff;
    }
}
