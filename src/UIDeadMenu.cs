/**  UIDeadMenu.cs
 *	
 *	- HP為0時，用的UI。
 *
 */

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows and runs the two-button menu used when HP reaches zero: one button reloads the game from
/// the level, file and game time held in SaveData, the other opens the confirm window of type
/// DeadReturnMenu. InitData must run first, because it finds every child by name, links the two
/// buttons as navigation neighbours and deactivates the object. SetEnable(true) reactivates it and
/// resets the fade. Update then fades and scales the UI in, and waits 0.2 seconds before it reads
/// mouse hover, direction keys and submit. Either button calls SetEnable(false), which fades the UI
/// out until Update deactivates the object.
/// </summary>
public class UIDeadMenu : MonoBehaviour
{
	/// <summary>
	/// 系統UI資料。
	/// </summary>
	private SystemUIController g_System;

	/// <summary>
	/// UI的transfrom。
	/// </summary>
	private RectTransform g_RT;
	/// <summary>
	/// UI啟動狀況。
	/// </summary>
	private bool g_bEnable;
	/// <summary>
	/// UI縮放大小。
	/// </summary>
	private float g_fScale;

	/// <summary>
	/// 標題顯示文字。
	/// </summary>
	private Text g_TText;
	/// <summary>
	/// 上框Frame圖片Component。
	/// </summary>
	private Image g_IFrameUp;
	/// <summary>
	/// 下框Frame圖片Component。
	/// </summary>
	private Image g_IFrameDown;
	/// <summary>
	/// 重新選存檔點按鍵Component。
	/// </summary>
	private UIButton g_BReSave;
	/// <summary>
	/// 回passOver選單按鍵Component。
	/// </summary>
	private UIButton g_BMenu;
	/// <summary>
	/// UI顯示的透明度。
	/// </summary>
	private float g_fAlpha;

	/// <summary>
	/// 按鍵選擇外框Transform。
	/// </summary>
	private RectTransform g_RtSelect;
	/// <summary>
	/// 按鍵選擇外框左邊Component。
	/// </summary>
	private Image g_ISelectL;
	/// <summary>
	/// 按鍵選擇外框右邊Component。
	/// </summary>
	private Image g_ISelectR;
	/// <summary>
	/// 按鍵選擇外框當前指著的UIButton。
	/// </summary>
	private UIButton g_BSelect;
	/// <summary>
	/// 外框是否顯示。
	/// </summary>
	private bool g_bSelect;
	/// <summary>
	/// 外框顯示的透明度。
	/// </summary>
	private float g_fSelectAlpha;
	/// <summary>
	/// UI顯示速度。
	/// </summary>
	private const float g_fShowSpeed = 10f;
	/// <summary>
	/// 控制輸入的總時間。
	/// </summary>
	private const float g_fControll = 0.2f;
	/// <summary>
	/// 控制輸入的已經過時間。
	/// </summary>
	private float g_fControllVal;
	/// <summary>
	/// 滑鼠是否有按在按鍵上。
	/// </summary>
	private bool g_bCursorOn, g_bPreCursorOn;
	/// <summary>
	/// Unity、Lua的DeltaTime。
	/// </summary>
	private float g_fDeltaTime;

	/// <summary>
	/// Unity的Start()。
	/// </summary>
	void Start()
	{

	}

