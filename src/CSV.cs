/*
 * Keeps one shared table of semicolon-separated text, loaded from a file, a Resources asset or a
 * given TextAsset, and returns cells by row and column or by header name and row. Every load
 * clears the table first, so only the latest source is kept. Row 0 acts as the header for the name
 * lookups.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;			//檔案控制

public class CSV{
	private static CSV csv;			//實體化
	public List<string[]> m_ArrayData;		//陣列化資料

	private CSV(){
		m_ArrayData = new List<string[]>();
	}
	
	public static CSV GetInstance(){
		if(csv == null){
			csv = new CSV();
		}
		return csv;
	}

	public string getString(int row, int col){		//取得字串資料,(行(縱軸) , 列(橫軸) )
		return m_ArrayData[row][col];
	}
	
	/// <summary>
	/// Finds the first header cell equal to Name and returns row ID of that column. For example,
	/// with header "HP;ATK", getString("ATK", 2) gives row 2, column 1. No matching name, or an ID
	/// at or past the row count, gives "Error".
	/// </summary>
	public string getString(string Name, int ID){
		for(int col=0; col<m_ArrayData[0].Length; col++){
			if(m_ArrayData[0][col] == Name){
                if( ID < m_ArrayData.Count )
				    return m_ArrayData[ID][col];
			}
		}
		return "Error";
	}

	public int getInt(int row, int col){		//取得INT資料
		return int.Parse( m_ArrayData[row][col] );
	}
	
	public int getInt(string Name, int ID){
		for(int col=0; col<m_ArrayData[0].Length; col++){
			if(m_ArrayData[0][col] == Name){
				if( ID < m_ArrayData.Count )
					return int.Parse( m_ArrayData[ID][col] );
			}
		}
		// -1 also stands for a missing name, so a stored -1 looks the same to the caller.
		return -1;
	}
	
	public float getFloat(int row, int col){		//取得Float資料
		return float.Parse( m_ArrayData[row][col] );
	}
	
	public float getFloat(string Name, int ID){
		for(int col=0; col<m_ArrayData[0].Length; col++){
			if(m_ArrayData[0][col] == Name){
				if( ID < m_ArrayData.Count )
					return float.Parse( m_ArrayData[ID][col] );
			}
		}
		return 0f;
	}

	public void loadFile( string path, string fileName ){		//讀取檔案	path:檔案位子
		// Clearing comes before the open, so a missing file leaves an empty table rather than old
		// data.
		m_ArrayData.Clear();	//先清空陣列資料

		string filePath = path + "/" + fileName;	//取得檔案路徑
		Debug.Log(filePath);
		
		StreamReader sr = null;
		try{
			sr = File.OpenText ( filePath );	//用檔案路徑讀取檔案，檔案開啟並從頭讀取
			Debug.Log("File fined!");
		}catch{
			Debug.Log("找不到拉!!");
			return;
		}
		
		string line;	//暫時儲存讀到的字串
		while( (line = sr.ReadLine() ) != null ){	//當讀取到的字串不是null
			m_ArrayData.Add(line.Split(';'));		//讀取到的字串切行加到陣列資料，每換一行就切一次行
		}

		sr.Close();		
		sr.Dispose();
	}

    public void loadResources( string sFilePath )
    {
        m_ArrayData.Clear();	//先清空陣列資料

        TextAsset textFile = (TextAsset)Resources.Load( sFilePath, typeof(TextAsset));
        
		if( textFile == null ) 
        {
			Debug.Log( sFilePath + ": 讀取失敗" );
			return;
		}
        // Lines split on "\r\n", "\r" or "\n". For example, "a;b\r\nc;d" gives "a;b" and "c;d",
        // so no row keeps a line-ending character.
        string[] lines = textFile.text.Split(new string[] { "\r\n", "\r", "\n" }, System.StringSplitOptions.None);

        // StringSplitOptions.None keeps empty lines, so text that ends in a newline adds a last
        // row holding one empty string.
        for (int i = 0; i < lines.Length; i++)
        {
            m_ArrayData.Add(lines[i].Split(';'));		//讀取到的字串切行加到陣列資料，每換一行就切一次行
        }
    }
	
	public void loadObject( UnityEngine.Object oObject ){
		m_ArrayData.Clear();	//先清空陣列資料
		
		TextAsset textFile = (TextAsset) oObject;
        
		if( textFile == null ){
			Debug.Log( "讀取失敗" );
			return;
		}
		string[] lines = textFile.text.Split(new string[] { "\r\n", "\r", "\n" }, System.StringSplitOptions.None);
        for (int i = 0; i < lines.Length; i++)
        {
            m_ArrayData.Add(lines[i].Split(';'));		//讀取到的字串切行加到陣列資料，每換一行就切一次行
        }

	}

}
