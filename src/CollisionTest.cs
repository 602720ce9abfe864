/*
 * Each frame sweeps a box 0.1 units forward, placing sub on a hit point, or on this object when
 * nothing is hit.
 */
using UnityEngine;

public class CollisionTest : MonoBehaviour 
{
    public Transform sub;

	void Start () 
    {
	    
	}

    void Update()
    {
        RaycastHit[] hitObjects = Physics.BoxCastAll(transform.position, transform.localScale, transform.forward,transform.rotation,0.1f);
        if (hitObjects.Length > 0)
        {
            for (int i = 0; i < hitObjects.Length; ++i)
            {
                // The last hit in the array wins.
                sub.position = hitObjects[i].point;
                Debug.Log(hitObjects[i].point);
            }
        }
        else
        {
            sub.position = transform.position;
        }
    }
}
