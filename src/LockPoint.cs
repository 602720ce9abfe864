using UnityEngine;

public class LockPoint : MonoBehaviour
{
	private bool g_bLockEnable;
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	//---------------------------------------鎖定點屬性---------------------------------------//
	public void SetLockEnable(bool bEnable)
	{
		// Read by EnemysManage each sort; a false value clears the locked-in state of this point.
		g_bLockEnable = bEnable;
	}
	public bool GetLockEnable()
	{
		return g_bLockEnable;
	}
	public Transform GetTransform()
	{
		return transform;
	}
}
