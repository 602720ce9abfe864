/*
 * SaveData keeps all saved progress in static fields and writes them with BinaryWriter to
 * Save/SaveNN.dat under the data path, one file per slot from 1 to 99. NewFile writes a fresh
 * record of defaults, DemoCompletedNewFile resets level and save point while carrying the current
 * stats and items, Save writes the current state plus scene items and treasure-box flags, and Load
 * reads a record back into the same fields. Every writer must emit fields in exactly the order
 * Load reads them. SaveSystem, placed in a scene, gathers the save point, inventory and treasure
 * boxes into SaveData before saving, and starts a load from slot data left in PlayerPrefs.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Holds one slot's data at a time. NewFile, DemoCompletedNewFile and Load all overwrite
/// iFileNumber, Load even when it then fails, so a later Save writes to whichever slot was touched
/// last.
/// </summary>
public static class SaveData {
	#region Inspector
	/// <summary>
	/// Written first in every file. Load rejects any file whose leading string differs, so any
	/// change to the field order below needs a new value here.
	/// </summary>
	private const string sVersion = "Save_V0012";

	public static int iFileNumber = 0;//存檔編號
	public static bool bFileDelete = false;//檔案是否刪除

	public static int iLevelNumber;//關卡自號
	public static int iSavePointNumber;//Point -1為loading點(Scene1:loading點) 
	public static int iDifficulty = 0;//難度(0=簡單,1=普通,2=困難)
	public static float fGameTime = 0;//遊戲時間

	public static int iSaveYearTime = 0;
	public static int iSaveMonthTime = 0;
	public static int iSaveDayTime = 0;
	public static int iSaveHourTime = 0;
	public static int iSaveMinuteTime = 0;
	public static int iSaveSecondTime = 0;

	public static bool bSkyJump = false;//天空跳
	public static bool bAbsorb = false;//吸收魔法
	public static bool bBear = false;//貓熊
	public static int iHPLevel = 0;//生命等級
	public static int iMPLevel = 0;//魔力等級
	public static int iSPLevel = 0;//體力上限等級
	public static int iStrength = 0;//力量等級
	public static int iDefense = 0;//防禦等級
	public static int iSpeed = 0;//速度等級
	public static int iMagicNull = 1;//空的魔法值　固定為1
	public static int iMagicIce = 0;//冰魔法等級
	public static int iMagicFire = 0;//火魔法等級
	public static int iMagicLightning = 0;//雷魔法等級

	public static int iItemSize = 4;//物品欄上限
	/// <summary>
	/// Null after NewFile. Save reads its Length, so LoadCharacterData or Load must fill it before
	/// Save runs.
	/// </summary>
	public static ItemManager.ItemType[] HoldItem;//物品欄
	public static int iMoney = 0;//貓幣

	public static bool bScriptEventMeetCat = false;//法爾科過城堡

	public static bool bLevelDemoCompleted = false;//試玩完成度
	public static bool bAllLevelCompleted = false;//完成度

	/// <summary>
	/// One loose item in the scene: its type and world position, as Save records them for every
	/// object tagged Item.
	/// </summary>
	public struct SceneItem {
		public ItemManager.ItemType Type;
		public Vector3 Position;
	}
	/// <summary>
	/// Filled only by Load, and null whenever the file lists no scene items.
	/// </summary>
	public static List<SceneItem> SceneItemList = null;
	/// <summary>
	/// Entry i is true when SaveSystem.SaveTreasureBox[i] was open at the last gather; null stands
	/// for no boxes.
	/// </summary>
	public static bool[] bSaveTreasureBox;
	#endregion

	/// <summary>
	/// Starts slot FileNumber with default progress. Each statement writes a default to the file
	/// and assigns it to the matching static field, so memory matches the new file. Returns false
	/// only for a slot outside 1 to 99.
	/// </summary>
	public static bool NewFile( int FileNumber, int Difficulty ) {
		#region check
		if( FileNumber <= 0 || FileNumber > 99 ) {
			Debug.LogError( "存檔編號錯誤" );
			return false;
		}
		#endregion

		iFileNumber = FileNumber;
		string sPath;
		// The two digits give a fixed-width name: slot 7 becomes Save07.dat and slot 42 becomes
		// Save42.dat. The Save folder must already exist, because File.Open does not create
		// folders.
		sPath = Application.dataPath + "/Save/Save" + ( iFileNumber / 10 ) + ( iFileNumber % 10 ) + ".dat";

		#region 檔案刪除
		FileInfo file = new System.IO.FileInfo( sPath );
		// A read-only file cannot be opened for writing, so the attribute is cleared first.
		if( file.Exists && ( file.Attributes & FileAttributes.ReadOnly ) == FileAttributes.ReadOnly ) {
			file.Attributes = FileAttributes.Normal;
		}
		#endregion

		#region SAVE
		// FileMode.Create truncates any existing file, so each write replaces the whole record.
		FileStream FileStream = File.Open( sPath, FileMode.Create, FileAccess.Write, FileShare.None );
		BinaryWriter BW = new BinaryWriter( FileStream );

		BW.Write( sVersion );
		BW.Write( bFileDelete = false );
		BW.Write( iLevelNumber = 1 );
		BW.Write( iSavePointNumber = -1 );
		BW.Write( iDifficulty = Difficulty );
		BW.Write( fGameTime = 0 );
		DateTime DT = DateTime.Now;
		BW.Write( iSaveYearTime = DT.Year );
		BW.Write( iSaveMonthTime = DT.Month );
		BW.Write( iSaveDayTime = DT.Day );
		BW.Write( iSaveHourTime = DT.Hour );
		BW.Write( iSaveMinuteTime = DT.Minute );
		BW.Write( iSaveSecondTime = DT.Second );
		BW.Write( bSkyJump = false );
		BW.Write( bAbsorb = false );
		BW.Write( bBear = false );
		BW.Write( iHPLevel = 0 );
		BW.Write( iMPLevel = 0 );
		BW.Write( iSPLevel = 0 );
		BW.Write( iStrength = 0 );
		BW.Write( iDefense = 0 );
		BW.Write( iSpeed = 0 );
		BW.Write( iMagicNull = 1 );
		BW.Write( iMagicIce = 0 );
		BW.Write( iMagicFire = 0 );
		BW.Write( iMagicLightning = 0 );
		BW.Write( iItemSize = 4 );
		//Item
		HoldItem = null;
		// The held-item block is a count followed by that many integers. Here it is eight
		// zero-valued entries, while HoldItem in memory is left null.
		BW.Write( 8 );
		for( int i = 0; i < 8; i++ ) {
			BW.Write( 0 );
		}
		BW.Write( iMoney = 0 );

		BW.Write( bScriptEventMeetCat = false );

		// On Easy the demo counts as completed from the start.
		if( iDifficulty == Defines.DIFFICULTY_EASY ) {
			BW.Write( bLevelDemoCompleted = true );//完成
		} else {
			BW.Write( bLevelDemoCompleted = false );//沒完成
		}
		BW.Write( bAllLevelCompleted = false );
		// Two zero counts close the record; Load reads them as no scene items and no treasure-box
		// flags.
		BW.Write( 0 );//場景TreasureBox長度
		bSaveTreasureBox = null;
		BW.Write( 0 );//Add數量
		BW.Close();
		FileStream.Close();
		#endregion

		return true;
	}


	/// <summary>
	/// Writes a new record for slot FileNumber that resets level, save point, difficulty and the
	/// meet-cat flag and marks the demo as completed. It keeps the current game time, abilities,
	/// stat levels, items and money from memory.
	/// </summary>
	public static bool DemoCompletedNewFile( int FileNumber, int Difficulty ) {
		#region check
		if( FileNumber <= 0 || FileNumber > 99 ) {
			Debug.LogError( "存檔編號錯誤" );
			return false;
		}
		#endregion

		iFileNumber = FileNumber;
		string sPath;
		sPath = Application.dataPath + "/Save/Save" + ( iFileNumber / 10 ) + ( iFileNumber % 10 ) + ".dat";

		#region 檔案刪除
		FileInfo file = new System.IO.FileInfo( sPath );
		if( ( file.Attributes & FileAttributes.ReadOnly ) == FileAttributes.ReadOnly ) {
			file.Attributes = FileAttributes.Normal;
		}
		#endregion

		#region SAVE
		FileStream FileStream = File.Open( sPath, FileMode.Create, FileAccess.Write, FileShare.None );
		BinaryWriter BW = new BinaryWriter( FileStream );

		BW.Write( sVersion );
		BW.Write( bFileDelete = false );
		BW.Write( iLevelNumber = 1 );
		BW.Write( iSavePointNumber = -1 );
		BW.Write( iDifficulty = Difficulty );
		BW.Write( fGameTime );
		DateTime DT = DateTime.Now;
		BW.Write( iSaveYearTime = DT.Year );
		BW.Write( iSaveMonthTime = DT.Month );
		BW.Write( iSaveDayTime = DT.Day );
		BW.Write( iSaveHourTime = DT.Hour );
		BW.Write( iSaveMinuteTime = DT.Minute );
		BW.Write( iSaveSecondTime = DT.Second );
		BW.Write( bSkyJump );
		BW.Write( bAbsorb );
		BW.Write( bBear );
		BW.Write( iHPLevel );
		BW.Write( iMPLevel );
		BW.Write( iSPLevel );
		BW.Write( iStrength );
		BW.Write( iDefense );
		BW.Write( iSpeed );
		BW.Write( iMagicNull );
		BW.Write( iMagicIce );
		BW.Write( iMagicFire );
		BW.Write( iMagicLightning );
		BW.Write( iItemSize );
		// Uses the current inventory when present; otherwise it writes the same eight zero entries
		// as NewFile.
		if( HoldItem != null ) {
			BW.Write( HoldItem.Length );
			for( int i = 0; i < HoldItem.Length; i++ ) {
				BW.Write( (int)HoldItem[i] );
			}
		} else {
			BW.Write( 8 );
			for( int i = 0; i < 8; i++ ) {
				BW.Write( 0 );
			}
		}
		BW.Write( iMoney );

		BW.Write( bScriptEventMeetCat = false );


		BW.Write( bLevelDemoCompleted = true );//完成
		BW.Write( bAllLevelCompleted = false );
		BW.Write( 0 );//場景TreasureBox長度
		bSaveTreasureBox = null;
		BW.Write( 0 );//Add數量
		BW.Close();
		FileStream.Close();
		#endregion

		return true;
	}


	/// <summary>
	/// Writes the current static state to slot iFileNumber and refreshes the timestamp. A true
	/// argument sets the matching completion flag before writing; false writes the stored flag
	/// unchanged, so Save can never clear one. For example, Save(true) after a Load that read false
	/// writes true and leaves it true in memory.
	/// </summary>
	public static bool Save( bool bDemoCompleted = false, bool bAllCompleted = false ) {
		#region check
		if( iFileNumber <= 0 || iFileNumber > 99 ) {
			Debug.LogError( "存檔編號錯誤" );
			return false;
		}
		#endregion

		string sPath;
		sPath = Application.dataPath + "/Save/Save" + ( iFileNumber / 10 ) + ( iFileNumber % 10 ) + ".dat";

		#region 檔案刪除
		FileInfo file = new System.IO.FileInfo( sPath );
		if( ( file.Attributes & FileAttributes.ReadOnly ) == FileAttributes.ReadOnly ) {
			file.Attributes = FileAttributes.Normal;
		}
		#endregion

		#region SAVE
		FileStream FileStream = File.Open( sPath, FileMode.Create, FileAccess.Write, FileShare.None );
		BinaryWriter BW = new BinaryWriter( FileStream );

		BW.Write( sVersion );
		BW.Write( bFileDelete );
		BW.Write( iLevelNumber );
		BW.Write( iSavePointNumber );
		BW.Write( iDifficulty );
		BW.Write( fGameTime );
		DateTime DT = DateTime.Now;
		// The timestamp fields are always replaced with the current local time at write, never
		// kept from the previous record.
		BW.Write( iSaveYearTime = DT.Year );
		BW.Write( iSaveMonthTime = DT.Month );
		BW.Write( iSaveDayTime = DT.Day );
		BW.Write( iSaveHourTime = DT.Hour );
		BW.Write( iSaveMinuteTime = DT.Minute );
		BW.Write( iSaveSecondTime = DT.Second );

		BW.Write( bSkyJump );
		BW.Write( bAbsorb );
		BW.Write( bBear );
		BW.Write( iHPLevel );
		BW.Write( iMPLevel );
		BW.Write( iSPLevel );
		BW.Write( iStrength );
		BW.Write( iDefense );
		BW.Write( iSpeed );
		BW.Write( iMagicNull );
		BW.Write( iMagicIce );
		BW.Write( iMagicFire );
		BW.Write( iMagicLightning );
		BW.Write( iItemSize );

		//Item
		BW.Write( HoldItem.Length );
		// HoldItem must be non-null here; LoadCharacterData or Load sets it.
		for( int i = 0; i < HoldItem.Length; i++ ) {
			BW.Write( (int)HoldItem[i] );
		}

		BW.Write( iMoney );

		BW.Write( bScriptEventMeetCat );


		if( bDemoCompleted ) {
			BW.Write( bLevelDemoCompleted = bDemoCompleted );
		} else {
			BW.Write( bLevelDemoCompleted );
		}

		if( bAllCompleted ) {
			BW.Write( bAllLevelCompleted = bAllCompleted );
		} else {
			BW.Write( bAllLevelCompleted );
		}


		// Every object tagged Item in the loaded scene is written as its type followed by its x, y
		// and z position, and each must carry an Item component.
		GameObject[] HoldItems = GameObject.FindGameObjectsWithTag( "Item" );
		BW.Write( HoldItems.Length );
		for( int i = 0; i < HoldItems.Length; i++ ) {
			BW.Write( (int)HoldItems[i].GetComponent<Item>().GetItemType() );
			Vector3 _SaveVector3 = HoldItems[i].transform.position;
			BW.Write( _SaveVector3.x );
			BW.Write( _SaveVector3.y );
			BW.Write( _SaveVector3.z );
		}

		// A null flag array is written as count 0, the same as an empty one.
		if( bSaveTreasureBox == null ) {
			BW.Write( 0 );//場景TreasureBox長度
		} else {
			BW.Write( bSaveTreasureBox.Length );//場景TreasureBox長度
			for( int i = 0; i < bSaveTreasureBox.Length; i++ ) {
				BW.Write( bSaveTreasureBox[i] );//Add數量
			}
		}

		BW.Close();
		FileStream.Close();
		#endregion

		return true;
	}

	/// <summary>
	/// Fills the static fields from slot FileNumber and returns true. It returns false for a bad
	/// slot, an empty or missing file, a different version string or a record marked deleted. On an
	/// early return, fields read before that point keep their new values and all later fields keep
	/// their earlier ones.
	/// </summary>
	public static bool Load( int FileNumber ) {
		#region check
		if( FileNumber <= 0 || FileNumber > 99 ) {
			Debug.LogError( "存檔編號錯誤:" + FileNumber );
			return false;
		}
		#endregion

		iFileNumber = FileNumber;
		string sPath;
		sPath = Application.dataPath + "/Save/Save" + ( iFileNumber / 10 ) + ( iFileNumber % 10 ) + ".dat";

		#region LOAD
		// OpenOrCreate turns a missing file into an empty one, which the length check below then
		// rejects.
		FileStream FileStream = File.Open( sPath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None );
		BinaryReader BR = new BinaryReader( FileStream );

		if( FileStream.Length <= 0 ) {//讀取失敗
			BR.Close();
			FileStream.Close();
			return false;
		}

		if( sVersion != BR.ReadString() ) {//版本不正確
			BR.Close();
			FileStream.Close();
			Debug.Log( "檔案讀取失敗 : 檔案版本不對" + sPath );
			return false;
		}

		// The deleted flag is stored in bFileDelete even when it stops the load.
		if( ( bFileDelete = BR.ReadBoolean() ) ) {//檔案已刪除
			BR.Close();
			FileStream.Close();
			return false;
		}
		iLevelNumber = BR.ReadInt32();
		iSavePointNumber = BR.ReadInt32();
		iDifficulty = BR.ReadInt32();
		fGameTime = BR.ReadSingle();
		iSaveYearTime = BR.ReadInt32();
		iSaveMonthTime = BR.ReadInt32();
		iSaveDayTime = BR.ReadInt32();
		iSaveHourTime = BR.ReadInt32();
		iSaveMinuteTime = BR.ReadInt32();
		iSaveSecondTime = BR.ReadInt32();

		bSkyJump = BR.ReadBoolean();
		bAbsorb = BR.ReadBoolean();
		bBear = BR.ReadBoolean();
		iHPLevel = BR.ReadInt32();
		iMPLevel = BR.ReadInt32();
		iSPLevel = BR.ReadInt32();
		iStrength = BR.ReadInt32();
		iDefense = BR.ReadInt32();
		iSpeed = BR.ReadInt32();
		iMagicNull = BR.ReadInt32();
		iMagicIce = BR.ReadInt32();
		iMagicFire = BR.ReadInt32();
		iMagicLightning = BR.ReadInt32();
		iItemSize = BR.ReadInt32();
		int i = BR.ReadInt32();
		// An existing HoldItem array is kept and only its first i entries are overwritten; a new
		// array is sized to the stored count.
		if( HoldItem == null )
			HoldItem = new ItemManager.ItemType[i];
		for( int a = 0; a < i; a++ ) {
			HoldItem[a] = (ItemManager.ItemType)BR.ReadInt32();
		}

		iMoney = BR.ReadInt32();

		bScriptEventMeetCat = BR.ReadBoolean();

		bLevelDemoCompleted = BR.ReadBoolean();
		bAllLevelCompleted = BR.ReadBoolean();

		// Each scene item is an int type followed by three floats, matching what Save writes.
		int iSceneItemCount = BR.ReadInt32();
		if( iSceneItemCount > 0 ) {
			SceneItemList = new List<SceneItem>();
			for( int k = 0; k < iSceneItemCount; k++ ) {
				SceneItem _SceneItem;
				_SceneItem.Type = (ItemManager.ItemType)BR.ReadInt32();
				_SceneItem.Position = new Vector3( BR.ReadSingle(), BR.ReadSingle(), BR.ReadSingle() );
				SceneItemList.Add( _SceneItem );
			}
		} else {
			SceneItemList = null;
		}

		// A count of zero leaves bSaveTreasureBox null rather than an empty array.
		int iSaveTreasureBoxCount = BR.ReadInt32();
		if( iSaveTreasureBoxCount > 0 ) {
			bSaveTreasureBox = new bool[iSaveTreasureBoxCount];
			for( int j = 0; j < bSaveTreasureBox.Length; j++ ) {
				bSaveTreasureBox[j] = BR.ReadBoolean();
			}
		} else {
			bSaveTreasureBox = null;
		}


		BR.Close();
		FileStream.Close();
		#endregion

		return true;
	}

	/// <summary>
	/// Same as Load(int) except that the folder root comes from sApplicationDataPath instead of
	/// Application.dataPath.
	/// </summary>
	public static bool Load( string sApplicationDataPath, int FileNumber ) {
		#region check
		if( FileNumber <= 0 || FileNumber > 99 ) {
			Debug.LogError( "存檔編號錯誤:" + FileNumber );
			return false;
		}
		#endregion

		iFileNumber = FileNumber;
		string sPath;
		sPath = sApplicationDataPath + "/Save/Save" + ( iFileNumber / 10 ) + ( iFileNumber % 10 ) + ".dat";

		#region LOAD
		FileStream FileStream = File.Open( sPath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None );
		BinaryReader BR = new BinaryReader( FileStream );

		if( FileStream.Length <= 0 ) {//讀取失敗
			BR.Close();
			FileStream.Close();
			return false;
		}

		if( sVersion != BR.ReadString() ) {//版本不正確
			BR.Close();
			FileStream.Close();
			Debug.Log( "檔案讀取失敗 : 檔案版本不對" + sPath );
			return false;
		}

		if( ( bFileDelete = BR.ReadBoolean() ) ) {//檔案已刪除
			BR.Close();
			FileStream.Close();
			return false;
		}
		iLevelNumber = BR.ReadInt32();
		iSavePointNumber = BR.ReadInt32();
		iDifficulty = BR.ReadInt32();
		fGameTime = BR.ReadSingle();
		iSaveYearTime = BR.ReadInt32();
		iSaveMonthTime = BR.ReadInt32();
		iSaveDayTime = BR.ReadInt32();
		iSaveHourTime = BR.ReadInt32();
		iSaveMinuteTime = BR.ReadInt32();
		iSaveSecondTime = BR.ReadInt32();

		bSkyJump = BR.ReadBoolean();
		bAbsorb = BR.ReadBoolean();
		bBear = BR.ReadBoolean();
		iHPLevel = BR.ReadInt32();
		iMPLevel = BR.ReadInt32();
		iSPLevel = BR.ReadInt32();
		iStrength = BR.ReadInt32();
		iDefense = BR.ReadInt32();
		iSpeed = BR.ReadInt32();
		iMagicNull = BR.ReadInt32();
		iMagicIce = BR.ReadInt32();
		iMagicFire = BR.ReadInt32();
		iMagicLightning = BR.ReadInt32();
		iItemSize = BR.ReadInt32();
		int i = BR.ReadInt32();
		if( HoldItem == null )
			HoldItem = new ItemManager.ItemType[i];
		for( int a = 0; a < i; a++ ) {
			HoldItem[a] = (ItemManager.ItemType)BR.ReadInt32();
		}

		iMoney = BR.ReadInt32();

		bScriptEventMeetCat = BR.ReadBoolean();

		bLevelDemoCompleted = BR.ReadBoolean();
		bAllLevelCompleted = BR.ReadBoolean();

		int iSceneItemCount = BR.ReadInt32();
		if( iSceneItemCount > 0 ) {
			SceneItemList = new List<SceneItem>();
			for( int k = 0; k < iSceneItemCount; k++ ) {
				SceneItem _SceneItem;
				_SceneItem.Type = (ItemManager.ItemType)BR.ReadInt32();
				_SceneItem.Position = new Vector3( BR.ReadSingle(), BR.ReadSingle(), BR.ReadSingle() );
				SceneItemList.Add( _SceneItem );
			}
		} else {
			SceneItemList = null;
		}

		int iSaveTreasureBoxCount = BR.ReadInt32();
		if( iSaveTreasureBoxCount > 0 ) {
			bSaveTreasureBox = new bool[iSaveTreasureBoxCount];
			for( int j = 0; j < bSaveTreasureBox.Length; j++ ) {
				bSaveTreasureBox[j] = BR.ReadBoolean();
			}
		} else {
			bSaveTreasureBox = null;
		}

		BR.Close();
		FileStream.Close();
		#endregion

		return true;
	}

	#region LevelNumber SceneName Transform
	/// <summary>
	/// Maps a level number to its scene. 0 and 1 have their own names, and every other number,
	/// including negative ones, falls through to Act02_01.
	/// </summary>
	public static string LevelNumberToSceneName( int LevelNumber ) {
		switch( LevelNumber ) {
			case 0:
				return "Title";
			case 1:
				return "Act01_02";
			default:
			case 2:
				return "Act02_01";
		}
	}

	/// <summary>
	/// Inverse of LevelNumberToSceneName for its three names. Any other name gives -1, which maps
	/// back to Act02_01.
	/// </summary>
	public static int SceneNameToLevelNumber( string SceneName ) {
		switch( SceneName ) {
			case "Title":
				return 0;
			case "Act01_02":
				return 1;
			case "Act02_01":
				return 2;
			default:
				return -1;
		}
	}
	#endregion
}


/// <summary>
/// Scene component that copies live scene state into SaveData and starts a load from PlayerPrefs.
/// Saved indices refer to positions in AllSavePoint and SaveTreasureBox, so reordering those arrays
/// changes which saved entry each element matches.
/// </summary>
public class SaveSystem : MonoBehaviour {
	public enum ScriptType {
		Null,
		MeetCat,//法爾科見面喵~
	}

	public SavePoint[] AllSavePoint;
	public SceneEvent[] CheckSceneEvent;
	public AttackableObject[] CheckAttackableObject;
	public TreasureBox[] SaveTreasureBox;


	/// <summary>
	/// Copies the current scene state into SaveData without writing the file; Save must be called
	/// afterwards to persist it.
	/// </summary>
	public void LoadCharacterData( string sSceneName, SavePoint Save, PlayerItem Item ) {
		SaveData.iLevelNumber = SaveData.SceneNameToLevelNumber( sSceneName );

		// The save point is stored as its position in AllSavePoint, matched by instance ID. If
		// nothing matches, iSavePointNumber keeps its previous value.
		for( int i = 0; i < AllSavePoint.Length; i++ ) {
			if( AllSavePoint[i].GetInstanceID() == Save.GetInstanceID() ) {
				SaveData.iSavePointNumber = i;
			}
		}

		SaveData.iItemSize = Item.GetItemSize();
		// The array is sized to GetItemSizeMax rather than the current size, and GetHoldItem must
		// return at least that many entries.
		SaveData.HoldItem = new ItemManager.ItemType[Item.GetItemSizeMax()];

		for( int j = 0; j < SaveData.HoldItem.Length; j++ ) {
			SaveData.HoldItem[j] = Item.GetHoldItem()[j];
		}
		SaveData.iMoney = Item.GetMoney();

		//SaveTreasureBox
		if( SaveTreasureBox == null ) {
			// With no treasure-box list in the scene the flags are dropped, so Save writes count
			// 0.
			SaveData.bSaveTreasureBox = null;
		} else {
			// The flag array is reused only when its length already matches; otherwise it is
			// reallocated, and flags loaded for a different box count are discarded.
			if( SaveData.bSaveTreasureBox == null ) {
				SaveData.bSaveTreasureBox = new bool[SaveTreasureBox.Length];
			} else if( SaveData.bSaveTreasureBox.Length != SaveTreasureBox.Length ) {
				SaveData.bSaveTreasureBox = new bool[SaveTreasureBox.Length];
			}

			// A missing box counts as closed: with three boxes where the middle one is null and
			// the others are open, the flags are true, false, true.
			for( int i = 0; i < SaveData.bSaveTreasureBox.Length; i++ ) {
				if( SaveTreasureBox[i] != null ) {
					if( SaveTreasureBox[i].GetIsOpen() ) {
						SaveData.bSaveTreasureBox[i] = true;
					} else {
						SaveData.bSaveTreasureBox[i] = false;
					}
				} else {
					SaveData.bSaveTreasureBox[i] = false;
				}
			}
		}
	}

	/// <summary>
	/// Passes false for both flags, so completion flags already in SaveData are written unchanged.
	/// </summary>
	public void Save() {
		SaveData.Save();
	}

	/// <summary>
	/// Reads the slot number and game time left in PlayerPrefs, where absent keys read as 0, and
	/// then loads that slot.
	/// </summary>
	public bool Load() {
		int LoadFileNumber = PlayerPrefs.GetInt( "SaveFileNumber" );
		float LoadFileGameTime = PlayerPrefs.GetFloat( "SaveGameTime" );
		// DeleteAll removes every PlayerPrefs key, not only these two, and runs before any check,
		// so the handoff is used up even when the load fails.
		PlayerPrefs.DeleteAll();
		if( LoadFileNumber <= 0 ) {
			Debug.Log( "存檔讀取失敗 : " + LoadFileNumber );
			return false;
		}

		if( SaveData.Load( LoadFileNumber ) == false ) {
			Debug.Log( "存檔編號錯誤 : " + LoadFileNumber );
			return false;
		}
		// A positive PlayerPrefs time replaces the game time read from the file; 0 keeps the
		// file's value.
		if( LoadFileGameTime > 0 ) {
			SaveData.fGameTime = LoadFileGameTime;
		}
		return true;
	}
}
