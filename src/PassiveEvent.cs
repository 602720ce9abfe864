/*
 * Base component for passive scene events: it holds the event type set on the component and the
 * SceneManager passed to InitData for subclasses.
 */
using UnityEngine;
public class PassiveEvent : MonoBehaviour 
{
	public enum PassiveEventType
	{
		Null,
		Item,
        SavePoint,
        Prompt,
    }
    protected SceneManager g_SM;
    public PassiveEventType EventType;    

    protected virtual void Start()
    {
    }
    public virtual void InitData( SceneManager SM )
    {
        g_SM = SM;
    }
	protected virtual void Update () 
	{
	}
	
	public PassiveEventType GetEventType()
	{
		return EventType;
	}
}
