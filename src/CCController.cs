/*
 * Swaps a CharacterController between its original shape and two alternative lying shapes. Start
 * records the controller's current center, radius and height as the original and sets both lying
 * shapes to the given values. Start02 can then replace the second shape, and SetLie and
 * SetOriginal apply a shape.
 */
using UnityEngine;

public class CCController {
    Transform g_This;
    CharacterController g_CC;
    Vector3 g_v3OCenter;
    Vector3 g_v3LieCenter;
    Vector3 g_v3LieCenter02;
    float g_fORadius;
    float g_fLieRadius;
    float g_fLieRadius02;
    float g_fOHeight;
    float g_fLieHeight;
    float g_fLieHeight02;
    bool g_bEnable = false;
    

	public void Start(SceneManager SM, Transform This, Vector3 v3Center, float fRadius, float fHeight) {
        g_This = This;
        g_CC = g_This.GetComponent<CharacterController>();
        g_v3OCenter = g_CC.center;
        g_fORadius = g_CC.radius;
        g_fOHeight = g_CC.height;
        g_v3LieCenter = g_v3LieCenter02 = v3Center;
        g_fLieRadius = g_fLieRadius02 = fRadius;
        g_fLieHeight = g_fLieHeight02 = fHeight;
    }

    public void Start02(Vector3 v3Center, float fRadius, float fHeight)
    {
        g_v3LieCenter02 = v3Center;
        g_fLieRadius02 = fRadius;
        g_fLieHeight02 = fHeight;
    }

    /// <summary>
    /// ID 0 applies the first lying shape; any other value applies the second.
    /// </summary>
    public void SetLie(int ID = 0)
    {
        if (ID == 0)
        {
            g_CC.center = g_v3LieCenter;
            g_CC.radius = g_fLieRadius;
            g_CC.height = g_fLieHeight;
        }
        else
        {
            g_CC.center = g_v3LieCenter02;
            g_CC.radius = g_fLieRadius02;
            g_CC.height = g_fLieHeight02;
        }
        
    }

    public void SetOriginal()
    {
        g_CC.center = g_v3OCenter;
        g_CC.radius = g_fORadius;
        g_CC.height = g_fOHeight;
    }

    public void SetEnable(bool bEnable)
    {
        // Keeps the cached flag and the controller's enabled state the same.
        g_CC.enabled = g_bEnable = bEnable;
    }
    public bool GetEnable()
    {
        return g_bEnable;
    }

}
