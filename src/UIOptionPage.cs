/*
 * Runs one page of an options screen whose widgets are found by fixed child names: "SwitchButton"
 * rows, "ModifyKeyButton" key-binding cells, a "Button" group holding the page-change buttons,
 * plus "Text" and "Image" decorations. InitData must run first, because it collects those
 * children, links their up/down/left/right navigation (with the caller's Default and Return
 * buttons at the column ends), and starts the page fully transparent. Update then fades the page
 * in or out each frame and deactivates it once hidden. The controller polls the page through the
 * hit-test, submit and key-down queries, fills it from Config with SetValue, and reads it back
 * with GetValue. Most queries favour the switch group when a page has both groups.
 */
using UnityEngine;

public class UIOptionPage : MonoBehaviour {
	// UI控制器
	SystemUIController	g_System;

	/// <summary>
	/// The page's own fade level, from 0 (hidden) toward 1. Before it is applied it is multiplied
	/// by the external alpha and by the controller's system alpha.
	/// </summary>
	float		g_fAlpha;
	/// <summary>
	/// Used as the Lerp factor together with the frame time. At 60 fps, 15 × 1/60 = 0.25, so each
	/// frame closes a quarter of the remaining gap.
	/// </summary>
	const float	g_fShowSpeed = 15;

	// 頁面Switch按鈕
	Transform			g_SwitchRoot;
	/// <summary>
	/// Holds one entry per child of "SwitchButton", in child order. The same index is used in the
	/// arrays returned by SubmitSwitch, KeyDownSwitch and GetValue.
	/// </summary>
	UISwitchButton[]	g_Switch;

	// 修改按鈕
	Transform			g_ModifyKeyRoot;
	/// <summary>
	/// The first Length/2 entries form the left column and the rest form the right column.
	/// Navigation, the first/last getters and the change-page wiring all depend on that split.
	/// </summary>
	UIModifyKeyButton[]	g_ModifyKey;

	// 變更頁面和Default按鈕
	Transform	g_ButtonRoot;
	/// <summary>
	/// Only this button is wired for navigation, hit-testing and confirmation; ChangePageFalse only
	/// receives colour.
	/// </summary>
	UIButton	g_ChangePage;
	UIButton	g_ChangePageFalse;

	// 左右移動時更換用的文字
	UIOptionTextLanguage[]	g_LText;

	// 啟用狀態
	bool	g_bEnable;

	// 時間
	float	g_fDeltaTime;

    // 外部透明度
    float	g_fExternalAlpha;
	
	/// <summary>
	/// Intentionally empty; all setup waits for InitData, because it needs the controller and the
	/// shared Default/Return buttons.
	/// </summary>
	void Start () {
		
	}