	/// <summary>
	/// Lua端呼叫。
	/// 參數初始。
	/// </summary>
	public void InitData( SystemUIController System )
	{
		// The controller is used for cursor position, sounds, the confirm window, the background
		// and the scene switch.
		g_System = System;

		g_RT = GetComponent<RectTransform>();
		// Starts at half size; Update grows it toward 1 while enabled.
		g_fScale = 0.5f;
		g_RT.localScale = new Vector3( g_fScale, g_fScale, 1f );

		// Children are looked up by exact name; if a name is missing, FindChild returns null and
		// the GetComponent call on this line throws.
		g_TText = g_RT.FindChild( "TTitle" ).GetComponent<Text>();
		g_IFrameUp = g_RT.FindChild( "FrameUp" ).GetComponent<Image>();
		g_IFrameDown = g_RT.FindChild( "FrameDown" ).GetComponent<Image>();

		// 按鍵相關
		g_BReSave = g_RT.FindChild( "BReSave" ).GetComponent<UIButton>();
		g_BReSave.InitData( g_System );
		g_BMenu = g_RT.FindChild( "BMenu" ).GetComponent<UIButton>();
		g_BMenu.InitData( g_System );
        
		// Up and down on either button lead to the other button, and left and right lead back to
		// the same button. Vertical input therefore toggles between the two buttons, and
		// horizontal input keeps the current one.
		g_BReSave.SetUpButton( g_BMenu );
		g_BReSave.SetDownButton( g_BMenu );
		g_BReSave.SetLeftButton( g_BReSave );
		g_BReSave.SetRightButton( g_BReSave );

		g_BMenu.SetUpButton( g_BReSave );
		g_BMenu.SetDownButton( g_BReSave );
		g_BMenu.SetLeftButton( g_BMenu );
		g_BMenu.SetRightButton( g_BMenu );

		// Everything starts fully transparent; the assignment inside the call also resets
		// g_fAlpha.
		SetColor( new Color( 1f, 1f, 1f, g_fAlpha = 0f ) );

		g_RtSelect = g_RT.FindChild( "ISelect" ).GetComponent<RectTransform>();
		g_ISelectL = g_RtSelect.FindChild( "L" ).GetComponent<Image>();
		g_ISelectR = g_RtSelect.FindChild( "R" ).GetComponent<Image>();

		// A null g_BSelect means no keyboard selection yet, so the first direction press picks the
		// reload button.
		g_ISelectR.color = g_ISelectL.color = new Color( 1f, 1f, 1f, g_fSelectAlpha = 0f );
		g_BSelect = null;

		// An inactive object gets no Update calls until SetEnable(true) activates it again.
		g_RT.gameObject.SetActive( g_bEnable = false );
	}
	
