/*
 * A left/right option selector for a menu: it holds an array of option labels and an index into
 * it, and shows the current label in a child Text. InitData must run before anything else. It
 * finds the children named "L", "R" and "Text", fills the label array according to Type, and
 * applies Default. Mouse input goes through GetIsCursorOn and then GetIsSubmit, while key input
 * goes through KeyDownLeft or KeyDownRight; each steps the index with wrap-around and returns the
 * new index, or -1 when nothing changed. A hover flag set by GetIsCursorOn drives an alpha that
 * Update fades and SetColor applies to the arrow buttons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class UISwitchButton : MonoBehaviour {
	[HideInInspector]
	SystemUIController	g_System = null;


	public enum SwitchType : int { 
		Bool=0, Int0To5=1,Int1To5=2,Int0To10=3,Int1To10=4,BoolQuality=5
		,SceneResolution =6,CharacterSkin=7,ControllerType=8, Language=9
	};

	public SwitchType Type = SwitchType.Bool;

	[SerializeField]
	public	bool	Active = true;
	public int		Default = 0;

	UIButton			g_BL = null, g_BR = null;
	UIButton			g_SelectButton =null;
	string[]			g_sSwitchText = null;
	Text				g_Text = null;
	bool				g_bCorsorOn;
	/// <summary>
	/// Held at 1 while the cursor is over any part of this widget and eased toward 0 otherwise; it
	/// scales the arrow colors.
	/// </summary>
	float				g_fCorsorOnAlpha;
	/// <summary>
	/// Current position in g_sSwitchText; this is the value returned to callers.
	/// </summary>
	int					g_iIndex;


	// Use this for initialization
	void Start () {
	}

	public void InitData (SystemUIController System)
	{
		g_System = System;

		g_BL = transform.FindChild ("L").GetComponent<UIButton> ();
		g_BL.InitData (g_System);
		g_BL.SetActive (Active);
		g_BR = transform.FindChild ("R").GetComponent<UIButton> ();
		g_BR.InitData (g_System);
		g_BR.SetActive (Active);
		g_Text = transform.FindChild ("Text").GetComponent<Text> ();

		switch (Type) {
		case SwitchType.Bool:
			g_sSwitchText = BoolOption ();
			break;
		case SwitchType.Int0To5:
			// Six labels, "0" through "5".
			g_sSwitchText = IntOption(6,false);
			break;
		case SwitchType.Int1To5:
			g_sSwitchText = IntOption(5,true);
			break;
		case SwitchType.Int0To10:
			g_sSwitchText = IntOption(11,false);
			break;
		case SwitchType.Int1To10:
			g_sSwitchText = IntOption(10,true);
			break;
		case SwitchType.BoolQuality:
			g_sSwitchText = BoolQualityOption();
			break;
		case SwitchType.SceneResolution:
			g_sSwitchText = SceneResolution();
			break;
		case SwitchType.CharacterSkin:
			g_sSwitchText = CharacterSkin();
			break;
		case SwitchType.ControllerType:
			g_sSwitchText = ControllerType();
			break;
		// SystemLanguage() also overwrites Default from the OS language, so it has to run before
		// Default is copied below.
		case SwitchType.Language:
			g_sSwitchText = SystemLanguage();
			break;
		}

		g_iIndex = Default;
		// An out-of-range Default only logs an error; the text keeps its previous content and
		// g_iIndex keeps the bad value.
		if (g_iIndex >= 0 && g_iIndex < g_sSwitchText.Length) {
			g_Text.text = g_sSwitchText [g_iIndex];
		} else {
			Debug.LogError ("索引錯誤~ 陣列數 : "+ g_sSwitchText.Length +" 所引數 :  "+ g_iIndex + "   "+ transform.parent.parent.name);
		}

		g_SelectButton = g_Text.GetComponent<UIButton> ();
		if (g_SelectButton == null) {
			Debug.LogError ("找不到回傳按鈕");
		} else {
			g_SelectButton.InitData (g_System);
		}

		g_bCorsorOn = false;
		g_fCorsorOnAlpha = 0;
	}

	// Update is called once per frame
	void Update () {
		// At 60 fps this is about 0.17, so the alpha loses roughly a sixth of what remains each
		// frame.
		float tDeltaTime = Time.deltaTime*10;

		if (g_bCorsorOn) {
			g_fCorsorOnAlpha = 1.0f;
		} else {
			g_fCorsorOnAlpha = Mathf.Lerp (g_fCorsorOnAlpha, 0.0f, tDeltaTime);
		}
	}

	public void SetColor(Color Col)
	{
		// Multiplying by the fading alpha scales every channel, including alpha, so the arrows
		// disappear once the cursor leaves.
		g_BL.SetColor (Col*g_fCorsorOnAlpha);
		g_BR.SetColor (Col*g_fCorsorOnAlpha);

		//改變狀態下的字型顏色
		if (Active) {
			g_Text.color = Col;
		} else {
			// Color*0.5 halves the RGB and alpha channels, which dims the label of an inactive
			// switch.
			g_Text.color = Col*0.5f;
		}
	}

	//-------- 當滑鼠移動在按鈕上
	public UIButton GetIsCursorOn(Vector2 MousePos)
	{
		UIButton BReturn = null;
		// The flag is reset on every call. Later checks overwrite earlier ones, so where areas
		// overlap the label button wins over L, and L wins over R.
		g_bCorsorOn = false;

		//列出所有可以選取的按鈕
		if (g_BR.GetIsCursorOn (MousePos)) {
			BReturn=g_BR;
			g_bCorsorOn = true;
		}
		if (g_BL.GetIsCursorOn (MousePos)) {
			BReturn=g_BL;
			g_bCorsorOn = true;
		}
		if (g_SelectButton.GetIsCursorOn (MousePos)) {
			BReturn=g_SelectButton;
			g_bCorsorOn=true;
		}

		return BReturn;
	}

	//-------- 當滑鼠點下
	public int GetIsSubmit()
	{
		bool bIsConfirm = false;

		// Only one arrow is handled per call, and L takes precedence over R.
		if (g_BL.GetIsConfirm ()) {
			g_iIndex--;
			bIsConfirm = true;
		} else if (g_BR.GetIsConfirm ()) {
			g_iIndex++;
			bIsConfirm = true;
		}

		g_SelectButton.GetIsConfirm ();

		if (bIsConfirm) {
			// Wrap-around example with two options: index -1 becomes 1, and index 2 becomes 0.
			if (g_iIndex < 0) {
				g_iIndex = g_sSwitchText.Length-1;
			} else if (g_iIndex >= g_sSwitchText.Length) {
				g_iIndex = 0;
			}

			g_Text.text = g_sSwitchText [g_iIndex];

			return g_iIndex;
		}

		return -1;
	}

	//-------- 按鍵按下
	public int KeyDownLeft()
	{
		//如果沒啟動，跳出
		if (!Active) {
			return -1;
		}

		g_iIndex--;
		

		// After a decrement only this first branch can apply; the second one is there for symmetry
		// with the other direction.
		if (g_iIndex < 0) {
			g_iIndex = g_sSwitchText.Length-1;
		} else if (g_iIndex >= g_sSwitchText.Length) {
			g_iIndex = 0;
		}

		g_Text.text = g_sSwitchText [g_iIndex];

		return g_iIndex;
	}
	public int KeyDownRight()
	{
		//如果沒啟動，跳出
		if (!Active) {
			return -1;
		}

		g_iIndex++;

		if (g_iIndex < 0) {
			g_iIndex = g_sSwitchText.Length-1;
		} else if (g_iIndex >= g_sSwitchText.Length) {
			g_iIndex = 0;
		}

		g_Text.text = g_sSwitchText [g_iIndex];

		return g_iIndex;
	}

	//-------- 指定上下左右按鈕
	public void SetSelectButtonDiection(UIButton Up, UIButton Down){
		// Left and right on the label point back to itself, and both arrows lead back to the
		// label, so horizontal navigation never leaves this widget.
		g_SelectButton.SetUpButton (Up);
		g_SelectButton.SetDownButton(Down);
		g_SelectButton.SetLeftButton(g_SelectButton);
		g_SelectButton.SetRightButton(g_SelectButton);

		g_BL.SetUpButton (Up);
		g_BL.SetDownButton(Down);
		g_BL.SetLeftButton(g_SelectButton);
		g_BL.SetRightButton(g_SelectButton);

		g_BR.SetUpButton (Up);
		g_BR.SetDownButton(Down);
		g_BR.SetLeftButton(g_SelectButton);
		g_BR.SetRightButton(g_SelectButton);
	}

	//============= 回傳選取的按鈕
	public UIButton GetSelectButton()
	{
		return g_SelectButton;
	}
	//============= 回傳指定範圍內的數字的文字陣列
	public string[] IntOption(int iNumMax, bool bInital1)
	{
		// A non-positive count gives null instead of an empty array.
		if (iNumMax <= 0) {
			return null;
		}

		string[] sTemp = new string[iNumMax];

		for(int i=0;i<sTemp.Length;i++){
			if (bInital1) {
				// For example, IntOption(5,true) gives "1" through "5".
				sTemp [i] = (i + 1).ToString ();
			} else {
				sTemp [i] = i.ToString ();
			}
		}

		return sTemp;
	}

	//============= 回傳OFF ON text
	public string[] BoolOption(){
		string[] sTemp = new string[2];
		sTemp [0] = "OFF";
		sTemp [1] = "ON";

		return sTemp;
	}
	//============= 回傳  LOW HIGH text
	public string[] BoolQualityOption(){
		string[] sTemp = new string[2];
		sTemp [0] = "LOW";
		sTemp [1] = "HIGH";

		return sTemp;
	}
	//============= 回傳解 不同解析度 text
	public string[] SceneResolution()
	{
		// One label per resolution from the controller, such as "1920 x 1080". This needs
		// g_System, which InitData sets first.
		List<Resolution> RList = g_System.GetResolutionList();
		string[] sTemp = new string[RList.Count];

		for (int i = 0; i < RList.Count; i++) {
			sTemp [i] = RList[i].width + " x " + RList[i].height;
		}

		return sTemp;
	}
	public string[] CharacterSkin(){
		// Gives the two labels "0" and "1".
		return IntOption (2,false);
	}

	public string[] ControllerType(){
		string[] sTemp = new string[2];
		sTemp [0] = "XBox One Controller";
		sTemp [1] = "DualShock 4";

		return sTemp;
	}
	public string[] SystemLanguage(){
		string[] sTemp = new string[4];

		sTemp [0] = "繁體中文";
		sTemp [1] = "简体中文";
		sTemp [2] = "English";
		sTemp [3] = "日本語";




		//根據系統語言決定初始化
		switch (Application.systemLanguage) {
		case UnityEngine.SystemLanguage.ChineseTraditional:
		case UnityEngine.SystemLanguage.Chinese:
			Default = 0;
			break;
		case UnityEngine.SystemLanguage.ChineseSimplified:
			Default = 1;
			break;
		case UnityEngine.SystemLanguage.Japanese:
			Default = 3;
			break;
		default :
			Default = 2;
			break;
		}




		return sTemp;
	}

	public void SetDefault()
	{
		g_iIndex = Default;
		// There is no bounds check here, so Default must already be a valid index.
		g_Text.text = g_sSwitchText [g_iIndex];
	}

	//============= 回傳選項的整數值
	public int GetIndex()
	{
		return g_iIndex;
	}

	//============= 選取選項的整數值
	public void SetValue(int iValue){
		// An out-of-range value leaves both the index and the text unchanged.
		if (iValue < 0 || iValue >= g_sSwitchText.Length) {
			Debug.LogError ("數值設定錯誤"+iValue+"  "+g_sSwitchText.Length+"  "+transform.parent.parent.name+"  "+name);
			return;
		}


		g_iIndex = iValue;
		g_Text.text = g_sSwitchText [g_iIndex];
	}



}