	public void InitData( SystemUIController System, UIButton MainButton, UIButton Default, UIButton Apply, UIButton Return ) {
		g_System = System;

		g_SwitchRoot = transform.FindChild( "SwitchButton");
		if( g_SwitchRoot != null ) {
			// The wiring loop below reads g_Switch[i+1] for the first row, so a single switch row
			// would index past the array.
			if( g_SwitchRoot.childCount < 2 ) {
				Debug.LogError( "頁面裡SwitchRoo2個以下會出錯");
			}
			g_Switch = new UISwitchButton[g_SwitchRoot.childCount];
			for( int i = 0; i < g_Switch.Length; i++ ) {
				g_Switch[i] = g_SwitchRoot.GetChild( i).GetComponent<UISwitchButton>();
				g_Switch[i].InitData( System);
			}

			// The rows are chained vertically, and both ends lead to Return. With 3 rows: row 0
			// links Return/1, row 1 links 0/2, and row 2 links 1/Return.
			for( int i = 0; i < g_Switch.Length; i++ ) {
				if( i == 0 ) {
					// 最上方
					g_Switch[i].SetSelectButtonDiection( Return, g_Switch[i+1].GetSelectButton());
				}
				else if( i == g_Switch.Length-1 ) {
					// 最下方
					g_Switch[i].SetSelectButtonDiection( g_Switch[i-1].GetSelectButton(), Return);
				}
				else {
					// 中間
					g_Switch[i].SetSelectButtonDiection( g_Switch[i-1].GetSelectButton(), g_Switch[i+1].GetSelectButton());
				}
			}
		}
		g_ButtonRoot = transform.FindChild( "Button");
		if( g_ButtonRoot != null ) {
			g_ChangePage = g_ButtonRoot.FindChild( "ChangePage").GetComponent<UIButton>();
			g_ChangePage.InitData( g_System);
			g_ChangePageFalse = g_ButtonRoot.FindChild( "ChangePageFalse").GetComponent<UIButton>();
			g_ChangePageFalse.InitData( g_System);
		}
		else {
			// Only g_ChangePage is cleared here. Later code checks g_ButtonRoot, not g_ChangePage,
			// before using the buttons.
			g_ChangePage = null;
		}
		g_ModifyKeyRoot = transform.FindChild( "ModifyKeyButton");
		if( g_ModifyKeyRoot != null ) {
			g_ModifyKey = new UIModifyKeyButton[g_ModifyKeyRoot.childCount];
			for( int i = 0; i < g_ModifyKey.Length; i++ ) {
				g_ModifyKey[i] = g_ModifyKeyRoot.GetChild( i).GetComponent<UIModifyKeyButton>();
				g_ModifyKey[i].InitData( System);
			}

			// The change-page button's neighbours depend on which side of its anchor it sits. With
			// 16 keys on the right side (x > 0), up is key 8 and down is key 15. On the left side,
			// up is 0 and down is 7. Left is always key 12 (Length/2+4) and right is always key 4,
			// so this step needs at least 9 keys.
			if( g_ButtonRoot != null ) {
				// 設定左右按鈕
				if( g_ChangePage.GetComponent<RectTransform>().anchoredPosition.x > 0 ) {
					g_ChangePage.SetUpButton( g_ModifyKey[g_ModifyKey.Length/2].GetButton());
					g_ChangePage.SetDownButton( g_ModifyKey[g_ModifyKey.Length-1].GetButton());
					g_ChangePage.SetLeftButton( g_ModifyKey[g_ModifyKey.Length/2+4].GetButton());
					g_ChangePage.SetRightButton( g_ModifyKey[4].GetButton());
				}
				else {
					g_ChangePage.SetUpButton( g_ModifyKey[0].GetButton());
					g_ChangePage.SetDownButton( g_ModifyKey[g_ModifyKey.Length/2-1].GetButton());
					g_ChangePage.SetLeftButton( g_ModifyKey[g_ModifyKey.Length/2+4].GetButton());
					g_ChangePage.SetRightButton( g_ModifyKey[4].GetButton());
				}
			}

			// 按鈕處理 左鍵(上半部)
			for( int i = 0; i < g_ModifyKey.Length/2; i++ ) {
				// Upper-half (left-column) rows: the same-row key of the right column fills both
				// of the last two arguments, and the column's top and bottom rows lead to Default.
				// With 16 keys, row 3 pairs with key 11.
				UIButton	RightButton = g_ModifyKey[i+g_ModifyKey.Length/2].GetButton();
				if( i == 0 ) {
					// 最上方
					g_ModifyKey[i].SetButtonDirection( Default, g_ModifyKey[i+1].GetButton(), RightButton, g_ModifyKey[i+g_ModifyKey.Length/2].GetButton());
				}
				else if( i == g_ModifyKey.Length/2-1 ) {
					// 最下方
					g_ModifyKey[i].SetButtonDirection( g_ModifyKey[i-1].GetButton(), Default, RightButton, g_ModifyKey[i+g_ModifyKey.Length/2].GetButton());
				}
				else {
					// 中間
					g_ModifyKey[i].SetButtonDirection( g_ModifyKey[i-1].GetButton(), g_ModifyKey[i+1].GetButton(), RightButton, g_ModifyKey[i+g_ModifyKey.Length/2].GetButton());
				}
			}
			
			// 按鈕處理 右鍵(下半部)
			for( int i = g_ModifyKey.Length/2; i < g_ModifyKey.Length; i++ ) {
				// Mirror of the loop above for the right column, whose ends lead to Return. With
				// an odd count such as 17, the left column gets 0–7 and the right column 8–16, so
				// key 16's partner index is 16-8 = 8.
				UIButton	LeftButton = g_ModifyKey[i-g_ModifyKey.Length/2].GetButton();
				if( i == g_ModifyKey.Length/2 ) {
					// 最上方
					g_ModifyKey[i].SetButtonDirection( Return, g_ModifyKey[i+1].GetButton(), g_ModifyKey[i-g_ModifyKey.Length/2].GetButton(), LeftButton);
				}
				else if( i == g_ModifyKey.Length-1 ) {
					// 最下方
					g_ModifyKey[i].SetButtonDirection( g_ModifyKey[i-1].GetButton(), Return, g_ModifyKey[i-g_ModifyKey.Length/2].GetButton(), LeftButton);
				}
				else {
					// 中間
					g_ModifyKey[i].SetButtonDirection( g_ModifyKey[i-1].GetButton(), g_ModifyKey[i+1].GetButton(), g_ModifyKey[i-g_ModifyKey.Length/2].GetButton(), LeftButton);
				}
			}
		}

		// 文字
		Transform	TextRoot = transform.FindChild( "Text");
		g_LText = new UIOptionTextLanguage[TextRoot.childCount];
		for( int i = 0; i < g_LText.Length; i++ ) {
			// Children without this component stay null in the array; UpdateLanguage skips those
			// entries.
			g_LText[i] = TextRoot.GetChild( i).GetComponent<UIOptionTextLanguage>();
			if( g_LText[i] != null ) {
				g_LText[i].InitData();
			}
		}

        // 外部透明度
        g_fExternalAlpha = 1.0f;

        // 透明度
        Color	AlphaColor = new Color( 1, 1, 1, g_fAlpha = 0 );

		// The page starts fully transparent; it appears only after SetEnable(true) and the fade in
		// Update.
		SetAllColor( AlphaColor);
	}
	
