using UnityEngine;

public class abc : MonoBehaviour {
public int[] bb;
/// <summary>
/// Unity does not serialize multidimensional arrays, so this never appears in the Inspector.
/// </summary>
public int[,] aa;
	//use this for initialization
	void Start () {
	}
	
	//update is called once per frame
	void Update () {

	}

}
