using UnityEngine;

public class Demo_Animator_CatShort : MonoBehaviour {
private Animator anim ;
public bool rot ;
public int size = 10 ;
private int i ;
private Vector3 startpose ;


	// Use this for initialization
	void Start () {
	anim = GetComponent<Animator>();
	startpose = transform.position ;
	}
	
	// Update is called once per frame
	void Update () {
	
	if(rot)
	  transform.Rotate(0,50*Time.deltaTime,0);
	  
	anim.SetInteger("number",i);
	
	}
	
    /// <summary>
    /// Steps the animator's "number" parameter and snaps the model back to its start position,
    /// since the previous animation may have moved it.
    /// </summary>
    public void NextAnimation() 
	{
    		i++ ;
    		// Stepping past size wraps to zero.
    		if(i>size)
      		i=0;
      		
    		transform.position= startpose;
	}
	
    public void BackAnimation()
	{
     	i-- ;
    		// Stepping below zero wraps to size.
    		if(i<0)
      		i=size ;
    		transform.position= startpose ;
	}
}
