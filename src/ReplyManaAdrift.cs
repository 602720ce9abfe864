/*
 * Spins the object about its local up axis at 30 degrees per second and bobs it 0.25 units around
 * its start position. It uses the scene's world delta time once InitData supplies the manager.
 */
using UnityEngine;

public class ReplyManaAdrift : MonoBehaviour 
{
    private SceneManager g_SM;

    private Vector3 g_v3Original;
    private float g_fYSin;
    private float g_fSpeed = 30f;

	void Start () 
    {
        g_v3Original = transform.position;
        g_fYSin = 0f;
	}

    public void InitData(SceneManager SM)
    {
        g_SM = SM;
    }
	
	void Update () 
    {
        float DeltaTime;

        if (g_SM != null)
        {
            DeltaTime = g_SM.GetWorldDeltaTime();
        }
        else
        {
            DeltaTime = Time.deltaTime;
        }

        // A paused world with zero delta freezes the motion.
        if (DeltaTime <= 0f)
        {
            return;
        }

        transform.Rotate(Vector3.up, g_fSpeed * DeltaTime);

        g_fYSin += DeltaTime;
        transform.position = g_v3Original + new Vector3(0f, Mathf.Sin(g_fYSin) * 0.25f, 0f);
	}
}
