/*
 * Runs a popup panel for choosing the difficulty of a new game. InitData finds the child widgets,
 * links the buttons for keyboard navigation and starts the panel closed. SetEnable opens or closes
 * the panel, and Update fades and scales it every frame while reading mouse and key input. While
 * the panel is open, Update first waits out a short input lockout, then lets CursorOn pick the
 * button under the shared cursor, and sends submit to KeyDownSubmit. Closing fades the panel out
 * over several frames and only then deactivates its GameObject.
 */
using UnityEngine.UI;
using UnityEngine;
public class UISelectDifficult : MonoBehaviour {
	
	SystemUIController g_System;
	
	RectTransform g_RT;
	RectTransform g_RtSelect;

	/// <summary>
	/// The logical open state. After this turns false the GameObject stays active until the
	/// fade-out finishes.
	/// </summary>
	bool g_bEnable;
	/// <summary>
	/// Pop-in scale. It is reset to 0.5 on open and eased toward 1.
	/// </summary>
	float g_fScale;
	/// <summary>
	/// Panel fade level from 0 to 1. It is multiplied by the system-wide alpha before use.
	/// </summary>
	float g_fAlpha;

	/// <summary>
	/// Lerp rate per second. At 60 fps, t = deltaTime * 10 is about 0.167, so each frame closes
	/// about a sixth of the remaining gap.
	/// </summary>
	const float g_fShowSpeed = 10;

	Image		g_IFrameUp;
	Image		g_IFrameDown;
	Image		g_ISelectL;
	Image		g_ISelectR;

	Text		g_TTitle;
	Text		g_TText;

	/// <summary>
	/// Descriptions copied into g_TText while the cursor rests on a difficulty. UpdateLanguage
	/// fills them, and they stay empty until it runs.
	/// </summary>
	string		g_sEasyDifficult = string.Empty;
	string		g_sNormalDifficult = string.Empty;
	string		g_sHardDifficult = string.Empty;

	UIButton	g_BEasy;
	UIButton	g_BNormal;
	UIButton	g_BHard;
	UIButton	g_BRentun;
	UIButton	g_BSelect;

	/// <summary>
	/// True in a frame when CursorOn found a button under the cursor. It decides whether the
	/// selection marker fades in or out.
	/// </summary>
	bool		g_bSelect;
	float		g_fSelectAlpha;

	/// <summary>
	/// Input lockout: after each SetEnable, Update ignores input until g_fControllVal has gathered
	/// 0.2 s of frame time.
	/// </summary>
	const float g_fControll = 0.2f;
	float g_fControllVal;

	/// <summary>
	/// g_bCursorOn says whether the cursor is on any button this frame. g_bPreCursor keeps last
	/// frame's value, so the hover sound plays only on the frame the cursor arrives.
	/// </summary>
	bool g_bCursorOn;
	bool g_bPreCursor;
	
	float g_fDeltaTime;

	void Start () 
	{
	
	}
	
