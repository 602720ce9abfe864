/*
 * Tracks enemies around its owner and picks one to face. Start stores the owner and creates the
 * target list, so it must run before any other call. Each Update adds colliders tagged Enemy on
 * the Character layer within the radius, then drops entries that have left it. FindNear records
 * the entry closest in angle to a direction. GetTargetDirection turns an explicit lock target, or
 * that entry, into a flat unit vector, and GetLockTarget falls back to the nearest listed entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoLock
{
	Transform g_This;
	List< Transform > g_TargetList;
	Transform g_LockTarget;
	float g_Radius = 10.0f;
	/// <summary>
	/// Exclusive upper bound in degrees for FindNear, so a target at exactly 45 degrees is never
	/// chosen.
	/// </summary>
	float g_Angle = 45.0f;
	/// <summary>
	/// Index into g_TargetList, or -1 for none. Only FindNear sets it, so a later Update that
	/// removes entries can shift which entry it points at.
	/// </summary>
	int g_NearID = -1;

	public AutoLock ()
	{}

	/*==============================================================*/
	//初始化
	//args1:　傳入執行者的Transform資訊
	/*==============================================================*/
	public void Start ( Transform This )
	{ 
		if ( ( g_This = This ) == null )
		{
			Debug.Log ( "錯誤" );
		}

		// 初始化
		g_TargetList = new List< Transform > ();
		g_LockTarget = null;
	}
	
	/*==============================================================*/
	//進入偵測範圍
	/*==============================================================*/
	void TargetEnter ()
	{
		//假如沒有半徑
		if ( g_Radius <= 0 )
		{
			return;
		}

		Collider[] ObjInRound;
		LayerMask Allthing = 1<<LayerMask.NameToLayer ( "Character" );
		ObjInRound = Physics.OverlapSphere ( g_This.position, g_Radius, Allthing ) ;

		//偵測此範圍是否有接觸
		if ( ObjInRound.Length > 0 )
		{
			for ( int i = 0;i  < ObjInRound.Length; i++ )
			{
				//假如此碰物是敵人　且　沒有存過
				if ( ObjInRound[i].tag == "Enemy"  && !g_TargetList.Contains ( ObjInRound[i].transform ) )
				{
					g_TargetList.Add ( ObjInRound[i].transform );
				}
			}
		}
	}
	
	/*==============================================================*/
	//離開偵測範圍
	/*==============================================================*/
	void TargetExit ()
	{
		//當偵測目標列表有目標時
		if ( g_TargetList.Count > 0 )
		{
			for ( int i = 0; i < g_TargetList.Count; i++ )
			{
				// After removing a destroyed or inactive entry the pass ends, so only one such
				// entry goes per call and the later entries wait for the next Update.
				if ( ( g_TargetList[i] == null ) || ( !g_TargetList[i].gameObject.activeSelf ))
				{
					g_TargetList.RemoveAt ( i );
					return;
				}
				//超出階層範圍或半徑時
				if ( Vector3.Distance ( g_This.position, g_TargetList[i].transform.position ) > g_Radius )
				{
					//從列表中移除
					g_TargetList.RemoveAt ( i );
					// Stepping back re-checks the slot that the removal shifted the next entry
					// into.
					i--;
				}
			}
		}
	}
	
	/*==============================================================*/
	//掃描範圍
	/*==============================================================*/
	public void Update ()
	{
		// TargetEnter tests collider overlap but TargetExit tests centre distance. A large enemy
		// whose collider reaches the sphere while its centre lies beyond the radius is therefore
		// added and removed again within the same Update.
		TargetEnter();
		TargetExit();
	}
	
	/*==============================================================*/
	//尋找目標
	//args1：目標的方向
	/*==============================================================*/
	public void FindNear ( Vector3 Direction )
	{
		//當偵測列表中有目標時
		if ( g_TargetList.Count > 0 )
		{
			//索敵目標角度暫存，預設為設定傳入定值
			float TargetAngle = g_Angle;
			g_NearID = -1;
			
			//搜尋偵測列表中所有目標
			for ( int i = 0; i < g_TargetList.Count; i++ )
			{
				if ( g_TargetList[i] == null )
				{
					continue;
				}

				//移動方向與目標方向的向量差
				Vector3 TargetDirection = g_TargetList[i].position - g_This.position;
				TargetDirection.Normalize ();
				
				//搜尋目標丟失
				//	假如目標與搜尋的向量差大於最小角度
				//	中斷搜尋此次的結果
				float fAngle = Vector3.Angle ( Direction, TargetDirection );
				// Example: with targets at 30 and 20 degrees, the first beats the 45 bound and
				// lowers it to 30, then the second beats 30 and wins.
				if ( fAngle >= TargetAngle )
				{
					continue;
				}
				
				//較小向量差
				TargetAngle = fAngle;
				g_NearID = i;
			}
		}
		else
		{
			g_NearID = -1;
		}
	}

	/*==============================================================*/
	//取得鎖定目標
	/*==============================================================*/
	public Transform GetLockTarget ()
	{
		if ( g_LockTarget == null )
		{
			Transform NearTarget = null;
			// The starting bound of 100 exceeds the detection radius, so any listed entry can win.
			// The result is returned but not stored as the lock target.
			float TargetDistance = 100f;
			for ( int i = 0; i < g_TargetList.Count; i++ )
			{
				if ( g_TargetList[i] == null )
				{
					continue;
				}

				float distance = Vector3.Distance ( g_This.position, g_TargetList[i].position );
				if ( distance < TargetDistance )
				{
					TargetDistance = distance;
					NearTarget = g_TargetList[i];
				}
			}

			return NearTarget;
		}
		
		return g_LockTarget;
	}
	
	/*==============================================================*/
	//取得目標方向
	/*==============================================================*/
	public Vector3 GetTargetDirection ()
	{
		// 假如鎖定目標為空的
		if ( g_LockTarget == null )
		{
			//假如有附近的目標
			if ( g_NearID != -1 && g_NearID < g_TargetList.Count )
			{
				if ( g_TargetList[g_NearID] == null )
				{
					return Vector3.zero;
				}

				Vector3 Direct = g_TargetList[g_NearID].position - g_This.position;
				// Zeroing y before Normalize gives a horizontal unit vector, and a target straight
				// above or below gives a zero vector.
				Direct.y = 0;
				Direct.Normalize ();
				return Direct;
			}
			
			//無
			return Vector3.zero;
		}

		//有鎖定目標
		Vector3 Direction = g_LockTarget.position - g_This.position;
		Direction.y = 0;
		Direction.Normalize ();
		return Direction;
	}
	
	/*==============================================================*/
	//設定鎖定目標
	/*==============================================================*/
	public void SetLockTarget ( Transform Target )
	{
		g_LockTarget = Target;
	}
	
	/*==============================================================*/
	//取得是否鎖定目標
	/*==============================================================*/
	public bool GetIsLockTarget ()
	{
		if ( g_LockTarget == null )
		{
			return false;
		}
		
		return true;
	}
}