	/// <summary>
	/// Reapplies the colour every frame while enabled, even after reaching full alpha, so changes
	/// to the external or system alpha show immediately.
	/// </summary>
	void Update () {
		// 時間
		g_fDeltaTime = Time.deltaTime;

        // 系統透明度
        float fSystemAlpha = g_System.GetSystemAlpha();

		// 自己本身透明度
		if( g_bEnable ) {
			// Starting from alpha 0 at 60 fps, this gives 0.25, then 0.4375, then about 0.58,
			// approaching 1 without overshooting.
			g_fAlpha = Mathf.Lerp( g_fAlpha, 1, g_fDeltaTime*g_fShowSpeed);
			Color	AlphaColor = new Color( 1, 1, 1, g_fAlpha*g_fExternalAlpha*fSystemAlpha );
			SetAllColor( AlphaColor);
		}
		else {
			// Lerp toward 0 only shrinks the value and never reaches zero exactly, so the 0.001
			// threshold decides when the fade-out is finished.
			if( g_fAlpha > 0.001f ) {
				g_fAlpha = Mathf.Lerp( g_fAlpha, 0, g_fDeltaTime*g_fShowSpeed);
				Color	AlphaColor = new Color( 1, 1, 1, g_fAlpha*g_fExternalAlpha*fSystemAlpha );
				SetAllColor( AlphaColor);
			}
			else {
				// Deactivation stops further Update calls. The last colour applied stays at the
				// small final alpha rather than 0.
				gameObject.SetActive( false);
			}
		}
	}

	/// <summary>
	/// The assignment inside the condition stores the flag. Enabling restarts the fade from 0.
	/// Disabling keeps the current alpha so that Update fades it out and then deactivates the
	/// object. This method never calls SetActive itself.
	/// </summary>
	public void SetEnable( bool bEnable) {
		if( g_bEnable = bEnable ) {
			// 透明度
        	Color	AlphaColor = new Color( 1, 1, 1, g_fAlpha = 0 );
			SetAllColor( AlphaColor);
		}
	}
	/// <summary>
	/// Hides the page at once, skipping the fade. g_bEnable is left as it was, so GetEnable can
	/// still report true.
	/// </summary>
	public void SetClose() {
        // 透明度
        Color	AlphaColor = new Color( 1, 1, 1, g_fAlpha = 0 );
		SetAllColor( AlphaColor);

		gameObject.SetActive( false);
	}
	
	public bool GetEnable() {
		return g_bEnable;
	}

	/// <summary>
	/// Looks up "Text" and "Image" again on every call and tints each child white with the given
	/// alpha. Each such child must carry the matching UI component.
	/// </summary>
	void SetAllColor( Color Col ) {
		// 內部文字
		Transform	TextRoot = transform.FindChild( "Text");
		if( TextRoot != null ) {
			for( int i = 0; i < TextRoot.childCount; i++ ) {
				TextRoot.GetChild( i).GetComponent<UnityEngine.UI.Text>().color = Col;
			}			
		}

		// 內部圖片
		Transform	ImageRoot = transform.FindChild( "Image");
		if( ImageRoot != null ) {
			for( int i = 0; i < ImageRoot.childCount; i++ ) {
				ImageRoot.GetChild( i).GetComponent<UnityEngine.UI.Image>().color = Col;
			}			
		}

		// Switch按鈕開關
		if( g_SwitchRoot != null ) {
			for( int i = 0; i < g_Switch.Length; i++ ) {
				g_Switch[i].SetColor( Col);
			}
		}

		// 選擇按鍵
		if( g_ModifyKeyRoot != null ) {
			for( int i = 0; i < g_ModifyKey.Length; i++ ) {
				g_ModifyKey[i].SetColor( Col);
			}
		}
		
		// 變更G&M頁面按鈕和Default按鈕
		if( g_ButtonRoot != null ) {
			g_ChangePage.SetColor( Col);
			g_ChangePageFalse.SetColor( Col);
		}
	}