	/// <summary>
	/// Unity的Update()。
	/// 處理有輸入時，要做的操作。
	/// </summary>
	void Update()
	{
		g_fDeltaTime = Time.deltaTime;

		// Cleared every frame; only CursorOn sets it again, so the hover sound check at the end
		// compares fresh values.
		g_bCursorOn = false;

		if ( g_bEnable )
		{
			// 往啟動狀態移動。
			g_fAlpha = Mathf.Lerp( g_fAlpha, 1f, g_fDeltaTime * g_fShowSpeed );
			SetColor( new Color( 1f, 1f, 1f, g_fAlpha ) );

			// Lerp factor is deltaTime*10. At 60 fps that is about 0.167, so the scale goes from
			// 0.5 to about 0.583 on the first frame and approaches 1 without quite reaching it.
			g_fScale = Mathf.Lerp( g_fScale, 1f, g_fDeltaTime * g_fShowSpeed );
			g_RT.localScale = new Vector3( g_fScale, g_fScale, 1f );

			// Input is ignored until 0.2 seconds have passed since SetEnable reset g_fControllVal.
			if ( g_fControllVal < g_fControll )
			{
				g_fControllVal += g_fDeltaTime;
			}
			else
			{
				// While the confirm window is open, the early return also skips the hover sound
				// check and the g_bPreCursorOn update at the end of Update.
				if ( g_System.GetConfirmWindow().GetEnable() )
				{
					return;
				}

				// Mouse hover is read before the keys and may replace g_BSelect with the hovered
				// button.
				CursorOn( g_System.GetCursorPos() );

				// Clearing g_bPreCursorOn makes the hover sound play once for a key move. This
				// happens this frame if the mouse is already over a button, or next frame after
				// the cursor has been moved onto the chosen button.
				if ( GameInput.GetOptionSelectUp( g_fDeltaTime ) )
				{
					g_bPreCursorOn = false;
					if ( g_BSelect == null )
					{
						g_BSelect = g_BReSave;
					}
					else
					{
						g_BSelect = g_BSelect.GetUpButton();
						if ( g_BSelect == null )
						{
							g_BSelect = g_BReSave;
						}
					}
					// Moving the cursor onto the chosen button lets CursorOn treat it as hovered
					// on the next frame.
					g_System.SetCursorPos( g_BSelect.GetPos() );
				}
				if ( GameInput.GetOptionSelectDown( g_fDeltaTime ) )
				{
					g_bPreCursorOn = false;
					if ( g_BSelect == null )
					{
						g_BSelect = g_BReSave;
					}
					else
					{
						g_BSelect = g_BSelect.GetDownButton();
						if ( g_BSelect == null )
						{
							g_BSelect = g_BReSave;
						}
					}
					g_System.SetCursorPos( g_BSelect.GetPos() );
				}
				// The left and right links point back to the button itself, so these presses keep
				// the selection but still re-place the cursor.
				if ( GameInput.GetOptionSelectLeft( g_fDeltaTime ) )
				{
					g_bPreCursorOn = false;
					if ( g_BSelect == null )
					{
						g_BSelect = g_BReSave;
					}
					else
					{
						g_BSelect = g_BSelect.GetLeftButton();
						if ( g_BSelect == null )
						{
							g_BSelect = g_BReSave;
						}
					}
					g_System.SetCursorPos( g_BSelect.GetPos() );
				}
				if ( GameInput.GetOptionSelectRight( g_fDeltaTime ) )
				{
					g_bPreCursorOn = false;
					if ( g_BSelect == null )
					{
						g_BSelect = g_BReSave;
					}
					else
					{
						g_BSelect = g_BSelect.GetRightButton();
						if ( g_BSelect == null )
						{
							g_BSelect = g_BReSave;
						}
					}
					g_System.SetCursorPos( g_BSelect.GetPos() );
				}

				// g_bSelect is true only when CursorOn found the cursor over a button this frame.
				// The frame then sits on that button and fades in; otherwise it fades out.
				if ( g_bSelect )
				{
					g_RtSelect.anchoredPosition = g_BSelect.GetPos();
					g_fSelectAlpha = Mathf.Lerp( g_fSelectAlpha, 1f, g_fDeltaTime * g_fShowSpeed );
				}
				else
				{
					g_fSelectAlpha = Mathf.Lerp( g_fSelectAlpha, 0f, g_fDeltaTime * g_fShowSpeed );
				}
				g_ISelectR.color = g_ISelectL.color = new Color( 1f, 1f, 1f, g_fSelectAlpha );

				if ( GameInput.GetSubmitKeyDown() )
				{
					// A true result means the menu has been switched off, so the hover sound step
					// is skipped.
					if ( KeyDownSubmit() )
					{
						return;
					}
				}
			}
		}
		else
		{
			// At 60 fps each frame keeps about 83% of the alpha. Going from 1 to below 0.001 takes
			// about 38 frames, and then the object is deactivated.
			g_fAlpha = Mathf.Lerp( g_fAlpha, 0f, g_fDeltaTime * g_fShowSpeed );
			SetColor( new Color( 1f, 1f, 1f, g_fAlpha ) );

			if ( g_fAlpha < 0.001f )
			{
				g_RT.gameObject.SetActive( false );
			}

			g_fSelectAlpha = Mathf.Lerp( g_fSelectAlpha, 0f, g_fDeltaTime * g_fShowSpeed );
			g_ISelectR.color = g_ISelectL.color = new Color( 1f, 1f, 1f, g_fSelectAlpha );
		}

		// The hover sound plays only on the frame the cursor enters a button, not while it stays
		// there.
		if ( !g_bPreCursorOn && g_bCursorOn )
		{
			g_System.GetSystemSound().PlayButtonSE( SystemUISoundEffect.ButtonSEType.CURSORON );
		}
		g_bPreCursorOn = g_bCursorOn;
	}

