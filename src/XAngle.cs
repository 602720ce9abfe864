using UnityEngine;

public class XAngle : MonoBehaviour {

    public Transform A;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        // Logs the X-axis angle between A's forward and this object's forward each frame.
        Debug.Log(Common.XAxisDegreeBetween2Vector(A.forward, transform.forward));
	}
}