    /// <summary>
    /// めにゅーばたんぶよくせっと
    /// </summary>
	public void InitData(SystemUIController System)
	{
		g_System = System;

		g_RT = GetComponent<RectTransform>();

		g_IFrameUp = g_RT.FindChild("IFrameUp").GetComponent<Image>();
		g_IFrameDown = g_RT.FindChild("IFrameDown").GetComponent<Image>();

		g_TTitle = g_RT.FindChild("Title").GetComponent<Text>();		
		g_TText = g_RT.FindChild("Text").GetComponent<Text>();

		// Each name lookup must find its child: FindChild returns null for a missing name, and the
		// GetComponent call then throws.
		Transform ButtonRoot = g_RT.FindChild("Button");
		g_BEasy = ButtonRoot.FindChild("BEasy").GetComponent<UIButton>();
		g_BEasy.InitData(g_System);
		
		g_BNormal = ButtonRoot.FindChild("BNormal").GetComponent<UIButton>();
		g_BNormal.InitData(g_System);
		
		g_BHard = ButtonRoot.FindChild("BHard").GetComponent<UIButton>();
		g_BHard.InitData(g_System);

		// Hard stays hidden and is left out of the up/down chain below, so keyboard
		// navigation from Normal or Return skips it.
		g_BHard.SetActive(false);
		
		g_BRentun = ButtonRoot.FindChild("BReture").GetComponent<UIButton>();
		g_BRentun.InitData(g_System);

		// The panel starts fully transparent so that the first open fades in.
		g_fAlpha = 0;
		SetColor(new Color(1,1,1,0));
		
		g_BSelect = null;
		g_RtSelect = g_RT.FindChild("Select").GetComponent<RectTransform>();

		g_ISelectL = g_RtSelect.FindChild("L").GetComponent<Image>();
		g_ISelectR = g_RtSelect.FindChild("R").GetComponent<Image>();
		g_fSelectAlpha = 0;
		g_ISelectL.color = g_ISelectR.color = g_TText.color = 
			new Color(1,1,1,g_fSelectAlpha);

		// Up/down form a ring Easy, Normal, Return; left/right point at the button itself,
		// so sideways input keeps the current choice.
		g_BEasy.SetUpButton(g_BRentun);
		g_BEasy.SetDownButton(g_BNormal);
		g_BEasy.SetLeftButton(g_BEasy);
		g_BEasy.SetRightButton(g_BEasy);

		g_BNormal.SetUpButton(g_BEasy);
		g_BNormal.SetDownButton(g_BRentun);
		g_BNormal.SetLeftButton(g_BNormal);
		g_BNormal.SetRightButton(g_BNormal);

		g_BHard.SetUpButton(g_BNormal);
		g_BHard.SetDownButton(g_BRentun);
		g_BHard.SetLeftButton(g_BHard);
		g_BHard.SetRightButton(g_BHard);

		g_BRentun.SetUpButton(g_BNormal);
		g_BRentun.SetDownButton(g_BEasy);
		g_BRentun.SetLeftButton(g_BRentun);
		g_BRentun.SetRightButton(g_BRentun);

		// The panel starts closed and inactive. SetEnable(true) activates it again.
		g_RT.gameObject.SetActive(g_bEnable = false);
	}

