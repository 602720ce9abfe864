/*
 * Logs, every frame, the screen-space distance between this object and the screen center, using
 * the camera taken in Start from the object tagged SceneManager.
 */
using UnityEngine;

public class Pos : MonoBehaviour {

    private Camera g_Camera;
    private Vector3 g_v3Center;
    void Start()
    {
        g_v3Center = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

        GameObject SceneManager = GameObject.FindGameObjectWithTag("SceneManager");

        if (SceneManager != null)
        {
            g_Camera = SceneManager.GetComponent<SceneManager>().GetCameraComponent();
        }
    }

	// Update is called once per frame
	void Update () {
        Debug.Log(Vector3.Distance(g_Camera.WorldToScreenPoint(transform.position),g_v3Center));
	}
}
