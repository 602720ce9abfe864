/*
 * Controls one save-slot row in a save menu owned by a UI_Save, which positions it and passes
 * mouse positions to it. InitData must run first: it looks up child widgets by name, numbers the
 * slot, builds the hit rectangles and hides the object. SetEnable starts either a slide toward x =
 * 0 with a fade-in, or a slide toward ±256 with a fade-out; Update animates both and deactivates
 * the row once it is invisible. Slot text comes either from the static SaveData fields after a
 * create or delete (UpdateSaveField) or from a SaveFieldData snapshot (UpdateSaveField02). Both
 * fill the same labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SaveField : MonoBehaviour {

	private UI_Save g_Save;
	private UI_Save.SaveFieldData g_Data;

	private RectTransform g_RT;

	/// <summary>
	/// Zero-based slot index; the file number passed to SaveData is g_iNumber + 1.
	/// </summary>
	private int g_iNumber;

	private float g_fX;
	private float g_fY;
	/// <summary>
	/// The sign picks the exit side: negative slides to +256, positive to -256, and zero leaves x
	/// where it is.
	/// </summary>
	private int g_iDirection;
	private bool g_bEnable;

	private float g_fAlpha;
	/// <summary>
	/// Used as a lerp rate; at 60 fps it closes about 17% of the remaining gap each frame.
	/// </summary>
	private const float g_fShowSpeed = 10.0f;

	private int g_iLevelNumber;

	private RectTransform g_RTBase;
	private Image[] g_IBase;
	private Text g_TNumber;		//檔案編號
	private Image g_IPace;
	private Text g_TPlace;
	private Text g_TSaveTime;	//存檔時間
	private Text g_TDifficulty;	//難度
	private Text g_TEmpty;
	private UIButton g_BDelete;

	/// <summary>
	/// Result of the most recent CursorOn call, read by KeyDownSubmit.
	/// </summary>
	private bool g_bCorsorOn;
	private Rect g_Rect;

	private bool g_bIsSaveFile;

	private Rect g_RectDelete;
	private bool g_bCursorOnDelete;
	/// <summary>
	/// Multiplies the delete button's whole color in SetColor, so at 0 the button is fully
	/// transparent.
	/// </summary>
	private float g_fDeleteAlpha;

	private float g_fDeltaTime;

	/// <summary>
	/// Empty; setup happens in InitData, which the owner calls.
	/// </summary>
	void Start () {
	
	}

	public void InitData ( UI_Save Save, int iPageNum, float fX, float fY, SystemUIController System )
	{
		g_Save = Save;

		g_RT = GetComponent<RectTransform> ();
		g_RT.anchoredPosition = new Vector2 ( g_fX = fX, g_fY = fY );

		g_IBase = new Image[3];
		g_RTBase = g_RT.FindChild ( "Base" ).GetComponent<RectTransform> ();
		g_IBase [0] = g_RTBase.FindChild ( "L" ).GetComponent<Image> ();
		g_IBase [1] = g_RTBase.FindChild ( "M" ).GetComponent<Image> ();
		g_IBase [2] = g_RTBase.FindChild ( "R" ).GetComponent<Image> ();

		g_TNumber = g_RT.FindChild ( "TNumber" ).GetComponent<Text> ();
		g_iNumber = iPageNum;
		// Shown one-based, so slot 0 displays "1. ".
		g_TNumber.text = ( g_iNumber + 1 ).ToString() + ". ";

		g_IPace = g_RT.FindChild ( "IPlace" ).GetComponent<Image> ();
		g_TPlace = g_RT.FindChild ( "TPlace" ).GetComponent<Text> ();
		g_TSaveTime = g_RT.FindChild ( "TSaveTime" ).GetComponent<Text> ();
		g_TDifficulty = g_RT.FindChild ( "TDifficulty" ).GetComponent<Text> ();
		g_TEmpty = g_RT.FindChild ( "TEmpty" ).GetComponent<Text> ();
		g_BDelete = g_RT.FindChild ( "BDelete" ).GetComponent<UIButton> ();
		g_BDelete.InitData ( System );

		g_fDeleteAlpha = 0.0f;

		SetColor ( new Color ( 1.0f, 1.0f, 1.0f, g_fAlpha = 0.0f ) );

		g_iLevelNumber = -1;
		g_bCorsorOn = false;
		// Hit area of the base graphic, centered on its anchored position; CursorOn tests
		// positions relative to this row.
		g_Rect = new Rect ( g_RTBase.anchoredPosition - g_RTBase.sizeDelta * 0.5f, g_RTBase.sizeDelta );

		// The delete hover area has a fixed 1400×168 size centered on the base, independent of the
		// base's own size.
		Vector2 vDeleteSize = new Vector2 ( 1400.0f, 168.0f );
		g_RectDelete = new Rect ( g_RTBase.anchoredPosition - vDeleteSize * 0.5f, vDeleteSize );
		g_bCursorOnDelete = false;
		g_fDeleteAlpha = 0.0f;

		// Stays hidden until SetEnable(true) activates it.
		g_RT.gameObject.SetActive ( false );

	}

	void Update () {

		g_fDeltaTime = Time.deltaTime;

		if ( false == g_RT.gameObject.activeSelf )
			return ;

		// The color is built from g_fAlpha before this frame's lerp, so displayed alpha trails by
		// one frame; it is also scaled by the owner's hide alpha.
		Color ColAlpha = new Color ( 1.0f, 1.0f, 1.0f, g_fAlpha * g_Save.GetHideAlpha () );

		if ( true == g_bEnable ) {
			g_fX = Mathf.Lerp ( g_fX, 0.0f, g_fDeltaTime * g_fShowSpeed );
			g_RT.anchoredPosition = new Vector2 ( g_fX, g_fY );

			// The delete button fades in only when hovered, once the row has nearly settled (|x| <
			// 0.1), and while no confirm window, difficulty selection or scene switch is open.
			if (	true == g_bCursorOnDelete &&
					g_fX > -0.1f && g_fX < 0.1f &&
					false == g_Save.GetSystemUI ().GetConfirmWindow ().GetEnable () &&
					false == g_Save.GetSystemUI ().GetSelectDifficultEnable () &&
					false == g_Save.GetSystemUI ().GetSwitchSceneEnable () ) {
				g_fDeleteAlpha = Mathf.Lerp ( g_fDeleteAlpha, 1.0f, g_fDeltaTime * g_fShowSpeed );
			} else {
				g_fDeleteAlpha = Mathf.Lerp ( g_fDeleteAlpha, 0.0f, g_fDeltaTime * g_fShowSpeed );
			}

			g_fAlpha = Mathf.Lerp ( g_fAlpha, 1.0f, g_fDeltaTime * g_fShowSpeed );

			SetColor ( ColAlpha );

		} else {
			if ( g_iDirection < 0 ) {
				g_fX = Mathf.Lerp ( g_fX,  256.0f, g_fDeltaTime * g_fShowSpeed );
			} else if ( g_iDirection > 0 ) {
				g_fX = Mathf.Lerp ( g_fX, -256.0f, g_fDeltaTime * g_fShowSpeed );
			}
			g_RT.anchoredPosition = new Vector2 ( g_fX, g_fY );

			g_fDeleteAlpha = Mathf.Lerp ( g_fDeleteAlpha, 0.0f, g_fDeltaTime * g_fShowSpeed );

			// Below 0.001 alpha the row deactivates, and Update returns early from then on until
			// SetEnable(true).
			if ( g_fAlpha > 0.001f ) {
				g_fAlpha = Mathf.Lerp ( g_fAlpha, 0.0f, g_fDeltaTime * g_fShowSpeed );

				SetColor ( ColAlpha );
			} else {
				g_RT.gameObject.SetActive ( false );
			}
		}

	}

	public bool CursorOn ( Vector2 MousePos )
	{
		// Converts the mouse position to row-local coordinates by subtracting the row's anchored
		// position.
		Vector2 Pos = MousePos - g_RT.anchoredPosition;

		g_BDelete.GetIsCursorOn ( Pos );

		// The comparisons are strict, so points exactly on an edge count as outside.
		if ( Pos.x > g_RectDelete.xMin && Pos.x < g_RectDelete.xMax &&
			 Pos.y > g_RectDelete.yMin && Pos.y < g_RectDelete.yMax ) {
			g_bCursorOnDelete = true;
		} else {
			g_bCursorOnDelete = false;
		}

		if ( Pos.x > g_Rect.xMin && Pos.x < g_Rect.xMax &&
			Pos.y > g_Rect.yMin && Pos.y < g_Rect.yMax ) {
			return g_bCorsorOn = true;
		} else {
			return g_bCorsorOn = false;
		}
	}

	public bool KeyDownSubmit ()
	{
		// Reflects only the last CursorOn result; no new hit test is done here.
		if ( g_bCorsorOn == true )
			return true;
		else
			return false;
	}

	public bool KeyDownDelete ()
	{
		// Delegates to the delete button's confirm state.
		if ( g_BDelete.GetIsConfirm () == true )
			return true;
		else
			return false;
	}

	public bool CreateNewSaveFile ( int iDifficulty = Defines.DIFFICULTY_NORMAL )
	{
		// On failure, the slot's flags and labels are left unchanged.
		if ( false == SaveData.NewFile ( g_iNumber + 1, iDifficulty ) ) {
			return false;
		}

		g_bIsSaveFile = true;

		UpdateSaveField ();

		return true;
	}

	public bool DelteSaveFile ()
	{
		// The delete loads the file, sets SaveData.bFileDelete, saves it, then notifies the
		// TitleManager with the zero-based index. A load or save failure returns false before the
		// slot changes.
		if ( false == SaveData.Load ( g_iNumber + 1 ) ) {
			Debug.Log ( "刪除時讀檔失敗" );
			return false;
		}

		SaveData.bFileDelete = true;

		if ( false == SaveData.Save ( false, false ) ) {
			Debug.Log ( "刪除時存檔失敗" );
			return false;
		}

		GameObject objTitleManager = GameObject.FindGameObjectWithTag ( "TitleManager" );
		if ( objTitleManager != null ){
			objTitleManager.GetComponent<TitleManager> ().DeleteSaveFile ( g_iNumber );
		} else {
			// With no TitleManager found, the error is only logged, and the slot is still marked
			// empty and true is returned.
			Debug.LogError ( "標題畫面錯誤" );
		}

		g_bIsSaveFile = false;

		UpdateSaveField ();

		return true;
	}

	public void LoadSaveFieldData ( UI_Save.SaveFieldData Data )
	{
		g_Data = Data;

		// The snapshot's g_bLoadData alone decides whether the slot shows a file or "EMPTY".
		g_bIsSaveFile = g_Data.g_bLoadData;
		UpdateSaveField02 ();
	}

	void UpdateSaveField ()
	{
		if ( true == g_bIsSaveFile ) {
			// Reads the static SaveData fields, so this shows whichever file NewFile or Load last
			// filled.
			g_iLevelNumber = SaveData.iLevelNumber;

			g_TEmpty.text = string.Empty;

			g_BDelete.SetActive ( true );
			g_BDelete.SetText ( g_Save.GetLanguage ().GetDeleteSave () );

			switch ( g_iLevelNumber ) {
			// The title level leaves the place text and sprite as they were.
			case Defines.LEVEL_TITLE: //0 標題場景(不會被存擋的部分)


				break;

			case Defines.LEVEL_ACT_1: //1 第一關
				g_TPlace.text = g_Save.GetLanguage ().GetAct01 ();
				g_IPace.sprite = g_Save.Place [0];

				break;

			case Defines.LEVEL_ACT_2: //2 第二關
				// Save point numbers other than 0 and 1 leave the place text and sprite unchanged.
				if ( SaveData.iSavePointNumber == 0 ) {
					g_TPlace.text = g_Save.GetLanguage ().GetAct02_Save01 ();
					g_IPace.sprite = g_Save.Place [1];

				} else if ( SaveData.iSavePointNumber == 1 ) {
					g_TPlace.text = g_Save.GetLanguage ().GetAct02_Save02 ();
					g_IPace.sprite = g_Save.Place [2];

				}
				break;

			default:
				g_TPlace.text = "UNKNOW";
				break;
			}

			string szDay = SaveData.iSaveYearTime.ToString () + "-" + SaveData.iSaveMonthTime.ToString () + "-" + SaveData.iSaveDayTime.ToString ();
			// Each time part is zero-padded with /10 and %10: 7 gives "0" + "7" = "07", and 14
			// gives "14". The date parts are not padded.
			string szTime = ( SaveData.iSaveHourTime 		/ 10 ).ToString () + ( SaveData.iSaveHourTime	 	% 10 ).ToString () + ":" +	//時間
							( SaveData.iSaveMinuteTime 		/ 10 ).ToString () + ( SaveData.iSaveMinuteTime 	% 10 ).ToString () + ":" +	//分鐘
							( SaveData.iSaveSecondTime 		/ 10 ).ToString () + ( SaveData.iSaveSecondTime 	% 10 ).ToString ();			//秒數
			g_TSaveTime.text = " " + szDay + "  " + szTime;



			// Any difficulty other than easy or normal is shown as hard.
			switch ( SaveData.iDifficulty ) {
			case Defines.DIFFICULTY_EASY:
				g_TDifficulty.text = g_Save.GetLanguage ().GetSaveEasyDifficulity ();
				break;

			case Defines.DIFFICULTY_NORMAL:
				g_TDifficulty.text = g_Save.GetLanguage ().GetSaveNormalDifficulity ();
				break;

			default:
				g_TDifficulty.text = g_Save.GetLanguage ().GetSaveHardDifficulity ();
				break;

			}

			//通關遊玩過的標記
			if ( true == SaveData.bLevelDemoCompleted ) {	//全破
				// A star before the difficulty marks a save whose demo was completed.
				g_TDifficulty.text = "☆" + g_TDifficulty.text;
			}



			g_IPace.gameObject.SetActive ( true );

		} else {
			g_TPlace.text = g_TDifficulty.text = g_TSaveTime.text = string.Empty;

			g_TEmpty.text = "EMPTY";

			g_BDelete.SetActive ( false );
			// The label is refreshed even while the button is hidden.
			g_BDelete.SetText ( g_Save.GetLanguage ().GetDeleteSave () );

			g_IPace.gameObject.SetActive ( false );
		}
	}

	void UpdateSaveField02 ()
	{
		if ( true == g_bIsSaveFile ) {
			// Mirrors UpdateSaveField field for field, but reads the g_Data snapshot instead of
			// SaveData.
			g_iLevelNumber = g_Data.iLevelNumber;

			g_TEmpty.text = string.Empty;

			g_BDelete.SetActive ( true );
			g_BDelete.SetText ( g_Save.GetLanguage ().GetDeleteSave () );

			switch ( g_iLevelNumber ) {
				case Defines.LEVEL_TITLE: //0 標題場景(不會被存擋的部分)


					break;

				case Defines.LEVEL_ACT_1: //1 第一關
					g_TPlace.text = g_Save.GetLanguage ().GetAct01 ();
					g_IPace.sprite = g_Save.Place [0];

					break;

				case Defines.LEVEL_ACT_2: //2 第二關
					if ( g_Data.iSavePointNumber == 0 ) {
						g_TPlace.text = g_Save.GetLanguage ().GetAct02_Save01 ();
						g_IPace.sprite = g_Save.Place [1];

					} else if ( g_Data.iSavePointNumber == 1 ) {
						g_TPlace.text = g_Save.GetLanguage ().GetAct02_Save02 ();
						g_IPace.sprite = g_Save.Place [2];

					}
					break;

				default:
					g_TPlace.text = "UNKNOW";
					break;
				}

				string szDay = g_Data.iSaveYear.ToString () + "-" + g_Data.iSaveMonth.ToString () + "-" + g_Data.iSaveDay.ToString ();
				string szTime = ( g_Data.iSaveHour 		/ 10 ).ToString () + ( g_Data.iSaveHour	 	% 10 ).ToString () + ":" +	//時間
								( g_Data.iSaveMinute 	/ 10 ).ToString () + ( g_Data.iSaveMinute 	% 10 ).ToString () + ":" +	//分鐘
								( g_Data.iSaveSecond 	/ 10 ).ToString () + ( g_Data.iSaveSecond 	% 10 ).ToString ();			//秒數
				g_TSaveTime.text = " " + szDay + "  " + szTime;



				switch ( g_Data.iDifficulty ) {
				case Defines.DIFFICULTY_EASY:
					g_TDifficulty.text = g_Save.GetLanguage ().GetSaveEasyDifficulity ();
					break;

				case Defines.DIFFICULTY_NORMAL:
					g_TDifficulty.text = g_Save.GetLanguage ().GetSaveNormalDifficulity ();
					break;

				default:
					g_TDifficulty.text = g_Save.GetLanguage ().GetSaveHardDifficulity ();
					break;

				}

				//通關遊玩過的標記
				if ( true == g_Data.g_bDemoCompleted ) {	//全破
					g_TDifficulty.text = "☆" + g_TDifficulty.text;
				}

				g_IPace.gameObject.SetActive ( true );

		} else {
			g_TPlace.text = g_TDifficulty.text = g_TSaveTime.text = string.Empty;

			g_TEmpty.text = "EMPTY";

			g_BDelete.SetActive ( false );
			g_BDelete.SetText ( g_Save.GetLanguage ().GetDeleteSave () );

			g_IPace.gameObject.SetActive ( false );
		}
	}

	public bool GetIsSaveFile ()
	{
		return g_bIsSaveFile;
	}

	public void SetPos ( float fX, float fY )
	{
		// Snaps both the stored and the shown position, so the next lerp in Update starts from
		// here.
		g_RT.anchoredPosition = new Vector2 ( g_fX = fX, g_fY = fY );
	}

	public Vector2 GetPos ()
	{
		return g_RT.anchoredPosition;
	}

	public int GetFileNumber ()
	{
		return g_iNumber;
	}

	public void SetEnable ( bool bEnable, int iDirection )
	{
		// Repeating the current state is ignored, including a new direction.
		if ( g_bEnable == bEnable ) return ;

		g_fDeleteAlpha = 0.0f;
		g_iDirection = iDirection;

		// The assignment is inside the condition. Enabling reactivates the row at zero alpha;
		// disabling only records the flag and direction, and Update performs the slide-out.
		if ( g_bEnable = bEnable ) {
			g_RT.gameObject.SetActive ( true );

			SetColor ( new Color ( 1.0f, 1.0f, 1.0f, g_fAlpha = 0.0f ) );
		}
	}

	public bool GetEnable ()
	{
		return g_bEnable;
	}

	void SetColor ( Color Col )
	{
		for ( int i = 0; i < g_IBase.Length; ++i )
			g_IBase [i].color = Col;

		g_TNumber.color = g_IPace.color = g_TPlace.color = g_TDifficulty.color = g_TSaveTime.color = Col;
		g_TEmpty.color = Col;

		// Color times a float scales all four channels, so the delete button's alpha follows
		// g_fDeleteAlpha as well as Col.
		g_BDelete.SetColor ( Col * g_fDeleteAlpha );
	}

	public int GetLevelNumber ()
	{
		return g_iLevelNumber;
	}

}