	void Update()
	{
		g_fDeltaTime = Time.deltaTime;

		// The global UI alpha is multiplied into every colour below, so this panel fades together
		// with the rest of the UI.
		float fAlpha = g_System.GetSystemAlpha();

		// This is cleared every frame. CursorOn sets it again on a hit, and the sound check at the
		// end reads it.
		g_bCursorOn = false;

		if(g_bEnable)
		{
			g_fAlpha = Mathf.Lerp(g_fAlpha, 1, g_fDeltaTime * g_fShowSpeed);
			Color Col = new Color(1,1,1, g_fAlpha* fAlpha);
			SetColor(Col);

			// Easing stops once the scale passes 0.999, so localScale is no longer rewritten and
			// stays just under 1.
			if(g_fScale < 0.999f)
			{
				g_fScale = Mathf.Lerp(g_fScale, 1, g_fDeltaTime * g_fShowSpeed);
				g_RT.localScale = new Vector3(g_fScale,g_fScale,1);
			}

			// The early return during the lockout also skips the marker update and the hover sound
			// check below.
			if(g_fControllVal < g_fControll)
			{
				g_fControllVal += g_fDeltaTime;
				return;
			}

			//マウス位置
			CursorOn(g_System.GetCursorPos());

			// Submit acts on what each button's GetIsConfirm reports, not on g_BSelect.
			if(GameInput.GetSubmitKeyDown())
			{
				KeyDownSubmit();

				return;
			}

			if(GameInput.GetCancelKeyDown())
			{				
				g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
				SetEnable(false);
				return;
			}

			if(GameInput.GetOptionKeyDown(false))
			{
				g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);				
				SetEnable(false);
				return;
			}

			// Direction keys step along the links set in InitData, and the else-if chain allows
			// one step per frame. With nothing selected, or a null link, the selection lands on
			// Easy. Clearing g_bPreCursor lets the end-of-frame check play the cursor sound this
			// frame if the cursor was on a button.
			if(GameInput.GetOptionSelectUp(g_fDeltaTime) == true)
			{
				g_bPreCursor = false;

				//上
				if(g_BSelect == null)
				{
					g_BSelect = g_BEasy;
				}
				else
				{
					g_BSelect = g_BSelect.GetUpButton();

					if(g_BSelect == null)
					{
						g_BSelect = g_BEasy;
					}
				}

				g_System.SetCursorPos(g_BSelect.GetPos());
			}
			else if(GameInput.GetOptionSelectDown(g_fDeltaTime) == true)
			{
				g_bPreCursor = false;

				//下移動
				if(g_BSelect == null)
				{
					g_BSelect = g_BEasy;
				}
				else
				{
					g_BSelect = g_BSelect.GetDownButton();
					
					if(g_BSelect == null)
					{
						g_BSelect = g_BEasy;
					}
				}

				g_System.SetCursorPos(g_BSelect.GetPos());
			}				
			else if(GameInput.GetOptionSelectLeft(g_fDeltaTime) == true)
			{
				g_bPreCursor = false;

				//左
				if(g_BSelect == null)
				{
					g_BSelect = g_BEasy;
				}
				else
				{
					g_BSelect = g_BSelect.GetLeftButton();
					
					if(g_BSelect == null)
					{
						g_BSelect = g_BEasy;
					}
				}		

				g_System.SetCursorPos(g_BSelect.GetPos());
			}
			else if(GameInput.GetOptionSelectRight(g_fDeltaTime) == true)
			{
				g_bPreCursor = false;

				//右
				if(g_BSelect == null)
				{
					g_BSelect = g_BEasy;
				}
				else
				{
					g_BSelect = g_BSelect.GetRightButton();
					
					if(g_BSelect == null)
					{
						g_BSelect = g_BEasy;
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

			// The marker halves and the description text share one alpha, so the text fades in and
			// out with the marker.
			g_ISelectL.color = g_ISelectR.color = g_TText.color = 
			new Color(1,1,1,g_fSelectAlpha* fAlpha);
		}
		else
		{
			// Fade-out runs at twice the fade-in rate. Below 0.001 the object is deactivated,
			// which also stops Update being called.
			if(g_fAlpha > 0.001f)
			{
				g_fAlpha = Mathf.Lerp(g_fAlpha, 0, g_fDeltaTime * g_fShowSpeed*2);
				Color Col = new Color(1,1,1,g_fAlpha* fAlpha);
				SetColor(Col);
			}
			else
			{
				g_RT.gameObject.SetActive(false);
			}

			g_fSelectAlpha = Mathf.Lerp(g_fSelectAlpha, 0, g_fDeltaTime * g_fShowSpeed);

			g_ISelectL.color = g_ISelectR.color = g_TText.color = 
			new Color(1,1,1,g_fSelectAlpha* fAlpha);
		}

		//カーソル盛り上がり音
		if(g_bPreCursor == false && g_bCursorOn == true)
		{
			g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.CURSORON);
		}
		
		g_bPreCursor = g_bCursorOn;
	}
	
    /// <summary>
    /// カーソルおん
    /// </summary>
	void CursorOn(Vector2 MousePos)
	{
		// Every button is tested in order with no early exit, so when hit areas overlap the last
		// match wins. A miss leaves g_BSelect unchanged, so a button chosen by key stays chosen
		// while the cursor is elsewhere.
		g_bSelect = false;

		if(g_BEasy.GetIsCursorOn(MousePos) == true)
		{
			g_BSelect = g_BEasy;

			g_TText.text = g_sEasyDifficult;
			
			g_bSelect = true;
			
			g_bCursorOn = true;
		}
		if(g_BNormal.GetIsCursorOn(MousePos) == true)
		{
			g_BSelect = g_BNormal;

			g_TText.text = g_sNormalDifficult;
			
			g_bSelect = true;
			
			g_bCursorOn = true;
		}
		if(g_BHard.GetIsCursorOn(MousePos) == true)
		{

			g_BSelect = g_BHard;

			g_TText.text = g_sHardDifficult;
			
			g_bSelect = true;
			
			g_bCursorOn = true;
		}
		if(g_BRentun.GetIsCursorOn(MousePos) == true)
		{
			g_BSelect = g_BRentun;

			g_TText.text = string.Empty;
			
			g_bSelect = true;
			
			g_bCursorOn = true;
		}

	}
	
    /// <summary>
    /// はんてい
    /// </summary>
	bool KeyDownSubmit()
	{
		// Buttons are checked in order and the first confirmed one acts. Easy and Normal stop the
		// title music only if an object tagged TitleManager exists, then ask the save page for a
		// new save at their difficulty. Update ignores the return value.
		if(g_BEasy.GetIsConfirm() == true)
		{
			g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.ENTERGAME);
			GameObject TitleMg = GameObject.FindGameObjectWithTag("TitleManager");
			
			if(TitleMg != null)
			{
				TitleMg.GetComponent<TitleManager>().StopTitleBGM();
			}
			
			g_System.GetSavePage().CreateNewSaveFile(Defines.DIFFICULTY_EASY);
			
			SetEnable(false);
			return true;
		}
		if(g_BNormal.GetIsConfirm() == true)
		{
			g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.ENTERGAME);
			GameObject TitleMg = GameObject.FindGameObjectWithTag("TitleManager");
			
			if(TitleMg != null)
			{
				TitleMg.GetComponent<TitleManager>().StopTitleBGM();
			}
			
			g_System.GetSavePage().CreateNewSaveFile(Defines.DIFFICULTY_NORMAL);
			
			SetEnable(false);
			return true;
		}
		if(g_BHard.GetIsConfirm() == true)
		{
			g_System.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.ENTERGAME);
			GameObject TitleMg = GameObject.FindGameObjectWithTag("TitleManager");
			