	/// <summary>
	/// When the cursor is over both buttons, the menu button wins because it is tested last. If
	/// neither is hit, g_BSelect keeps its value and only g_bSelect is cleared.
	/// </summary>
	private void CursorOn( Vector2 MousePos )
	{
		g_bSelect = false;
		if ( g_BReSave.GetIsCursorOn( MousePos ) )
		{
			g_bSelect = g_bCursorOn = true;
			g_BSelect = g_BReSave;
		}
		if ( g_BMenu.GetIsCursorOn( MousePos ) )
		{
			g_bSelect = g_bCursorOn = true;
			g_BSelect = g_BMenu;
		}
	}

	/// <summary>
	/// 按下Submit後執行。
	/// 改變UI內容。
	/// </summary>
	/// <returns>是否執行了改變UI內容的操作。</returns>
	private bool KeyDownSubmit()
	{
		// The reload button is checked first. It switches the scene using the values in SaveData.
		// The menu button only opens the confirm window. Both hide this menu. Returns false when
		// neither button reports a confirm.
		if ( g_BReSave.GetIsConfirm() )
		{
			g_System.GetSystemSound().PlayButtonSE( SystemUISoundEffect.ButtonSEType.KEYDOWN );
			g_System.SetSwitchScene( SaveData.iLevelNumber, SaveData.iFileNumber, SaveData.fGameTime );
			SetEnable( false );
			return true;
		}
		else if ( g_BMenu.GetIsConfirm() )
		{
			g_System.GetSystemSound().PlayWindowSE( SystemUISoundEffect.WindowSEType.CONFIRM );
			g_System.SetConfirmWindowEnable( true, UIConfirmWindow.ConfirmWindowTyep.DeadReturnMenu );
			SetEnable( false );
			return true;
		}

		return false;
	}

	/// <summary>
	/// Lua端呼叫。
	/// 設定UI是否啟動。
	/// </summary>
	public void SetEnable( bool bEnable )
	{
		// The assignment stores the new state and also picks the branch.
		if ( g_bEnable = bEnable )
		{
			g_System.SetBackgroundEnable( true );
			g_System.SetCursorEnable( true );
			// The cursor is placed on the reload button only when the controller reports a hidden
			// cursor.
			if ( g_System.GetIsHideCursor() )
			{
				g_System.SetCursorPos( g_BReSave.GetPos() );
			}
			g_RT.gameObject.SetActive( true );
			// Alpha, frame alpha, scale and selection are reset, so every opening replays the
			// fade-in from half size.
			SetColor( new Color( 1f, 1f, 1f, g_fAlpha = 0f ) );
			g_ISelectR.color = g_ISelectL.color = new Color( 1f, 1f, 1f, g_fSelectAlpha = 0f );

			g_fScale = 0.5f;
			g_RT.localScale = new Vector3( g_fScale, g_fScale, 1f );

			g_BSelect = null;
		}
		else
		{
			// A point far outside both buttons clears g_bSelect, so the selection frame fades out.
			CursorOn( new Vector2( -10000, -10000 ) );
		}

		// Both branches restart the 0.2-second input delay.
		g_fControllVal = 0f;
	}

	/// <summary>
	/// 設置顯示的顏色。
	/// 保留外框的而已。
	/// </summary>
	private void SetColor( Color Col )
	{
		// The selection frame is excluded here; Update fades it with its own alpha.
		g_TText.color = g_IFrameUp.color = g_IFrameDown.color = Col;

		g_BReSave.SetColor( Col );
		g_BMenu.SetColor( Col );
	}

	/// <summary>
	/// Title and button labels are taken from the language object, so calling this again refreshes
	/// them.
	/// </summary>
	public void UpdateLanguage( SystemUILanguage Language )
	{
		// 更新顯示文字。
		g_TText.text = Language.GetFailed();
		g_BReSave.SetText( Language.GetBackSavePoint() );
		g_BMenu.SetText( Language.GetPauseMenu() );
	}
}
