/*
 * Holds eight movement speeds for a character, read once by Load from a resource through
 * FileController and returned unchanged by the getters. Each call to Load creates a new
 * FileController and rereads every value.
 */
using UnityEngine;

public class CharacterData
{
	//角色資料
	private FileController g_Data;
	private float g_fWalkSpeed;
	private float g_fRunSpeed;
	private float g_fDashSpeed;
	private float g_fAimSpeed;
	private float g_fShotSpeed;
	private float g_fDodgeSpeedF;
	private float g_fDodgeSpeedB;
	private float g_fDashAttackSpeed;

	public CharacterData ()
	{
	}


	//**********
	//讀取資料
	//**********
	public void Load ( string sPath )
	{
		//讀取暫存資料
		g_Data = new FileController ();
		// A failed load is logged and the speeds stay 0.
		if ( !g_Data.LoadResources ( sPath ) )
		{
			Debug.LogError ( "無法角色資料:" + sPath );
			return;
		}

		// Seven speeds come from the index pairs (1,0) through (1,6), and the dash attack speed
		// alone comes from (3,0).
		g_fWalkSpeed = g_Data.getFloat(1, 0);//指定取得檔案資料的某個數值
		g_fRunSpeed = g_Data.getFloat(1, 1);//指定取得檔案資料的某個數值
		g_fDashSpeed = g_Data.getFloat(1, 2);//指定取得檔案資料的某個數值
		g_fAimSpeed = g_Data.getFloat(1, 3);//指定取得檔案資料的某個數值
		g_fShotSpeed = g_Data.getFloat(1, 4);//指定取得檔案資料的某個數值
		g_fDodgeSpeedF = g_Data.getFloat(1, 5);//指定取得檔案資料的某個數值
		g_fDodgeSpeedB = g_Data.getFloat(1, 6);//指定取得檔案資料的某個數值
		g_fDashAttackSpeed = g_Data.getFloat( 3, 0);//指定取得檔案資料的某個數值
	}

	//**********
	//取回資料
	//**********
	public float GetWalkSpeed ()
	{
		return g_fWalkSpeed;
	}

	public float GetRunSpeed ()
	{
		return g_fRunSpeed;
	}

	public float GetDashSpeed ()
	{
		return g_fDashSpeed;
	}

	public float GetAimSpeed ()
	{
		return g_fAimSpeed;
	}

	public float GetShotSpeed ()
	{
		return g_fShotSpeed;
	}

	public float GetDodgeSpeedF ()
	{
		return g_fDodgeSpeedF;
	}

	public float GetDodgeSpeedB ()
	{
		return g_fDodgeSpeedB;
	}

	public float GetDashAttackSpeed ()
	{
		return g_fDashAttackSpeed;
	}
}