			if(TitleMg != null)
			{
				TitleMg.GetComponent<TitleManager>().StopTitleBGM();
			}
			
			SetEnable(false);
			return true;
		}
		if(g_BRentun.GetIsConfirm() == true)
		{			
			g_System.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.BACK);
			SetEnable(false);
			return true;
		}
		return false;
	}
	
    /// <summary>
    /// アクティブをせっとん
    /// </summary>
	public void SetEnable(bool bEnable)
	{
		// A call with the current state returns at once, so the animation and the lockout are not
		// restarted.
		if(g_bEnable == bEnable)
		{
			return;
		}

		// The assignment stores the new state and the branch then tests it.
		if(g_bEnable = bEnable)
		{
			// When the system reports the cursor hidden, it is placed on Normal so that key
			// navigation starts there.
			if(g_System.GetIsHideCursor() == true)
			{
				g_System.SetCursorPos(g_BNormal.GetPos());
			}

			g_RT.gameObject.SetActive(true);
			g_fScale = 0.5f;
			g_RT.localScale = new Vector3(g_fScale,g_fScale,1);

			g_fAlpha = 0;
			SetColor(new Color(1,1,1, g_fAlpha));
		}
		else
		{
			// Probing a point far off-screen clears g_bSelect, so the marker fades out while the
			// panel closes.
			CursorOn(new Vector2(-10000,-10000));

			if(g_System.GetIsHideCursor() == true)
			{
				g_System.GetSavePage().RessetCursorPos();
			}
		}

		// Both paths restart the input lockout and clear the selection and the marker.
		g_fControllVal = 0;
		g_BEasy.ResetScale();
		g_BNormal.ResetScale();

		g_BSelect = null;
		g_fSelectAlpha = 0;
		g_ISelectL.color = g_ISelectR.color = g_TText.color = 
			new Color(1,1,1,g_fSelectAlpha);
	}

    /// <summary>
    /// アクティブ
    /// </summary>
	public bool GetEnable()
	{
		return g_bEnable;
	}
	
    /// <summary>
    /// ぬりえ
    /// </summary>
	void SetColor(Color Col)
	{
		// One colour covers the frames, the title and all four buttons. The description text and
		// the marker get their own alpha in Update.
		g_IFrameUp.color = g_IFrameDown.color = Col;
		g_TTitle.color = Col;

		g_BEasy.SetColor(Col);
		g_BNormal.SetColor(Col);
		g_BHard.SetColor(Col);
		g_BRentun.SetColor(Col);
	}

    /// <summary>
    /// げんご已飲み込み
    /// </summary>
	public void UpdateLanguage(SystemUILanguage Language)
	{
		// Only the title and the Return button get text here. The three descriptions are cached
		// and copied into g_TText by CursorOn while the cursor rests on a difficulty.
		g_TTitle.text = Language.GetSelectDifficulty();

		g_sEasyDifficult = Language.GetEasyDifficulty();
		g_sNormalDifficult = Language.GetNormalDifficulty();
		g_sHardDifficult = Language.GetHardDifficulty();

		g_BRentun.SetText(Language.GetReturn());
	}
}
