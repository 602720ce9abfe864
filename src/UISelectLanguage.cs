/*
 * Runs a popup panel where the player picks the system language from four buttons. InitData finds
 * the children and links the buttons into an up/down ring. SetEnable opens or closes the panel,
 * and Update fades and scales it. After a 0.2 s lockout, Update takes the hover target from
 * CursorOn and direction keys before testing submit. Confirming a button stores a language code in
 * Config, saves the config, asks the system controller to refresh its text and closes the panel,
 * which then fades until the GameObject is deactivated.
 */
using UnityEngine.UI;
using UnityEngine;
public class UISelectLanguage : MonoBehaviour {
	
	SystemUIController g_System;
	RectTransform g_RT;
	bool g_bEnable;
	/// <summary>
	/// Pop-in scale. It is set to 0.5 by InitData and on each open, then eased toward 1.
	/// </summary>
	float g_fScale;
	Text g_TTitle;
	Image g_IFrameUp;
	Image g_IFrameDown;

	UIButton g_BTChinese;
	UIButton g_BSChinese;
	UIButton g_BEnalish;
	UIButton g_BJapanse;

	float g_fAlpha;
	const float g_fShowSpeed = 10;

	RectTransform g_RtSelect;

	Image g_ISelectL;
	Image g_ISelectR;

	/// <summary>
	/// The button the marker follows. Hover or a direction key sets it, and opening clears it.
	/// </summary>
	UIButton g_BSelect;
	bool g_bSelect;

	float g_fSelectAlpha;

	/// <summary>
	/// Input is ignored until g_fControllVal has gathered 0.2 s of frame time after SetEnable.
	/// </summary>
	const float g_fControll = 0.2f;
	float g_fControllVal;

	float g_fDeltaTime;
	
	/// <summary>
	/// Hover flag for this frame and the previous one. The sound plays only on a false-to-true
	/// change.
	/// </summary>
	bool g_bCursor;
	bool g_bPreCursor;

