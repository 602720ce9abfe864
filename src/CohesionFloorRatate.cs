/*
 * Spins the object about its local Z axis at RotateSpeed degrees per second of player time,
 * stopping while IsRotate is cleared or the player clock is paused.
 */
using UnityEngine;

public class CohesionFloorRatate : MonoBehaviour {

    #region 變數

    public float RotateSpeed = 10f;
    public bool IsRotate = true;

    SceneManager g_SM;

    #endregion

    #region 主程式


    // Use this for initialization
    void Start () {
        g_SM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();
    }
	
	// Update is called once per frame
	void Update () {
        if(!IsRotate)
        {
            return;
        }

        float deltaTime = g_SM.GetPlayerDeltaTime();
        if(deltaTime <= 0)
        {
            return;
        }

        // At 10 and a 0.02 s frame this is 0.2 degrees.
        float fZ = RotateSpeed * deltaTime;
        transform.Rotate(0, 0, fZ);

    }

    #endregion


    #region 測試區


    


    #endregion
}