    // 設定外部透明度
    public void SetExternalAlpha( float fAlpha ) {
        // Read only inside Update, so the new value appears on the next frame in which the page is
        // active.
        g_fExternalAlpha = fAlpha;
    }

	// 滑鼠點到的物件
	public UIButton GetIsCursorOn( Vector2 MousePos ) {
		// Groups are tested in order: switches, then modify keys, then the change-page button. A
		// later hit overwrites an earlier one, so the last match wins, and null means nothing is
		// under the cursor.
		UIButton	Return = null;

		// 切換按鈕
		if( g_SwitchRoot != null ) {
			// 調整值按鍵
			for( int i = 0; i < g_Switch.Length; i++ ) {
				UIButton	Tmp = g_Switch[i].GetIsCursorOn( MousePos);
				if( Tmp != null ) {
					Return = Tmp;
				}
			}
		}
		// 修改按鍵
		if( g_ModifyKeyRoot != null ) {
			for( int i = 0; i < g_ModifyKey.Length; i++ ) {
				UIButton	Tmp = g_ModifyKey[i].GetIsCursorOn( MousePos);
				if( Tmp != null ) {
					Return = Tmp;
				}
			}
		}
		// 按鈕
		if( g_ButtonRoot != null ) {
			// 切換頁面
			if( g_ChangePage.GetIsCursorOn( MousePos ) == true ) {
				Return = g_ChangePage;
			}
		}

		return Return;
	}
	
	// 提交切換
	public int[] SubmitSwitch() {
		// Collects each switch's GetIsSubmit result, where a negative value counts as no
		// submission. For example, [-1, 2, -1] is returned as is, while all negatives, or no
		// switch group, yield null.
		if( g_SwitchRoot != null ) {
			int[]	Tmp = new int[g_Switch.Length];
			// 提交FLAG
			bool	bFlag = false;
			for( int i = 0; i < g_Switch.Length; i++ ) {
				Tmp[i] = g_Switch[i].GetIsSubmit();
				if( Tmp[i] >= 0 ) {
					bFlag = true;
				}
			}
			
			// 有東西
			if( bFlag ) {
				return Tmp;
			}
			else {
				return null;
			}
		}
		return null;
	}

	// 按下按鍵偵測
	public int[] KeyDownSwitch( int iIndex, bool bDirection ) {
		// Only the switch at iIndex is asked; every other slot is set to -1. When bDirection is
		// false it calls KeyDownLeft, otherwise KeyDownRight. It returns null if that switch
		// reports a negative value or if iIndex matches no row.
		if( g_SwitchRoot != null ) {
			int[]	Tmp = new int[g_Switch.Length];
			// 提交FLAG
			bool	bFlag = false;
			for( int i = 0; i < g_Switch.Length; i++ ) {
				if( iIndex == i ) {
					if( bDirection == false ) {
						Tmp[i] = g_Switch[i].KeyDownLeft();
					}
					else {
						Tmp[i] = g_Switch[i].KeyDownRight();
					}
					// 偵測完還有改變東西
					if( Tmp[i] >= 0 ) {
						bFlag = true;
					}
				}
				else {
					Tmp[i] = -1;
				}
			}
			
			// 有東西
			if( bFlag ) {
				return Tmp;
			}
			else {
				return null;
			}
		}
		return null;
	}

	// 提交修改按鍵
	public int SubmitModifyKey() {
		// Returns the first key that reports a submit, so a lower index wins if several do.
		// Returns -1 when none do.
		if( g_ModifyKeyRoot != null ) {
			for( int i = 0; i < g_ModifyKey.Length; i++ ) {
				if( g_ModifyKey[i].GetIsSubmit() ) {
					return i;
				}
			}

		}
		return -1;
	}
	
	// 提交換頁面
	public bool SubmitChangePage() {
		// Returns false when the page has no "Button" group.
		if( g_ButtonRoot != null ) {
			return g_ChangePage.GetIsConfirm();
		}
		return false;
	}

