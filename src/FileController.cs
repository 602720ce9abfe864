/*
 * Loads CSV data through the shared CSV instance, copies its rows into this object, and then
 * serves typed cells by row and column or by header name. Row 0 is the header: the by-name getters
 * match a column there and take ID as the raw row index, so ID 0 returns the header cell itself. A
 * load that yields no rows returns false and leaves any earlier rows in place.
 */
using System.Collections.Generic;

public class FileController {
	private string[][] g_CSVList;
	#region 設定
	public FileController() {
	}

	public bool LoadResources( string FilePath ) {
		CSV.GetInstance().loadResources( FilePath );
		if( CSV.GetInstance().m_ArrayData.Count == 0 ) {
            return false;
		}

		// Copies the rows out of the shared CSV instance into this controller's own array.
		g_CSVList = new string[CSV.GetInstance().m_ArrayData.Count][];
		CSV.GetInstance().m_ArrayData.CopyTo( g_CSVList );
        return true;
	}


	public bool LoadObject( UnityEngine.Object oObject ) {
		CSV.GetInstance().loadObject( oObject );
		if( CSV.GetInstance().m_ArrayData.Count == 0 ) {
			return false;
		}

		g_CSVList = new string[CSV.GetInstance().m_ArrayData.Count][];
		CSV.GetInstance().m_ArrayData.CopyTo( g_CSVList );
		return true;
	}
	#endregion

	#region 資料讀取
	/// <summary>
	/// Excludes the header row, so a file with a header and three data rows gives 3.
	/// </summary>
	public int getRowLength() {//讀取資料的列數
		return g_CSVList.Length - 1;
	}
	public int getColLength() {//讀取資料的欄數
		return g_CSVList[0].Length;
	}


	/// <summary>
	/// An empty cell is false. Otherwise the cell must parse as an integer, and only values above
	/// zero count as true, so "0" and "-3" are false.
	/// </summary>
	public bool getBoolean( int row, int col ) {
		//讀取資料(True/False)
		string str;

		str = g_CSVList[row][col];
		if( str != string.Empty ) {
			int i = int.Parse( str );
			if( i <= 0 ) { return false; }
			else { return true; }
		} else {
			return false;
		}
	}

	public string getString( int row, int col ) {
		//讀取資料
		return g_CSVList[row][col];
	}
	/// <summary>
	/// If the header holds Name more than once, a later match is tried when ID or the column is out
	/// of range for an earlier one. No match returns "Error".
	/// </summary>
	public string getString( string Name, int ID ) {
		for( int i = 0; i < g_CSVList[0].Length; i++ ) {
			if( g_CSVList[0][i] == Name ) {
				if( ID < g_CSVList.Length ) {
					if( i < g_CSVList[ID].Length ) {
						return g_CSVList[ID][i];
					}
				}
			}
		}
		return "Error";
	}


	/// <summary>
	/// An empty cell reads as 0; any other text must parse as an integer.
	/// </summary>
	public int getInt( int row, int col ) {
		//讀取資料
		string str;

		str = g_CSVList[row][col];
		if( str != string.Empty ) {
			return int.Parse( str );
		} else {
			return 0;
		}
	}

	public int getInt( string Name, int ID ) {
		for( int i = 0; i < g_CSVList[0].Length; i++ ) {
			if( g_CSVList[0][i] == Name ) {
				if( ID < g_CSVList.Length ) {
					if( i < g_CSVList[ID].Length ) {
						return int.Parse( g_CSVList[ID][i] );
					}
				}
			}
		}
		// A miss returns -1, so a cell that really holds -1 looks the same as a missing column.
		return -1;
	}

	public float getFloat( int row, int col ) {
		//讀取資料
		string str;

		str = g_CSVList[row][col];
		if( str != string.Empty ) {
			return float.Parse( str );
		} else {
			return 0;
		}
	}

	public float getFloat( string Name, int ID ) {
		for( int i = 0; i < g_CSVList[0].Length; i++ ) {
			if( g_CSVList[0][i] == Name ) {
				if( ID < g_CSVList.Length ) {
					if( i < g_CSVList[ID].Length ) {
						return float.Parse( g_CSVList[ID][i] );
					}
				}
			}
		}
		// A miss returns 0, which cannot be told apart from a cell holding 0.
		return 0;
	}
	#endregion
}