	void Start () 
	{
	
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void InitData (SystemUIController System)
	{
		g_System = System;

		g_RT = transform.GetComponent<RectTransform>();
		g_fScale = 0.5f;
		g_RT.localScale = new Vector3(g_fScale,g_fScale,1);

		g_TTitle = g_RT.FindChild("TTitle").GetComponent<Text>();
		g_IFrameUp = g_RT.FindChild("FrameUp").GetComponent<Image>();
		g_IFrameDown = g_RT.FindChild("FrameDown").GetComponent<Image>();

		g_BTChinese = g_RT.FindChild("BTraditionalChinese").GetComponent<UIButton>();
		g_BTChinese.InitData(g_System);
		g_BSChinese = g_RT.FindChild("BSimplifiedChinese").GetComponent<UIButton>();
		g_BSChinese.InitData(g_System);
		g_BEnalish = g_RT.FindChild("BEnglish").GetComponent<UIButton>();
		g_BEnalish.InitData(g_System);
		g_BJapanse = g_RT.FindChild("BJapanese").GetComponent<UIButton>();
		g_BJapanse.InitData(g_System);

		// Up and down form a ring g_BTChinese, g_BSChinese, g_BEnalish, g_BJapanse. Left and right
		// point at the button itself, so sideways input keeps the current choice.
		g_BTChinese.SetUpButton(g_BJapanse);
		g_BTChinese.SetDownButton(g_BSChinese);
		g_BTChinese.SetLeftButton(g_BTChinese);
		g_BTChinese.SetRightButton(g_BTChinese);

		g_BSChinese.SetUpButton(g_BTChinese);
		g_BSChinese.SetDownButton(g_BEnalish);
		g_BSChinese.SetLeftButton(g_BSChinese);
		g_BSChinese.SetRightButton(g_BSChinese);
		
		g_BEnalish.SetUpButton(g_BSChinese);
		g_BEnalish.SetDownButton(g_BJapanse);
		g_BEnalish.SetLeftButton(g_BEnalish);
		g_BEnalish.SetRightButton(g_BEnalish);
		
		g_BJapanse.SetUpButton(g_BEnalish);
		g_BJapanse.SetDownButton(g_BTChinese);
		g_BJapanse.SetLeftButton(g_BJapanse);
		g_BJapanse.SetRightButton(g_BJapanse);

		// g_fAlpha is zeroed inside the call, so the panel starts transparent.
		SetColor(new Color(1,1,1, g_fAlpha=0));

		g_RtSelect = g_RT.FindChild("BSelect").GetComponent<RectTransform>();
		g_ISelectL = g_RtSelect.FindChild("L").GetComponent<Image>();
		g_ISelectR = g_RtSelect.FindChild("R").GetComponent<Image>();
		g_ISelectR.color = g_ISelectL.color = new Color(1,1,1,g_fSelectAlpha =0);

		g_RT.gameObject.SetActive(g_bEnable = false);
		return;
	}

	void Update()
	{
		g_fDeltaTime = Time.deltaTime;

		g_bCursor = false;

		if(g_bEnable)
		{
			g_fAlpha = Mathf.Lerp(g_fAlpha, 1, g_fDeltaTime * g_fShowSpeed);
			SetColor(new Color(1,1,1, g_fAlpha));

			// Scale eases every open frame with no cutoff, so localScale is rewritten each frame.
			g_fScale = Mathf.Lerp(g_fScale, 1, g_fDeltaTime * g_fShowSpeed);
			g_RT.localScale = new Vector3(g_fScale,g_fScale,1);

			// The early return during the lockout skips hover, keys, the marker and the sound
			// check.
			if(g_fControllVal < g_fControll)
			{
				g_fControllVal += g_fDeltaTime;
				return;
			}

			//マウス位置
			CursorOn(g_System.GetCursorPos());

			// The direction checks are separate ifs, so several directions read in the same frame
			// each take a step in turn. With nothing selected, or a null link, the selection falls
			// back to g_BEnalish. Each step moves the shared cursor onto the new button.
			if(GameInput.GetOptionSelectUp(g_fDeltaTime) == true)
			{
				g_bPreCursor=false;

				//上
				if(g_BSelect == null)
				{
					g_BSelect = g_BEnalish;
				}
				else
				{
					g_BSelect = g_BSelect.GetUpButton();

					if(g_BSelect == null)
					{
						g_BSelect = g_BEnalish;
					}
				}

				g_System.SetCursorPos(g_BSelect.GetPos());
			}
			if(GameInput.GetOptionSelectDown(g_fDeltaTime) == true)
			{
				g_bPreCursor = false;

				//下移動
				if(g_BSelect == null)
				{
					g_BSelect = g_BEnalish;
				}
				else
				{
					g_BSelect = g_BSelect.GetDownButton();
					
					if(g_BSelect == null)
					{
						g_BSelect = g_BEnalish;
					}
				}

				g_System.SetCursorPos(g_BSelect.GetPos());
			}				
			if(GameInput.GetOptionSelectLeft(g_fDeltaTime) == true)
			{
				g_bPreCursor = false;

				//左
				if(g_BSelect == null)
				{
					g_BSelect = g_BEnalish;
				}
				else
				{
					g_BSelect = g_BSelect.GetLeftButton();
					
					if(g_BSelect == null)
					{
						g_BSelect = g_BEnalish;
					}
				}		

				g_System.SetCursorPos(g_BSelect.GetPos());
			}
			if(GameInput.GetOptionSelectRight(g_fDeltaTime) == true)
			{
				g_bPreCursor = false;

				//右
				if(g_BSelect == null)
				{
					g_BSelect = g_BEnalish;
				}
				else
				{
					g_BSelect = g_BSelect.GetRightButton();
					
					if(g_BSelect == null)
					{
						g_BSelect = g_BEnalish;
					}
				}		

				g_System.SetCursorPos(g_BSelect.GetPos());
			}					

			//セレクト座標入力
			if(g_bSelect == true)
			{
				g_RtSelect.anchoredPosition = g_BSelect.GetPos();
				g_fSelectAlpha = Mathf.Lerp(g_fSelectAlpha, 1, g_fDeltaTime * g_fShowSpeed);
			}
			else
			{
				g_fSelectAlpha = Mathf.Lerp(g_fSelectAlpha, 0, g_fDeltaTime * g_fShowSpeed);
			}
			g_ISelectR.color = g_ISelectL.color = new Color(1,1,1,g_fSelectAlpha);

			// Submit is tested after movement. A confirmed press returns before the hover sound
			// check.
			if(GameInput.GetSubmitKeyDown()==true)
			{
				if(KeyDownSubmit()==true)
				{
					return;
				}
			}
			

		}
		else
		{
			g_fAlpha = Mathf.Lerp(g_fAlpha, 0, g_fDeltaTime * g_fShowSpeed);
			SetColor(new Color(1,1,1, g_fAlpha));

			// The GameObject is deactivated once alpha drops below 0.001, and that stops further
			// Update calls.
			if(g_fAlpha < 0.001f)
			{
				g_RT.gameObject.SetActive(false);
			}

			g_fSelectAlpha = Mathf.Lerp(g_fSelectAlpha, 0, g_fDeltaTime * g_fShowSpeed);
			g_ISelectR.color = g_ISelectL.color = new Color(1,1,1,g_fSelectAlpha);
		}

		//カーソル盛り上がり音
		if(g_bPreCursor == false && g_bCursor == true)
		{
			g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.CURSORON);
		}
		
		g_bPreCursor = g_bCursor;

	}