	// 第一個按鈕
	public UIButton GetPageFirstLButton() {
		// A switch page has a single column, so this returns the same row as GetPageFirstRButton.
		// On a key page it returns the top of the left column, index 0.
		if( g_SwitchRoot != null ) {
			return g_Switch[0].GetSelectButton();
		}
		
		if( g_ModifyKeyRoot != null ) {
			return g_ModifyKey[0].GetButton();
		}
		
		return null;
	}
	
	// 第一個按鈕
	public UIButton GetPageFirstRButton() {
		// On a key page this returns the top of the right column; with 16 keys that is index 8.
		if( g_SwitchRoot != null ) {
			return g_Switch[0].GetSelectButton();
		}
		
		if( g_ModifyKeyRoot != null ) {
			return g_ModifyKey[0+g_ModifyKey.Length/2].GetButton();
		}
		
		return null;
	}
	
	// 變更頁面按鈕
	public UIButton GetPageChangeButton() {
		if( g_ButtonRoot != null ) {
			return g_ChangePage;
		}
		return null;
	}

	// 最後一個按鈕
	public UIButton GetPageLastLButton() {
		// Bottom of the left column on a key page; with 16 keys that is index 7.
		if( g_SwitchRoot != null ) {
			return g_Switch[g_Switch.Length-1].GetSelectButton();
		}
		
		if( g_ModifyKeyRoot != null ) {
			return g_ModifyKey[g_ModifyKey.Length/2-1].GetButton();
		}
		
		return null;
	}

	// 最後一個按鈕
	public UIButton GetPageLastRButton() {
		// Bottom of the right column on a key page, the very last key; with 16 keys that is index
		// 15.
		if( g_SwitchRoot != null ) {
			return g_Switch[g_Switch.Length-1].GetSelectButton();
		}
		
		if( g_ModifyKeyRoot != null ) {
			return g_ModifyKey[g_ModifyKey.Length-1].GetButton();
		}
		
		return null;
	}

	// 設定Default值
	public void SetDefault() {
		// 清空切換按鈕
		if( g_SwitchRoot != null ) {
			// The else-if means a page that has switches only resets the switches. Keys are reset
			// only when there is no switch group.
			for( int i = 0; i < g_Switch.Length; i++ ) {
				g_Switch[i].SetDefault();
			}
		}
		// 清空修改按鈕
		else if( g_ModifyKeyRoot != null ) {
			for( int i = 0; i < g_ModifyKey.Length; i++ ) {
				g_ModifyKey[i].SetDefault();
			}
		}
	}
	
	// 設定Default值 但是只能設定一個按鈕而已
	public void SetDefaultIndex( int iIndex ) {
		// 清空切換按鈕
		if( g_SwitchRoot != null ) {
			// An out-of-range index is ignored without any message. The same switch-first
			// precedence applies as in SetDefault.
			if( ( iIndex >= 0 ) && ( iIndex < g_Switch.Length ) ) {
				g_Switch[iIndex].SetDefault();
			}
		}
		// 清空修改按鈕
		else if( g_ModifyKeyRoot != null ) {
			if( ( iIndex >= 0 ) && ( iIndex < g_ModifyKey.Length ) ) {
				g_ModifyKey[iIndex].SetDefault();
			}
		}
	}
	
	// 取得目前數值
	public int[] GetValue() {
		// 切換按鈕
		if( g_SwitchRoot != null ) {
			// Switch rows report their selected index, and key cells report their bound value. The
			// result has one entry per row of whichever group is present, or null if there is
			// neither.
			int[]	Tmp = new int[g_Switch.Length];
			for( int i = 0; i < Tmp.Length; i++ ) {
				Tmp[i] = g_Switch[i].GetIndex();
			}
			return Tmp;
		}
		// 修改按鈕
		else if( g_ModifyKeyRoot != null ) {
			int[]	Tmp = new int[g_ModifyKey.Length];
			for( int i = 0; i < Tmp.Length; i++ ) {
				Tmp[i] = g_ModifyKey[i].GetValue();
			}
			return Tmp;
		}
		return null;
	}
	
