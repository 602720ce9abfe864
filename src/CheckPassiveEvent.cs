/*
 * Finds the nearest collider on the PassiveEvent layer within 0.8 units of the owner and reports
 * its PassiveEvent type. InitData must set the owner first, and FindPassiveEvent must run before
 * GetEventType or GetEventObject reads its result.
 */
using UnityEngine;

public class CheckPassiveEvent
{
	private Transform g_This;				//自身
	private Transform g_NearEvent;			//附近事件
	private PassiveEvent g_PE;				//附近事件腳本
	private int g_iEventID;					//事件ID
	private const float g_fFindRadius = 0.8f;	//搜尋半徑

	public CheckPassiveEvent ()
	{}

	public void InitData ( Transform This )
	{
		g_This = This;
	}


	public void FindPassiveEvent ()
	{
		LayerMask Allthing = 1<<LayerMask.NameToLayer ( "PassiveEvent" );
		Collider [] ObjInRound = Physics.OverlapSphere ( g_This.position, g_fFindRadius, Allthing ) ;

		g_NearEvent = null;
		// Hits are ranked by the distance to their transform, and this bound excludes only
		// transforms 100 or more units away.
		float fNearEvent = 100f;
		for ( int i = 0; i < ObjInRound.Length; i++ )
		{
			Transform Obj = ObjInRound [i].transform;
			float Distance = Vector3.Distance (g_This.position, Obj.position );

			if ( Distance < fNearEvent )
			{
				g_NearEvent = Obj;
				fNearEvent = Distance;
			}
		}

		if ( g_NearEvent != null )
		{
			// The component lookup is repeated only when the nearest object changes, compared by
			// instance ID, and -1 marks no event.
			if ( g_iEventID != g_NearEvent.GetInstanceID () )
			{
				g_PE = g_NearEvent.GetComponent<PassiveEvent> ();
				g_iEventID = g_NearEvent.GetInstanceID ();
			}
		}
		else
		{
			g_PE = null;
			g_iEventID = -1;
		}
	}

	//清除搜尋
	public void StopFind ()
	{
		g_PE = null;
		g_iEventID = -1;
		g_NearEvent = null;
	}

	//取得事件運作類型
	public PassiveEvent.PassiveEventType GetEventType ()
	{
		//假如沒有找到事件
		if ( g_iEventID == -1 )
		{
			//無事件
			return PassiveEvent.PassiveEventType.Null;
		}

		//假如事件腳本為空的
		if ( g_PE == null )
		{
			//無事件
			return PassiveEvent.PassiveEventType.Null;
		}

		return g_PE.GetEventType ();
	}

	//取得附近事件物件
	public Transform GetEventObject ()
	{
		return g_NearEvent;
	}
}