	/// <summary>
	/// カーソル一致
	/// </summary>
	void CursorOn(Vector2 MousePos)
	{
		// No early exit: when hit areas overlap, the last matching button wins. A miss leaves
		// g_BSelect unchanged.
		g_bSelect = false;

		if(g_BTChinese.GetIsCursorOn(MousePos) == true)
		{
			g_bSelect = g_bCursor = true;
			g_BSelect = g_BTChinese;
		}
		if(g_BSChinese.GetIsCursorOn(MousePos) == true)
		{
			g_bSelect = g_bCursor = true;
			g_BSelect = g_BSChinese;
		}
		if(g_BEnalish.GetIsCursorOn(MousePos) == true)
		{
			g_bSelect = g_bCursor = true;
			g_BSelect = g_BEnalish;
		}
		if(g_BJapanse.GetIsCursorOn(MousePos) == true)
		{
			g_bSelect = g_bCursor = true;
			g_BSelect = g_BJapanse;
		}
	}

	/// <summary>
	/// キーダウンで確定
	/// </summary>
	/// <returns><c>true</c>, if down submit was kayed, <c>false</c> otherwise.</returns>
	bool KeyDownSubmit()
	{
		// The first confirmed button writes its code to Config.iSystemLanguage, saves the config
		// and calls g_System.UpdateLanguage before closing. The switch in SetEnable reads the
		// stored code back on the next open.
		if(g_BTChinese.GetIsConfirm()==true)
		{
            g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.APPLY);
            Config.iSystemLanguage = 6;
			Config.SaveConfig();
			g_System.UpdateLanguage();
			SetEnable(false);
			return true;
		}
		if(g_BSChinese.GetIsConfirm()==true)
		{
            g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.APPLY);
            Config.iSystemLanguage = 40;
			Config.SaveConfig();
			g_System.UpdateLanguage();
			SetEnable(false);
			return true;
		}
		if(g_BEnalish.GetIsConfirm()==true)
		{
            g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.APPLY);
            Config.iSystemLanguage = 10;
			Config.SaveConfig();
			g_System.UpdateLanguage();
			SetEnable(false);
			return true;
		}
		if(g_BJapanse.GetIsConfirm()==true)
		{
            g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.APPLY);
            Config.iSystemLanguage = 22;
            Config.SaveConfig();
			g_System.UpdateLanguage();
			SetEnable(false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 有効
	/// </summary>
	public void SetEnable(bool bEnable)
	{
		// Operator precedence makes this g_bEnable = (bEnable == true). With no same-state check,
		// every open call replays the sound and restarts the animations.
		if(g_bEnable = bEnable == true)
		{
			g_System.SetCursorEnable(true);

			g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.OPTION);
            
			//マウスカーソルを隠してるかどうか
			if(g_System.GetIsHideCursor() == true)
			{
				// The hidden cursor is placed on the button that matches the stored language. The
				// default label comes before the Japanese case, which C# allows and which does not
				// change matching.
				switch(Config.iSystemLanguage)
				{
				case (int)SystemLanguage.ChineseTraditional:
				case (int)SystemLanguage.Chinese:
					g_System.SetCursorPos(g_BTChinese.GetPos());
					break;
				case (int)SystemLanguage.ChineseSimplified:
					g_System.SetCursorPos(g_BSChinese.GetPos());
					break;
				default:
					g_System.SetCursorPos(g_BEnalish.GetPos());
					break;	
				case (int)SystemLanguage.Japanese:
					g_System.SetCursorPos(g_BJapanse.GetPos());
					break;
				}
			}
			
			g_RT.gameObject.SetActive(true);
			g_fAlpha = 0;
			SetColor(new Color(1,1,1, g_fAlpha));


			g_fSelectAlpha = 0;
			g_ISelectR.color = g_ISelectL.color = new Color(1,1,1,g_fSelectAlpha);

			g_fScale = 0.5f;
			g_RT.localScale = new Vector3(g_fScale,g_fScale,1);

			g_BSelect = null;
		}
		else
		{
			g_System.SetCursorEnable(false);
			// Probing a point far off-screen clears g_bSelect, so the marker fades while the panel
			// closes.
			CursorOn(new Vector2(-10000,-10000));
		}
		// Both open and close restart the input lockout.
		g_fControllVal = 0;
	}

	/// <summary>
	/// 有効
	/// </summary>
	public bool GetEnable()
	{
		return g_bEnable;
	}
	
    /// <summary>
	/// 色つける
	/// </summary>
	void SetColor(Color Col)
	{
		// One colour covers the frames, the title and all four buttons. The marker gets its own
		// alpha in Update.
		g_IFrameUp.color = g_IFrameDown.color =
		g_TTitle.color = Col;
		g_BTChinese.SetColor(Col);
		g_BSChinese.SetColor(Col);
		g_BEnalish.SetColor(Col);
		g_BJapanse.SetColor(Col);
	}
}