	// 設定數值
	public void SetValue( int iPage ) {
		// iPage picks which Config fields feed the rows: 0–3 fill switch rows, and 4–9 fill key
		// cells. Any other value changes nothing. The guard only checks that at least one group
		// exists, not that the page has the group or row count this case indexes.
		if( ( g_SwitchRoot == null )&&( g_ModifyKeyRoot == null ) ) {
			Debug.Log( "無法設定頁面 : " + iPage);
			return;
		}
		switch( iPage ) {
		case 0:
			// 遊戲
			g_Switch[0].SetValue( Config.iGameCursorSpeed);
			g_Switch[1].SetValue( Config.iGameAttackShake);
			g_Switch[2].SetValue( Config.iGameAttackPause);
			g_Switch[3].SetValue( Config.iGameControllerShake);
			g_Switch[4].SetValue( Config.iGameCharacterSkin);
			g_Switch[5].SetValue( Config.iGameControllerType);
			// Language row mapping: Traditional and generic Chinese give 0, Simplified gives 1,
			// Japanese gives 3, and English plus every other language give 2.
			switch( (SystemLanguage)Config.iSystemLanguage ) {
			case SystemLanguage.ChineseTraditional:
			case SystemLanguage.Chinese:
				g_Switch[6].SetValue( 0);
				break;
			case SystemLanguage.ChineseSimplified:
				g_Switch[6].SetValue( 1);
				break;
			case SystemLanguage.English:
			default:
				g_Switch[6].SetValue( 2);
				break;
			case SystemLanguage.Japanese:
				g_Switch[6].SetValue( 3);
				break;
			}
			break;
		case 1:
			g_Switch[0].SetValue( Config.iSceneFull);
			g_Switch[1].SetValue( Config.iSceneResolution);
			g_Switch[2].SetValue( Config.iSceneQuality);
			g_Switch[3].SetValue( Config.iSceneDOF);
			break;
		case 2:
			// 攝影機
			g_Switch[0].SetValue( Config.iCameraDistance);
			g_Switch[1].SetValue( Config.iCameraHorizontalReverse);
			g_Switch[2].SetValue( Config.iCameraVerticalReverse);
			g_Switch[3].SetValue( Config.iCameraMouseSpeed);
			g_Switch[4].SetValue( Config.iCameraControllerSpeed);
			g_Switch[5].SetValue( Config.iCameraMoveLerp);
			g_Switch[6].SetValue( Config.iCameraLockAutoSwitch);
			break;
		case 3:
			// 聲音
			g_Switch[0].SetValue( Config.iAudioAll);
			g_Switch[1].SetValue( Config.iAudioBGM);
			g_Switch[2].SetValue( Config.iAudioSoundEffect);
			g_Switch[3].SetValue( Config.iAudioVoice);
			break;
		case 4:
			// 鍵盤按鍵修改1
			g_ModifyKey[0].SetValue( Config.iKM_MoveFront);			// 前進
			g_ModifyKey[1].SetValue( Config.iKM_MoveBack);			// 後退
			g_ModifyKey[2].SetValue( Config.iKM_MoveLeft);			// 左走
			g_ModifyKey[3].SetValue( Config.iKM_MoveRight);			// 右走
			g_ModifyKey[4].SetValue( Config.iKM_Attack);			// 攻擊
			g_ModifyKey[5].SetValue( Config.iKM_Aim);				// 瞄準
			g_ModifyKey[6].SetValue( Config.iKM_Shot);				// 瞬射
			g_ModifyKey[7].SetValue( Config.iKM_Switch);			// 變身
			g_ModifyKey[8].SetValue( Config.iKM_Dash);				// 衝刺
			g_ModifyKey[9].SetValue( Config.iKM_ResetCamera);		// 重設攝影機
			g_ModifyKey[10].SetValue( Config.iKM_Jump);				// 跳
			g_ModifyKey[11].SetValue( Config.iKM_Dodge);			// 迴避
			g_ModifyKey[12].SetValue( Config.iKM_Charge);			// 蓄力
			g_ModifyKey[13].SetValue( Config.iKM_Check);			// 詢問
			g_ModifyKey[14].SetValue( Config.iKM_UseItem);			// 使用道具
			g_ModifyKey[15].SetValue( Config.iKM_Discard);			// 丟棄道具
			break;
		case 5:
			// Xbox按鍵修改1
			g_ModifyKey[0].SetValue( Config.iXB_Attack);			// 攻擊
			g_ModifyKey[1].SetValue( Config.iXB_Aim);				// 瞄準
			g_ModifyKey[2].SetValue( Config.iXB_Shot);				// 瞬射
			g_ModifyKey[3].SetValue( Config.iXB_Switch);			// 變身
			g_ModifyKey[4].SetValue( Config.iXB_Dash);				// 衝刺
			g_ModifyKey[5].SetValue( Config.iXB_ResetCamera);		// 重設攝影機
			g_ModifyKey[6].SetValue( Config.iXB_Jump);				// 跳
			g_ModifyKey[7].SetValue( Config.iXB_Dodge);				// 迴避
			g_ModifyKey[8].SetValue( Config.iXB_Charge);			// 蓄力
			g_ModifyKey[9].SetValue( Config.iXB_Check);				// 詢問
			g_ModifyKey[10].SetValue( Config.iXB_UseItem);			// 使用道具
			g_ModifyKey[11].SetValue( Config.iXB_DiscardItem);		// 丟棄道具
			g_ModifyKey[12].SetValue( Config.iXB_ItemSelectL);		// 選擇道具←
			g_ModifyKey[13].SetValue( Config.iXB_ItemSelectR);		// 選擇道具→
			g_ModifyKey[14].SetValue( Config.iXB_Pause);			// 選單鍵
			// 選單按鍵
			g_ModifyKey[15].SetValue( Config.iXB_Submit);			// 決定鍵
			g_ModifyKey[16].SetValue( Config.iXB_Cancel);			// 取消鍵
			break;
		case 6:
			// 鍵盤按鍵修改2
			g_ModifyKey[0].SetValue( Config.iKM_Walk);				// 行走
			g_ModifyKey[1].SetValue( Config.iKM_ItemSelectL);		// 選擇道具←
			g_ModifyKey[2].SetValue( Config.iKM_ItemSelectR);		// 選擇道具→
			g_ModifyKey[3].SetValue( Config.iKM_FastNull);			// 無屬性
			g_ModifyKey[4].SetValue( Config.iKM_FastIce);			// 冰屬性
			g_ModifyKey[5].SetValue( Config.iKM_FastFire);			// 火屬性
			g_ModifyKey[6].SetValue( Config.iKM_FastLightning);		// 雷屬性
			// Cell 7 is not written on this page, so it keeps whatever value it already held.
			g_ModifyKey[8].SetValue( Config.iKM_FastItem00);		// 道具01
			g_ModifyKey[9].SetValue( Config.iKM_FastItem01);		// 道具02
			g_ModifyKey[10].SetValue( Config.iKM_FastItem02);		// 道具03
			g_ModifyKey[11].SetValue( Config.iKM_FastItem03);		// 道具04
			g_ModifyKey[12].SetValue( Config.iKM_FastItem04);		// 道具05
			g_ModifyKey[13].SetValue( Config.iKM_FastItem05);		// 道具06
			g_ModifyKey[14].SetValue( Config.iKM_FastItem06);		// 道具07
			g_ModifyKey[15].SetValue( Config.iKM_FastItem07);		// 道具08
			break;
		case 7:
			// Xbox按鍵修改2
			g_ModifyKey[0].SetValue( Config.iXB_MoveFront);			// 前進
			g_ModifyKey[1].SetValue( Config.iXB_MoveBack);			// 後退
			g_ModifyKey[2].SetValue( Config.iXB_MoveLeft);			// 左走
			g_ModifyKey[3].SetValue( Config.iXB_MoveRight);			// 右走
			g_ModifyKey[4].SetValue( Config.iXB_CameraUp);			// 攝影機上
			g_ModifyKey[5].SetValue( Config.iXB_CameraDown);		// 攝影機下
			g_ModifyKey[6].SetValue( Config.iXB_CameraLeft);		// 攝影機左
			g_ModifyKey[7].SetValue( Config.iXB_CameraRight);		// 攝影機右
			// 選單按鍵
			g_ModifyKey[8].SetValue( Config.iXB_OptionUp);			// 選單上
			g_ModifyKey[9].SetValue( Config.iXB_OptionDown);		// 選單下
			g_ModifyKey[10].SetValue( Config.iXB_OptionLeft);		// 選單左
			g_ModifyKey[11].SetValue( Config.iXB_OptionRight);		// 選單右
			// 滑鼠按鍵
			g_ModifyKey[12].SetValue( Config.iXB_CursorUp);			// 滑鼠上
			g_ModifyKey[13].SetValue( Config.iXB_CursorDown);		// 滑鼠下
			g_ModifyKey[14].SetValue( Config.iXB_CursorLeft);		// 滑鼠左
			g_ModifyKey[15].SetValue( Config.iXB_CursorRight);		// 滑鼠右
			break;
		case 8:
			// PS4按鍵修改1
			g_ModifyKey[0].SetValue( Config.iPS4_Attack);			// 攻擊
			g_ModifyKey[1].SetValue( Config.iPS4_Aim);				// 瞄準
			g_ModifyKey[2].SetValue( Config.iPS4_Shot);				// 瞬射
			g_ModifyKey[3].SetValue( Config.iPS4_Switch);			// 變身
			g_ModifyKey[4].SetValue( Config.iPS4_Dash);				// 衝刺
			g_ModifyKey[5].SetValue( Config.iPS4_ResetCamera);		// 重設攝影機
			g_ModifyKey[6].SetValue( Config.iPS4_Jump);				// 跳
			g_ModifyKey[7].SetValue( Config.iPS4_Dodge);			// 迴避
			g_ModifyKey[8].SetValue( Config.iPS4_Charge);			// 蓄力
			g_ModifyKey[9].SetValue( Config.iPS4_Check);			// 詢問
			g_ModifyKey[10].SetValue( Config.iPS4_UseItem);			// 使用道具
			g_ModifyKey[11].SetValue( Config.iPS4_DiscardItem);		// 丟棄道具
			g_ModifyKey[12].SetValue( Config.iPS4_ItemSelectL);		// 選擇道具←
			g_ModifyKey[13].SetValue( Config.iPS4_ItemSelectR);		// 選擇道具→
			g_ModifyKey[14].SetValue( Config.iPS4_Pause);			// 選單鍵
			// 選單按鍵
			g_ModifyKey[15].SetValue( Config.iPS4_Submit);			// 決定鍵
			g_ModifyKey[16].SetValue( Config.iPS4_Cancel);			// 取消鍵
			break;
		case 9:
			// PS4按鍵修改2
			g_ModifyKey[0].SetValue( Config.iPS4_MoveFront);		// 前進
			g_ModifyKey[1].SetValue( Config.iPS4_MoveBack);			// 後退
			g_ModifyKey[2].SetValue( Config.iPS4_MoveLeft);			// 左走
			g_ModifyKey[3].SetValue( Config.iPS4_MoveRight);		// 右走
			g_ModifyKey[4].SetValue( Config.iPS4_CameraUp);			// 攝影機上
			g_ModifyKey[5].SetValue( Config.iPS4_CameraDown);		// 攝影機下
			g_ModifyKey[6].SetValue( Config.iPS4_CameraLeft);		// 攝影機左
			g_ModifyKey[7].SetValue( Config.iPS4_CameraRight);		// 攝影機右
			// 選單按鍵
			g_ModifyKey[8].SetValue( Config.iPS4_OptionUp);			// 選單上
			g_ModifyKey[9].SetValue( Config.iPS4_OptionDown);		// 選單下
			g_ModifyKey[10].SetValue( Config.iPS4_OptionLeft);		// 選單左
			g_ModifyKey[11].SetValue( Config.iPS4_OptionRight);		// 選單右
			// 滑鼠按鍵
			g_ModifyKey[12].SetValue( Config.iPS4_CursorUp);		// 滑鼠上
			g_ModifyKey[13].SetValue( Config.iPS4_CursorDown);		// 滑鼠下
			g_ModifyKey[14].SetValue( Config.iPS4_CursorLeft);		// 滑鼠左
			g_ModifyKey[15].SetValue( Config.iPS4_CursorRight);		// 滑鼠右
			break;
		}
	}

	// 取得換頁按鈕位置
	// -1 不是	0 是Left	1 是Right
	public int GetChangePagePos() {
		// Answers by which marker child exists under "Button": "L" is checked first, so it wins if
		// both exist. Returns -1 when there is no group or no marker.
		if( g_ButtonRoot == null ) {
			return -1;
		}

		if( g_ButtonRoot.FindChild( "L") != null ) {
			return 0;
		}
		else if( g_ButtonRoot.FindChild( "R") != null ) {
			return 1;
		}
		return -1;
	}
	
	// 取得按鈕長度
	public int GetButtonLength() {
		// Switch count takes precedence; -1 means the page has neither group.
		if( g_SwitchRoot != null ) {
			return g_Switch.Length;
		}
		else if( g_ModifyKeyRoot != null ) {
			return g_ModifyKey.Length;
		}
		else {
			return -1;
		}
	}
	
	// 更新語言
	public void UpdateLanguage( SystemUILanguage Language ) {
		// 指令文字
		for( int i = 0; i < g_LText.Length; i++ ) {
			// Forwards to each text component collected in InitData; slots without the component
			// are skipped.
			if( g_LText[i] != null ) {
				g_LText[i].UpdateLanguage( Language);
			}
		}
	}
}
