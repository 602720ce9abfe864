/*
 * Holds every player setting as static integers, turns some of them into runtime values, edits the
 * keyboard and controller bindings, and stores everything in one binary file. A settings screen
 * passes a page index, a row index and the newly pressed ID to SetNewKeyID. SetNewKeyID first
 * hands the slot's old value to whichever other binding in the same group already uses that ID, so
 * bindings trade places instead of doubling up. Gameplay reads controller bindings through the
 * GetJoystick methods, which choose the Xbox or PS4 set from iGameControllerType. SaveConfig and
 * LoadConfig write and read the fields in one fixed order after a version string, so the two must
 * change together.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Every member is static, so the fields are process-wide state shared by all callers. Fields
/// without an initializer start at 0, the language starts at -1 and lock auto switch starts at 1,
/// until LoadConfig overwrites them. bIsSet becomes true only after a complete load.
/// </summary>
public static class Config
{
	//デフォルト==================================================
	//ファイル名
	private const string	sFileName	= "/Config.dat";
	//バージョン
	private const string	sVersion 	= "Config_V0016";

	//Config存在チェック
	public static bool		bIsSet		= false;
	//==================================================デフォルト

	//システム設定==================================================
	//言語
	public static int	iSystemLanguage = -1;
	//==================================================システム設定

	//ゲーム設定==================================================
	//照準のスピード
	public static int	iGameCursorSpeed;
	//攻撃の振動
	public static int	iGameAttackShake;
	//攻撃のポーズ
	public static int	iGameAttackPause;
	//コントローラのバイブレーション
	public static int	iGameControllerShake;
	//キャラクターのスキン
	public static int	iGameCharacterSkin;
	//使用コントローラ種類
	public static int	iGameControllerType;
	/// <summary>
	/// The numeric values line up with iGameControllerType: the GetJoystick methods test for 1, the
	/// PS4 value, and use the Xbox fields for 0 or any other number.
	/// </summary>
	public enum GameControllerType { XBOXONE = 0, PS4 = 1 }
	//==================================================ゲーム設定

	//画面設定==================================================
	//フルスクリーン
	public static int	iSceneFull;
	//解像度
	public static int	iSceneResolution;
	//画質
	public static int	iSceneQuality;
	//被写界深度
	public static int	iSceneDOF;
	//==================================================画面設定

	//カメラ設定==================================================
	//カメラの距離
	public static int	iCameraDistance;
	//カメラ左右反転 0:反転しない 1:反転
	public static int	iCameraHorizontalReverse;
	//カメラ上下反転 0:反転しない 1:反転
	public static int	iCameraVerticalReverse;
	//カメラのマウススピード
	public static int 	iCameraMouseSpeed;
	//カメラのコントローラスピード
	public static int 	iCameraControllerSpeed;
	//カメラ移動の遅れ
	public static int	iCameraMoveLerp;
	//カメラ操作ロック時の自動切り替え 0:無効 1:有効
	public static int	iCameraLockAutoSwitch = 1;
	//==================================================カメラ設定

	//音量設定==================================================
	//全体
	public static int	iAudioAll;
	//BGM
	public static int	iAudioBGM;
	//効果音
	public static int	iAudioSoundEffect;
	//声
	public static int	iAudioVoice;
	//==================================================音量設定

	//マウスキーIDチェック(ゲームとシステムで共通利用不可能)
	//Option 27
	public const int 	iKM_Option		= (int)KeyCode.Escape;
	//Submit 323 or 13 or 271
	public const int 	iKM_Submit01	= (int)KeyCode.Mouse0;
	/// <summary>
	/// Return, KeypadEnter, Escape and Backspace are the four IDs for which CheckAvailableKeyID
	/// returns false. The mouse buttons held in iKM_Submit01 and iKM_Cancel01 are not part of that
	/// check.
	/// </summary>
	public const int 	iKM_Submit02	= (int)KeyCode.Return;
	public const int 	iKM_Submit03	= (int)KeyCode.KeypadEnter;
	//Cancel 324 or 8
	public const int 	iKM_Cancel01	= (int)KeyCode.Mouse1;
	public const int 	iKM_Cancel02	= (int)KeyCode.Backspace;

	//キーボード+マウス設定==================================================
	//前進
	public static int 	iKM_MoveFront;
	//後退
	public static int 	iKM_MoveBack;
	//左移動
	public static int 	iKM_MoveLeft;
	//右移動
	public static int 	iKM_MoveRight;

	//近距離攻撃
	public static int	iKM_Attack;
	//ロックオン
	public static int	iKM_Aim;
	//チャージ攻撃
	public static int	iKM_Shot;
	//ターゲット変更
	public static int	iKM_Switch;
	//ダッシュ攻撃
	public static int	iKM_Dash;
	//カメラリセット
	public static int	iKM_ResetCamera;

	//ジャンプ
	public static int	iKM_Jump;
	//回避
	public static int	iKM_Dodge;
	//ガード
	public static int	iKM_Charge;
	//チェック
	public static int	iKM_Check;
	//アイテム使用
	public static int	iKM_UseItem;
	//アイテム捨てる
	public static int 	iKM_Discard;
	//ゆっくり移動
	public static int	iKM_Walk;
	//アイテム選択-左
	public static int	iKM_ItemSelectL;
	//アイテム選択-右
	public static int	iKM_ItemSelectR;

	//クイックスロットに装備されているアイテム-0
	public static int	iKM_FastNull;
	//クイックスロットに装備されているアイテム-1
	public static int	iKM_FastIce;
	//クイックスロットに装備されているアイテム-2
	public static int	iKM_FastFire;
	//クイックスロットに装備されているアイテム-3
	public static int	iKM_FastLightning;
	//クイックスロットに装備されているアイテム-4-0
	public static int	iKM_FastItem00;
	//クイックスロットに装備されているアイテム-4-1
	public static int	iKM_FastItem01;
	//クイックスロットに装備されているアイテム-4-2
	public static int	iKM_FastItem02;
	//クイックスロットに装備されているアイテム-4-3
	public static int	iKM_FastItem03;
	//クイックスロットに装備されているアイテム-4-4
	public static int	iKM_FastItem04;
	//クイックスロットに装備されているアイテム-4-5
	public static int	iKM_FastItem05;
	//クイックスロットに装備されているアイテム-4-6
	public static int	iKM_FastItem06;
	//クイックスロットに装備されているアイテム-4-7
	public static int	iKM_FastItem07;
	//==================================================キーボード+マウス設定

	//Xboxコントローラ設定(バインド)==================================================
	//近距離攻撃
	public static int	iXB_Attack;
	//ロックオン
	public static int	iXB_Aim;
	//チャージ攻撃
	public static int	iXB_Shot;
	//ターゲット変更
	public static int	iXB_Switch;
	//ダッシュ攻撃
	public static int	iXB_Dash;
	//カメラリセット
	public static int	iXB_ResetCamera;

	//ジャンプ
	public static int	iXB_Jump;
	//回避
	public static int	iXB_Dodge;
	//ガード
	public static int	iXB_Charge;
	//チェック
	public static int	iXB_Check;
	//アイテム使用
	public static int	iXB_UseItem;
	//アイテム捨てる
	public static int	iXB_DiscardItem;
	//アイテム選択-左
	public static int	iXB_ItemSelectL;
	//アイテム選択-右
	public static int	iXB_ItemSelectR;
	//ポーズ
	public static int	iXB_Pause;

	//前進
	public static int 	iXB_MoveFront;
	//後退
	public static int 	iXB_MoveBack;
	//左移動
	public static int 	iXB_MoveLeft;
	//右移動
	public static int 	iXB_MoveRight;
	
	//カメラ上
	public static int	iXB_CameraUp;
	//カメラ下
	public static int	iXB_CameraDown;
	//カメラ左
	public static int	iXB_CameraLeft;
	//カメラ右
	public static int	iXB_CameraRight;
	
	//確定
	public static int	iXB_Submit;
	//バック
	public static int	iXB_Cancel;

	//オプション上
	public static int	iXB_OptionUp;
	//オプション下
	public static int	iXB_OptionDown;
	//オプション左
	public static int	iXB_OptionLeft;
	//オプション右
	public static int	iXB_OptionRight;

	//照準上
	public static int	iXB_CursorUp;
	//照準下
	public static int	iXB_CursorDown;
	//照準左
	public static int	iXB_CursorLeft;
	//照準右
	public static int	iXB_CursorRight;
	//==================================================Xboxコントローラ設定(バインド)

	//PS4コントローラ設定(バインド)==================================================
	//近距離攻撃
	public static int	iPS4_Attack;
	//ロックオン
	public static int	iPS4_Aim;
	//チャージ攻撃
	public static int	iPS4_Shot;
	//ターゲット変更
	public static int	iPS4_Switch;
	//ダッシュ攻撃
	public static int	iPS4_Dash;
	//カメラリセット
	public static int	iPS4_ResetCamera;

	//ジャンプ
	public static int	iPS4_Jump;
	//回避
	public static int	iPS4_Dodge;
	//ガード
	public static int	iPS4_Charge;
	//チェック
	public static int	iPS4_Check;
	//アイテム使用
	public static int	iPS4_UseItem;
	//アイテム捨てる
	public static int	iPS4_DiscardItem;
	//アイテム選択-左
	public static int	iPS4_ItemSelectL;
	//アイテム選択-右
	public static int	iPS4_ItemSelectR;
	//ポーズ
	public static int	iPS4_Pause;

	//前進
	public static int 	iPS4_MoveFront;
	//後退
	public static int 	iPS4_MoveBack;
	//左移動
	public static int 	iPS4_MoveLeft;
	//右移動
	public static int 	iPS4_MoveRight;

	//カメラ上
	public static int	iPS4_CameraUp;
	//カメラ下
	public static int	iPS4_CameraDown;
	//カメラ左
	public static int	iPS4_CameraLeft;
	//カメラ右
	public static int	iPS4_CameraRight;

	//確定
	public static int	iPS4_Submit;
	//バック
	public static int	iPS4_Cancel;

	//オプション上
	public static int	iPS4_OptionUp;
	//オプション下
	public static int	iPS4_OptionDown;
	//オプション左
	public static int	iPS4_OptionLeft;
	//オプション右
	public static int	iPS4_OptionRight;

	//照準上
	public static int	iPS4_CursorUp;
	//照準下
	public static int	iPS4_CursorDown;
	//照準左
	public static int	iPS4_CursorLeft;
	//照準右
	public static int	iPS4_CursorRight;
	//==================================================PS4コントローラ設定(バインド)

	//ゲーム設定取得==================================================
	public static float GetGameCursorSpeed ()
	{
		// Maps the stored step as (step + 1) * 5, so step 0 gives 5 and step 9 gives 50. The +1
		// keeps the lowest non-negative step above zero.
		return ((iGameCursorSpeed+1)*5.0f);
	}
	public static float GetGameAttackShake ()
	{
		// This is a linear scale with no offset and no clamp: step 0 gives 0.0 and step 5 gives
		// 1.0, in increments of 0.2.
		return iGameAttackShake*0.2f;
	}
	//==================================================ゲーム設定取得

	//カメラ取得==================================================
	public static float GetCameraDistance ()
	{
		// The result is negated, so any non-negative step gives a negative value. Step 0 gives
		// -2.0, step 4 gives -4.0, and each step moves the value 0.5 further from zero.
		return -(iCameraDistance*0.5f+2.0f);
	}
	/// <summary>
	/// Returns a sign multiplier for horizontal input. Only a stored 0 keeps the sign (1.0); any
	/// other value flips it (-1.0), not just 1.
	/// </summary>
	public static float GetCameraHorizontalReverse ()
	{
		if(iCameraHorizontalReverse == 0)
		{
			return 1.0f;
		}
		return -1.0f;
	}
	/// <summary>
	/// Follows the same rule as the horizontal multiplier but reads the vertical flag: 0 yields 1.0
	/// and everything else yields -1.0.
	/// </summary>
	public static float GetCameraVerticalReverse ()
	{
		if(iCameraVerticalReverse == 0)
		{
			return 1.0f;
		}
		return -1.0f;
	}
	/// <summary>
	/// Computes (step + 1) * 0.4, so step 0 gives 0.4 and step 4 gives 2.0. The offset keeps the
	/// lowest non-negative step from producing zero speed.
	/// </summary>
	public static float GetCameraMouseSpeed ()
	{
		return ((iCameraMouseSpeed+1)*0.4f);
	}
	/// <summary>
	/// Uses the same formula as the mouse speed but reads its own stored step, so mouse and
	/// controller camera speeds are set independently.
	/// </summary>
	public static float GetCameraControllerSpeed ()
	{
		return ((iCameraControllerSpeed+1)*0.4f);
	}
	public static float GetCameraMoveLerp ()
	{
		// Divides by the float 5.0, so step 0 gives 0.2 and step 4 gives 1.0. Integer division by
		// 5 would truncate every step below 4 to 0.
		return ((iCameraMoveLerp+1)/5.0f);
	}
	public static bool GetCameraLockAutoSwitch()
	{
		// Any positive value counts as enabled; 0 and negative values read as disabled. The
		// field's initializer of 1 means it reads as enabled until a file sets it otherwise.
		if(iCameraLockAutoSwitch > 0)
		{
			return true;
		}
		return false;
	}
	//==================================================カメラ取得

	//音量設定取得==================================================
	public static float GetAudioAll ()
	{
		// Each of the four volume getters uses this mapping: step 10 gives 1.0 and step 7 gives
		// 0.7. Nothing here clamps the result, so a step of 12 would give 1.2.
		return iAudioAll*0.1f;
	}
	/// <summary>
	/// This returns only the BGM step times 0.1. It does not factor in iAudioAll; the other two
	/// channel getters below behave the same way.
	/// </summary>
	public static float GetAudioBGM ()
	{
		return iAudioBGM*0.1f;
	}
	public static float GetAudioSoundEffect ()
	{
		return iAudioSoundEffect*0.1f;
	}
	public static float GetAudioVoice ()
	{
		return iAudioVoice*0.1f;
	}
	//==================================================音量設定取得

	//アヴェイルブルキーチェック　変更不可
	public static bool CheckAvailableKeyID (int ID)
	{
		// Compares the ID against four reserved KeyCode values cast to int and returns false on a
		// match, and true for everything else, including the two mouse-button constants. Callers
		// must therefore pass IDs in KeyCode numbering for the comparison to mean anything.
		if(ID == iKM_Option)	return false;
		if(ID == iKM_Submit02)	return false;
		if(ID == iKM_Submit03)	return false;
		if(ID == iKM_Cancel02)	return false;
		return true;
	}

	//キーボード+マウス設定==================================================
	//新しくKeyが入力されたら前のを删除
	static void KeyboardMouseFindSwapGame (int iFind, int iSetVal)
	{
		//前進
		if(iKM_MoveFront == iFind)
			iKM_MoveFront = iSetVal;
		//後退
		else if(iKM_MoveBack == iFind)
			iKM_MoveBack = iSetVal;
		//左移動
		else if(iKM_MoveLeft == iFind)
			iKM_MoveLeft = iSetVal;
		//右移動
		else if(iKM_MoveRight == iFind)
			iKM_MoveRight = iSetVal;
		//近距離攻撃
		else if(iKM_Attack == iFind)
			iKM_Attack = iSetVal;
		//ロックオン
		else if(iKM_Aim == iFind)
			iKM_Aim = iSetVal;
		//チャージ攻撃
		else if(iKM_Shot == iFind)
			iKM_Shot = iSetVal;
		//ターゲット変更
		else if(iKM_Switch == iFind)
			iKM_Switch = iSetVal;
		//ダッシュ攻撃
		else if(iKM_Dash == iFind)
			iKM_Dash = iSetVal;
		//カメラリセット
		else if(iKM_ResetCamera == iFind)
			iKM_ResetCamera = iSetVal;
		//ジャンプ
		else if(iKM_Jump == iFind)
			iKM_Jump = iSetVal;
		//回避
		else if(iKM_Dodge == iFind)
			iKM_Dodge = iSetVal;
		//ガード
		else if(iKM_Charge == iFind)
			iKM_Charge = iSetVal;
		//チェック
		else if(iKM_Check == iFind)
			iKM_Check = iSetVal;
		//アイテム使用
		else if(iKM_UseItem == iFind)
			iKM_UseItem = iSetVal;
		//アイテム捨てる
		else if(iKM_Discard == iFind)
			iKM_Discard = iSetVal;
		//ゆっくり移動
		else if(iKM_Walk == iFind)
			iKM_Walk = iSetVal;
		//アイテム選択-左
		else if(iKM_ItemSelectL == iFind)
			iKM_ItemSelectL = iSetVal;
		//アイテム選択-右
		else if(iKM_ItemSelectR == iFind)
			iKM_ItemSelectR = iSetVal;

		//クイックスロットに装備されているアイテム-0
		else if(iKM_FastNull == iFind)
			iKM_FastNull = iSetVal;
		//クイックスロットに装備されているアイテム-1
		else if(iKM_FastIce == iFind)
			iKM_FastIce = iSetVal;
		//クイックスロットに装備されているアイテム-2
		else if(iKM_FastFire == iFind)
			iKM_FastFire = iSetVal;
		//クイックスロットに装備されているアイテム-3
		else if(iKM_FastLightning == iFind)
			iKM_FastLightning = iSetVal;
		//クイックスロットに装備されているアイテム-4-0
		else if(iKM_FastItem00 == iFind)
			iKM_FastItem00 = iSetVal;
		//クイックスロットに装備されているアイテム-4-1
		else if(iKM_FastItem01 == iFind)
			iKM_FastItem01 = iSetVal;
		//クイックスロットに装備されているアイテム-4-2
		else if(iKM_FastItem02 == iFind)
			iKM_FastItem02 = iSetVal;
		//クイックスロットに装備されているアイテム-4-3
		else if(iKM_FastItem03 == iFind)
			iKM_FastItem03 = iSetVal;
		//クイックスロットに装備されているアイテム-4-4
		else if(iKM_FastItem04 == iFind)
			iKM_FastItem04 = iSetVal;
		//クイックスロットに装備されているアイテム-4-5
		else if(iKM_FastItem05 == iFind)
			iKM_FastItem05 = iSetVal;
		//クイックスロットに装備されているアイテム-4-6
		else if(iKM_FastItem06 == iFind)
			iKM_FastItem06 = iSetVal;
		//クイックスロットに装備されているアイテム-4-7
		else if(iKM_FastItem07 == iFind)
			iKM_FastItem07 = iSetVal;
	}
	//==================================================キーボード+マウス設定

	//Xboxコントローラ設定==================================================
	//新しくボタンが入力されたら前のを删除
	static void XBFindSwapGame (int iFind, int iSetVal)
	{
		//近距離攻撃
		if(iXB_Attack == iFind)
			iXB_Attack = iSetVal;
		//ロックオン
		else if(iXB_Aim == iFind)
			iXB_Aim = iSetVal;
		//チャージ攻撃
		else if(iXB_Shot == iFind)
			iXB_Shot = iSetVal;
		//ターゲット変更
		else if(iXB_Switch == iFind)
			iXB_Switch = iSetVal;
		//ダッシュ攻撃
		else if(iXB_Dash == iFind)
			iXB_Dash = iSetVal;
		//カメラリセット
		else if(iXB_ResetCamera == iFind)
			iXB_ResetCamera = iSetVal;
		//ジャンプ
		else if(iXB_Jump == iFind)
			iXB_Jump = iSetVal;
		//回避
		else if(iXB_Dodge == iFind)
			iXB_Dodge = iSetVal;
		//ガード
		else if(iXB_Charge == iFind)
			iXB_Charge = iSetVal;
		//チェック
		else if(iXB_Check == iFind)
			iXB_Check = iSetVal;
		//アイテム使用
		else if(iXB_UseItem == iFind)
			iXB_UseItem = iSetVal;
		//アイテム捨てる
		else if(iXB_DiscardItem == iFind)
			iXB_DiscardItem = iSetVal;
		//アイテム選択-左
		else if(iXB_ItemSelectL == iFind)
			iXB_ItemSelectL = iSetVal;
		//アイテム選択-右
		else if(iXB_ItemSelectR == iFind)
			iXB_ItemSelectR = iSetVal;
		//ポーズ
		else if(iXB_Pause == iFind)
			iXB_Pause = iSetVal;

		//前進
		else if(iXB_MoveFront == iFind)
			iXB_MoveFront = iSetVal;
		//後退
		else if(iXB_MoveBack == iFind)
			iXB_MoveBack = iSetVal;
		//左移動
		else if(iXB_MoveLeft == iFind)
			iXB_MoveLeft = iSetVal;
		//右移動
		else if(iXB_MoveRight == iFind)
			iXB_MoveRight = iSetVal;

		//カメラ上
		else if(iXB_CameraUp == iFind)
			iXB_CameraUp = iSetVal;
		//カメラ下
		else if(iXB_CameraDown == iFind)
			iXB_CameraDown = iSetVal;
		//カメラ左
		else if(iXB_CameraLeft == iFind)
			iXB_CameraLeft = iSetVal;
		//カメラ右
		else if(iXB_CameraRight == iFind)
			iXB_CameraRight = iSetVal;
	}
	//OptionとVariableが利用不可能
	static bool XBCheckAvailableOption (int iFind, int iSetVal)
	{
		// Checks a new controller ID for the menu bindings. The four listed IDs are rejected
		// outright: the method returns false and nothing changes. Any other ID falls to default,
		// which gives iSetVal, the slot's old value, to the first of the Submit, Cancel, Option
		// and Cursor bindings that already holds iFind. The method then returns true so the caller
		// stores the new ID.
		switch(iFind)
		{
		case 2011:
		case 2012:
		case 2021:
		case 2022:
			return false;
		default:
			//確定
			if(iXB_Submit == iFind)
				iXB_Submit = iSetVal;
			//バック
			else if(iXB_Cancel == iFind)
				iXB_Cancel = iSetVal;

			//オプション上
			else if(iXB_OptionUp == iFind)
				iXB_OptionUp = iSetVal;
			//オプション下
			else if(iXB_OptionDown == iFind)
				iXB_OptionDown = iSetVal;
			//オプション左
			else if(iXB_OptionLeft == iFind)
				iXB_OptionLeft = iSetVal;
			//オプション右
			else if(iXB_OptionRight == iFind)
				iXB_OptionRight = iSetVal;

			//照準上
			else if(iXB_CursorUp == iFind)
				iXB_CursorUp = iSetVal;
			//照準下
			else if(iXB_CursorDown == iFind)
				iXB_CursorDown = iSetVal;
			//照準左
			else if(iXB_CursorLeft == iFind)
				iXB_CursorLeft = iSetVal;
			//照準右
			else if(iXB_CursorRight == iFind)
				iXB_CursorRight = iSetVal;
			// Returns true whether or not a clash was found. A miss in the chain just means no
			// other menu binding used the ID, and no field is touched.
			return true;
		}
	}
	//==================================================Xboxコントローラ設定

	//PS4コントローラ設定==================================================
	//新しくボタンが入力されたら前のを删除
	static void PS4FindSwapGame (int iFind, int iSetVal)
	{
		//近距離攻撃
		if(iPS4_Attack == iFind)
			iPS4_Attack = iSetVal;
		//ロックオン
		else if(iPS4_Aim == iFind)
			iPS4_Aim = iSetVal;
		//チャージ攻撃
		else if(iPS4_Shot == iFind)
			iPS4_Shot = iSetVal;
		//ターゲット変更
		else if(iPS4_Switch == iFind)
			iPS4_Switch = iSetVal;
		//ダッシュ攻撃
		else if(iPS4_Dash == iFind)
			iPS4_Dash = iSetVal;
		//カメラリセット
		else if(iPS4_ResetCamera == iFind)
			iPS4_ResetCamera = iSetVal;
		//ジャンプ
		else if(iPS4_Jump == iFind)
			iPS4_Jump = iSetVal;
		//回避
		else if(iPS4_Dodge == iFind)
			iPS4_Dodge = iSetVal;
		//ガード
		else if(iPS4_Charge == iFind)
			iPS4_Charge = iSetVal;
		//チェック
		else if(iPS4_Check == iFind)
			iPS4_Check = iSetVal;
		//アイテム使用
		else if(iPS4_UseItem == iFind)
			iPS4_UseItem = iSetVal;
		//アイテム捨てる
		else if(iPS4_DiscardItem == iFind)
			iPS4_DiscardItem = iSetVal;
		//アイテム選択-左
		else if(iPS4_ItemSelectL == iFind)
			iPS4_ItemSelectL = iSetVal;
		//アイテム選択-右
		else if(iPS4_ItemSelectR == iFind)
			iPS4_ItemSelectR = iSetVal;
		//ポーズ
		else if(iPS4_Pause == iFind)
			iPS4_Pause = iSetVal;

		//前進
		else if(iPS4_MoveFront == iFind)
			iPS4_MoveFront = iSetVal;
		//後退
		else if(iPS4_MoveBack == iFind)
			iPS4_MoveBack = iSetVal;
		//左移動
		else if(iPS4_MoveLeft == iFind)
			iPS4_MoveLeft = iSetVal;
		//右移動
		else if(iPS4_MoveRight == iFind)
			iPS4_MoveRight = iSetVal;

		//カメラ上
		else if(iPS4_CameraUp == iFind)
			iPS4_CameraUp = iSetVal;
		//カメラ下
		else if(iPS4_CameraDown == iFind)
			iPS4_CameraDown = iSetVal;
		//カメラ左
		else if(iPS4_CameraLeft == iFind)
			iPS4_CameraLeft = iSetVal;
		//カメラ右
		else if(iPS4_CameraRight == iFind)
			iPS4_CameraRight = iSetVal;
	}
	//OptionとVariableが利用不可能
	static bool PS4CheckAvailableOption (int iFind, int iSetVal)
	{
		// Applies the same rules as the Xbox check to the PS4 menu bindings: it rejects the same
		// four IDs and swaps within the same kinds of slots.
		switch(iFind)
		{
		case 2011:
		case 2012:
		case 2021:
		case 2022:
			return false;
		default:
			//確定
			if(iPS4_Submit == iFind)
				iPS4_Submit = iSetVal;
			//バック
			else if(iPS4_Cancel == iFind)
				iPS4_Cancel = iSetVal;

			//オプション上
			else if(iPS4_OptionUp == iFind)
				iPS4_OptionUp = iSetVal;
			//オプション下
			else if(iPS4_OptionDown == iFind)
				iPS4_OptionDown = iSetVal;
			//オプション左
			else if(iPS4_OptionLeft == iFind)
				iPS4_OptionLeft = iSetVal;
			//オプション右
			else if(iPS4_OptionRight == iFind)
				iPS4_OptionRight = iSetVal;

			//照準上
			else if(iPS4_CursorUp == iFind)
				iPS4_CursorUp = iSetVal;
			//照準下
			else if(iPS4_CursorDown == iFind)
				iPS4_CursorDown = iSetVal;
			//照準左
			else if(iPS4_CursorLeft == iFind)
				iPS4_CursorLeft = iSetVal;
			//照準右
			else if(iPS4_CursorRight == iFind)
				iPS4_CursorRight = iSetVal;
			return true;
		}
	}
	//==================================================PS4コントローラ設定

	//キー変更==================================================
	public static bool SetNewKeyID (int iPageIndex, int iArrayIndex, int iNewID)
	{
		//キーボード+マウス
		if(4 == iPageIndex)
		{
			// Page 4 holds the keyboard movement, combat and item actions in rows 0 to 15. Each
			// row takes the same two steps: swap, then assign. Rows outside 0 to 15 reach default,
			// break out, and leave every binding unchanged, yet the method still ends with true.
			switch(iArrayIndex)
			{
			//前進
			case 0:
				// KeyboardMouseFindSwapGame(newID, oldValue) walks all 31 keyboard bindings in a
				// fixed order and gives oldValue to the first one already equal to newID. For
				// example, if MoveFront is 10 and Jump is 20, binding MoveFront to 20 finds Jump,
				// sets it to 10, and the next line sets MoveFront to 20, so the two keys trade.
				// Only the first match changes, and pressing the slot's current key rewrites a
				// field with the value it already held, so nothing changes.
				KeyboardMouseFindSwapGame(iNewID, iKM_MoveFront);
				// The assignment must follow the swap. Assigning first could make the search match
				// this slot instead of the other binding and write the old value straight back
				// into it.
				iKM_MoveFront = iNewID;
				return true;
			//後退
			case 1:
				KeyboardMouseFindSwapGame(iNewID, iKM_MoveBack);
				iKM_MoveBack = iNewID;
				return true;
			//左移動
			case 2:
				KeyboardMouseFindSwapGame(iNewID, iKM_MoveLeft);
				iKM_MoveLeft = iNewID;
				return true;
			//右移動
			case 3:
				KeyboardMouseFindSwapGame(iNewID, iKM_MoveRight);
				iKM_MoveRight = iNewID;
				return true;
			//近距離攻撃
			case 4:
				KeyboardMouseFindSwapGame(iNewID, iKM_Attack);
				iKM_Attack = iNewID;
				return true;
			//ロックオン
			case 5:
				KeyboardMouseFindSwapGame(iNewID, iKM_Aim);
				iKM_Aim = iNewID;
				return true;
			//チャージ攻撃
			case 6:
				KeyboardMouseFindSwapGame(iNewID, iKM_Shot);
				iKM_Shot = iNewID;
				return true;
			//ターゲット変更
			case 7:
				KeyboardMouseFindSwapGame(iNewID, iKM_Switch);
				iKM_Switch = iNewID;
				return true;
			//ダッシュ攻撃
			case 8:
				KeyboardMouseFindSwapGame(iNewID, iKM_Dash);
				iKM_Dash = iNewID;
				return true;
			//カメラリセット
			case 9:
				KeyboardMouseFindSwapGame(iNewID, iKM_ResetCamera);
				iKM_ResetCamera = iNewID;
				return true;
			//ジャンプ
			case 10:
				KeyboardMouseFindSwapGame(iNewID, iKM_Jump);
				iKM_Jump = iNewID;
				return true;
			//回避
			case 11:
				KeyboardMouseFindSwapGame(iNewID, iKM_Dodge);
				iKM_Dodge = iNewID;
				return true;
			//ガード
			case 12:
				KeyboardMouseFindSwapGame(iNewID, iKM_Charge);
				iKM_Charge = iNewID;
				return true;
			//チェック
			case 13:
				KeyboardMouseFindSwapGame(iNewID, iKM_Check);
				iKM_Check = iNewID;
				return true;
			//アイテム使用
			case 14:
				KeyboardMouseFindSwapGame(iNewID, iKM_UseItem);
				iKM_UseItem = iNewID;
				return true;
			//アイテム捨てる
			case 15:
				KeyboardMouseFindSwapGame(iNewID, iKM_Discard);
				iKM_Discard = iNewID;
				return true;
			//変更を終了する
			default:
				// Any unlisted row on this page falls through to the final return true with no
				// field changed.
				break;
			}
		}
		//スロット+マウス==================================================
		else if(6 == iPageIndex)
		{
			// Page 6 shares the keyboard swap chain with page 4. A key taken here from a page-4
			// action therefore moves that action onto this slot's old key, and the reverse also
			// holds. Rows 0 to 2 are walking and item selection, and rows 3 to 6 are the first
			// four quick slots.
			switch(iArrayIndex)
			{
			//ゆっくり移動
			case 0:
				KeyboardMouseFindSwapGame(iNewID, iKM_Walk);
				iKM_Walk = iNewID;
				return true;
			//アイテム選択-左
			case 1:
				KeyboardMouseFindSwapGame(iNewID, iKM_ItemSelectL);
				iKM_ItemSelectL = iNewID;
				return true;
			//アイテム選択-右
			case 2:
				KeyboardMouseFindSwapGame(iNewID, iKM_ItemSelectR);
				iKM_ItemSelectR = iNewID;
				return true;

			//クイックスロットに装備されているアイテム-0
			case 3:
				KeyboardMouseFindSwapGame(iNewID, iKM_FastNull);
				iKM_FastNull = iNewID;
				return true;
			//クイックスロットに装備されているアイテム-1
			case 4:
				KeyboardMouseFindSwapGame(iNewID, iKM_FastIce);
				iKM_FastIce = iNewID;
				return true;
			//クイックスロットに装備されているアイテム-2
			case 5:
				KeyboardMouseFindSwapGame(iNewID, iKM_FastFire);
				iKM_FastFire = iNewID;
				return true;
			//クイックスロットに装備されているアイテム-3
			case 6:
				KeyboardMouseFindSwapGame(iNewID, iKM_FastLightning);
				iKM_FastLightning = iNewID;
				return true;
			//クイックスロットに装備されているアイテム-4
			case 7:
				// Row 7 has no binding of its own. It breaks out and the method returns true with
				// nothing changed. Rows 8 to 15 then map to iKM_FastItem00 through iKM_FastItem07
				// as row minus 8, so row 10 edits iKM_FastItem02.
				break;
			//クイックスロットに装備されているアイテム-4-0
			case 8:
				KeyboardMouseFindSwapGame(iNewID, iKM_FastItem00);
				iKM_FastItem00 = iNewID;
				return true;
			//クイックスロットに装備されているアイテム-4-1
			case 9:
				KeyboardMouseFindSwapGame(iNewID, iKM_FastItem01);
				iKM_FastItem01 = iNewID;
				return true;
			//クイックスロットに装備されているアイテム-4-2
			case 10:
				KeyboardMouseFindSwapGame(iNewID, iKM_FastItem02);
				iKM_FastItem02 = iNewID;
				return true;
			//クイックスロットに装備されているアイテム-4-3
			case 11:
				KeyboardMouseFindSwapGame(iNewID, iKM_FastItem03);
				iKM_FastItem03 = iNewID;
				return true;
			//クイックスロットに装備されているアイテム-4-4
			case 12:
				KeyboardMouseFindSwapGame(iNewID, iKM_FastItem04);
				iKM_FastItem04 = iNewID;
				return true;
			//クイックスロットに装備されているアイテム-4-5
			case 13:
				KeyboardMouseFindSwapGame(iNewID, iKM_FastItem05);
				iKM_FastItem05 = iNewID;
				return true;
			//クイックスロットに装備されているアイテム-4-6
			case 14:
				KeyboardMouseFindSwapGame(iNewID, iKM_FastItem06);
				iKM_FastItem06 = iNewID;
				return true;
			//クイックスロットに装備されているアイテム-4-7
			case 15:
				KeyboardMouseFindSwapGame(iNewID, iKM_FastItem07);
				iKM_FastItem07 = iNewID;
				return true;
			//変更を終了する
			default:
				break;
			}
		}

		//Xboxコントローラ==================================================
		else if(5 == iPageIndex)
		{
			// Page 5 holds Xbox game actions in rows 0 to 14 and the Submit and Cancel buttons in
			// rows 15 and 16. The game rows swap through XBFindSwapGame's chain, which covers
			// actions plus movement and camera directions. The menu rows go through
			// XBCheckAvailableOption instead, so a game action and a menu binding can hold the
			// same button without either one being moved.
			switch(iArrayIndex)
			{
			//近距離攻撃
			case 0:
				// Pages 5 and 7 feed the same Xbox game chain. Taking a button from a movement or
				// camera direction on page 7 therefore hands that direction this row's old button.
				XBFindSwapGame(iNewID, iXB_Attack);
				iXB_Attack = iNewID;
				return true;
			//ロックオン
			case 1:
				XBFindSwapGame(iNewID, iXB_Aim);
				iXB_Aim = iNewID;
				return true;
			//チャージ攻撃
			case 2:
				XBFindSwapGame(iNewID, iXB_Shot);
				iXB_Shot = iNewID;
				return true;
			//ターゲット変更
			case 3:
				XBFindSwapGame(iNewID, iXB_Switch);
				iXB_Switch = iNewID;
				return true;
			//ダッシュ攻撃
			case 4:
				XBFindSwapGame(iNewID, iXB_Dash);
				iXB_Dash = iNewID;
				return true;
			//カメラリセット
			case 5:
				XBFindSwapGame(iNewID, iXB_ResetCamera);
				iXB_ResetCamera = iNewID;
				return true;
			//ジャンプ
			case 6:
				XBFindSwapGame(iNewID, iXB_Jump);
				iXB_Jump = iNewID;
				return true;
			//回避
			case 7:
				XBFindSwapGame(iNewID, iXB_Dodge);
				iXB_Dodge = iNewID;
				return true;
			//ガード
			case 8:
				XBFindSwapGame(iNewID, iXB_Charge);
				iXB_Charge = iNewID;
				return true;
			//チェック
			case 9:
				XBFindSwapGame(iNewID, iXB_Check);
				iXB_Check = iNewID;
				return true;
			//アイテム使用
			case 10:
				XBFindSwapGame(iNewID, iXB_UseItem);
				iXB_UseItem = iNewID;
				return true;
			//アイテム捨てる
			case 11:
				XBFindSwapGame(iNewID, iXB_DiscardItem);
				iXB_DiscardItem = iNewID;
				return true;
			//アイテム選択-左
			case 12:
				XBFindSwapGame(iNewID, iXB_ItemSelectL);
				iXB_ItemSelectL = iNewID;
				return true;
			//アイテム選択-右
			case 13:
				XBFindSwapGame(iNewID, iXB_ItemSelectR);
				iXB_ItemSelectR = iNewID;
				return true;
			//ポーズ
			case 14:
				XBFindSwapGame(iNewID, iXB_Pause);
				iXB_Pause = iNewID;
				return true;
			//確定
			case 15:
				// The check both validates the ID and performs any swap, and the new ID is stored
				// only when it returns true. For one of the four reserved IDs, the method returns
				// false and Submit keeps its old button.
				if(XBCheckAvailableOption(iNewID, iXB_Submit)){
					iXB_Submit = iNewID;
					return true;
				}
				return false;
			//バック
			case 16:
				if(XBCheckAvailableOption(iNewID, iXB_Cancel)){
					iXB_Cancel = iNewID;
					return true;
				}
				return false;
			//変更を終了する Change End
			case 17:
				// Row 17 breaks out and reaches the final return true with nothing changed. The
				// PS4 page's row 17 returns true directly, which gives the same outcome.
				break;
			default:
				break;
			}
		}

		//Xboxコントローラ（方向）==================================================
		else if(7 == iPageIndex)
		{
			// Page 7 covers Xbox movement and camera directions in rows 0 to 7, which swap through
			// the game chain. Rows 8 to 15 hold the Option and Cursor directions, which pass
			// through the menu check and can be refused with false.
			switch(iArrayIndex)
			{
			//前進
			case 0:
				// Movement directions share the swap chain with the action buttons, so assigning
				// Attack's button to moving forward gives Attack the old forward button.
				XBFindSwapGame(iNewID, iXB_MoveFront);
				iXB_MoveFront = iNewID;
				return true;
			//後退
			case 1:
				XBFindSwapGame(iNewID, iXB_MoveBack);
				iXB_MoveBack = iNewID;
				return true;
			//左移動
			case 2:
				XBFindSwapGame(iNewID, iXB_MoveLeft);
				iXB_MoveLeft = iNewID;
				return true;
			//右移動
			case 3:
				XBFindSwapGame(iNewID, iXB_MoveRight);
				iXB_MoveRight = iNewID;
				return true;
			//カメラ上
			case 4:
				XBFindSwapGame(iNewID, iXB_CameraUp);
				iXB_CameraUp = iNewID;
				return true;
			//カメラ下
			case 5:
				XBFindSwapGame(iNewID, iXB_CameraDown);
				iXB_CameraDown = iNewID;
				return true;
			//カメラ左
			case 6:
				XBFindSwapGame(iNewID, iXB_CameraLeft);
				iXB_CameraLeft = iNewID;
				return true;
			//カメラ右
			case 7:
				XBFindSwapGame(iNewID, iXB_CameraRight);
				iXB_CameraRight = iNewID;
				return true;
			//オプション上
			case 8:
				// A refused ID leaves iXB_OptionUp unchanged and reports false. An accepted ID may
				// first have moved OptionUp's old value to another menu binding: if CursorUp held
				// the new ID, CursorUp now gets OptionUp's previous button.
				if(XBCheckAvailableOption(iNewID, iXB_OptionUp)){
					iXB_OptionUp = iNewID;
					return true;
				}
				return false;
			//オプション下
			case 9:
				if(XBCheckAvailableOption(iNewID, iXB_OptionDown)){
					iXB_OptionDown = iNewID;
					return true;
				}
				return false;
			//オプション左
			case 10:
				if(XBCheckAvailableOption(iNewID, iXB_OptionLeft)){
					iXB_OptionLeft = iNewID;
					return true;
				}
				return false;
			//オプション右
			case 11:
				if(XBCheckAvailableOption(iNewID, iXB_OptionRight)){
					iXB_OptionRight = iNewID;
					return true;
				}
				return false;
			//照準上
			case 12:
				// Cursor directions share the menu check with Submit, Cancel and the Option
				// directions. They can therefore trade buttons with those bindings, but not with
				// movement or camera directions.
				if(XBCheckAvailableOption(iNewID, iXB_CursorUp)){
					iXB_CursorUp = iNewID;
					return true;
				}
				return false;
			//照準下
			case 13:
				if(XBCheckAvailableOption(iNewID, iXB_CursorDown)){
					iXB_CursorDown = iNewID;
					return true;
				}
				return false;
			//照準左
			case 14:
				if(XBCheckAvailableOption(iNewID, iXB_CursorLeft)){
					iXB_CursorLeft = iNewID;
					return true;
				}
				return false;
			//照準右
			case 15:
				if(XBCheckAvailableOption(iNewID, iXB_CursorRight)){
					iXB_CursorRight = iNewID;
					return true;
				}
				return false;
			default:
				break;
			}
		}

		//PS4コントローラ==================================================
		else if(8 == iPageIndex)
		{
			// Pages 8 and 9 repeat pages 5 and 7 using the PS4 fields, chain and check. Each chain
			// and check touches only its own controller's fields, so rebinding one controller type
			// leaves the other's bindings as they were.
			switch(iArrayIndex)
			{
			//近距離攻撃
			case 0:
				PS4FindSwapGame(iNewID, iPS4_Attack);
				iPS4_Attack = iNewID;
				return true;
			//ロックオン
			case 1:
				PS4FindSwapGame(iNewID, iPS4_Aim);
				iPS4_Aim = iNewID;
				return true;
			//チャージ攻撃
			case 2:
				PS4FindSwapGame(iNewID, iPS4_Shot);
				iPS4_Shot = iNewID;
				return true;
			//ターゲット変更
			case 3:
				PS4FindSwapGame(iNewID, iPS4_Switch);
				iPS4_Switch = iNewID;
				return true;
			//ダッシュ攻撃
			case 4:
				PS4FindSwapGame(iNewID, iPS4_Dash);
				iPS4_Dash = iNewID;
				return true;
			//カメラリセット
			case 5:
				PS4FindSwapGame(iNewID, iPS4_ResetCamera);
				iPS4_ResetCamera = iNewID;
				return true;
			//ジャンプ
			case 6:
				PS4FindSwapGame(iNewID, iPS4_Jump);
				iPS4_Jump = iNewID;
				return true;
			//回避
			case 7:
				PS4FindSwapGame(iNewID, iPS4_Dodge);
				iPS4_Dodge = iNewID;
				return true;
			//ガード
			case 8:
				PS4FindSwapGame(iNewID, iPS4_Charge);
				iPS4_Charge = iNewID;
				return true;
			//チェック
			case 9:
				PS4FindSwapGame(iNewID, iPS4_Check);
				iPS4_Check = iNewID;
				return true;
			//アイテム使用
			case 10:
				PS4FindSwapGame(iNewID, iPS4_UseItem);
				iPS4_UseItem = iNewID;
				return true;
			//アイテム捨てる
			case 11:
				PS4FindSwapGame(iNewID, iPS4_DiscardItem);
				iPS4_DiscardItem = iNewID;
				return true;
			//アイテム選択-左
			case 12:
				PS4FindSwapGame(iNewID, iPS4_ItemSelectL);
				iPS4_ItemSelectL = iNewID;
				return true;
			//アイテム選択-右
			case 13:
				PS4FindSwapGame(iNewID, iPS4_ItemSelectR);
				iPS4_ItemSelectR = iNewID;
				return true;
			//ポーズ
			case 14:
				PS4FindSwapGame(iNewID, iPS4_Pause);
				iPS4_Pause = iNewID;
				return true;
			//確定
			case 15:
				if(PS4CheckAvailableOption(iNewID, iPS4_Submit)){
					iPS4_Submit = iNewID;
					return true;
				}
				return false;
			//バック
			case 16:
				if(PS4CheckAvailableOption(iNewID, iPS4_Cancel)){
					iPS4_Cancel = iNewID;
					return true;
				}
				return false;
			//変更を終了する Change End
			case 17:
				return true;
			default:
				break;
			}
		}

		//PS4コントローラ（方向）==================================================
		else if(9 == iPageIndex)
		{
			switch(iArrayIndex)
			{
			//前進
			case 0:
				PS4FindSwapGame(iNewID, iPS4_MoveFront);
				iPS4_MoveFront = iNewID;
				return true;
			//後退
			case 1:
				PS4FindSwapGame(iNewID, iPS4_MoveBack);
				iPS4_MoveBack = iNewID;
				return true;
			//左移動
			case 2:
				PS4FindSwapGame(iNewID, iPS4_MoveLeft);
				iPS4_MoveLeft = iNewID;
				return true;
			//右移動
			case 3:
				PS4FindSwapGame(iNewID, iPS4_MoveRight);
				iPS4_MoveRight = iNewID;
				return true;
			//カメラ上
			case 4:
				PS4FindSwapGame(iNewID, iPS4_CameraUp);
				iPS4_CameraUp = iNewID;
				return true;
			//カメラ下
			case 5:
				PS4FindSwapGame(iNewID, iPS4_CameraDown);
				iPS4_CameraDown = iNewID;
				return true;
			//カメラ左
			case 6:
				PS4FindSwapGame(iNewID, iPS4_CameraLeft);
				iPS4_CameraLeft = iNewID;
				return true;
			//カメラ右
			case 7:
				PS4FindSwapGame(iNewID, iPS4_CameraRight);
				iPS4_CameraRight = iNewID;
				return true;
			//オプション上
			case 8:
				if(PS4CheckAvailableOption(iNewID, iPS4_OptionUp)){
					iPS4_OptionUp = iNewID;
					return true;
				}
				return false;
			//オプション下
			case 9:
				if(PS4CheckAvailableOption(iNewID, iPS4_OptionDown)){
					iPS4_OptionDown = iNewID;
					return true;
				}
				return false;
			//オプション左
			case 10:
				if(PS4CheckAvailableOption(iNewID, iPS4_OptionLeft)){
					iPS4_OptionLeft = iNewID;
					return true;
				}
				return false;
			//オプション右
			case 11:
				if(PS4CheckAvailableOption(iNewID, iPS4_OptionRight)){
					iPS4_OptionRight = iNewID;
					return true;
				}
				return false;
			//照準上
			case 12:
				if(PS4CheckAvailableOption(iNewID, iPS4_CursorUp)){
					iPS4_CursorUp = iNewID;
					return true;
				}
				return false;
			//照準下
			case 13:
				if(PS4CheckAvailableOption(iNewID, iPS4_CursorDown)){
					iPS4_CursorDown = iNewID;
					return true;
				}
				return false;
			//照準左
			case 14:
				if(PS4CheckAvailableOption(iNewID, iPS4_CursorLeft)){
					iPS4_CursorLeft = iNewID;
					return true;
				}
				return false;
			//照準右
			case 15:
				if(PS4CheckAvailableOption(iNewID, iPS4_CursorRight)){
					iPS4_CursorRight = iNewID;
					return true;
				}
				return false;
			default:
				break;
			}
		}

		// Reached by every page and row that has no return of its own, including unknown page
		// indices and ignored rows. False can therefore only come from a refused controller menu
		// binding.
		return true;
	}
	//==================================================キー変更

	//システムKey==================================================
	//決定
	public static int	GetJoystickSubmit ()
	{
		// Every GetJoystick method selects the same way: exactly 1 picks the PS4 binding, and 0 or
		// any other value picks the Xbox one. An out-of-range type read from the file therefore
		// falls back to Xbox.
		if(iGameControllerType == 1)
			return iPS4_Submit;
		return iXB_Submit;
	}
	//キャンセル
	public static int	GetJoystickCancel ()
	{
		if(iGameControllerType == 1)
			return iPS4_Cancel;
		return iXB_Cancel;
	}
	//==================================================システムKey

	//ゲームKey==================================================
	//近距離攻撃
	public static int	GetJoystickAttack ()
	{
		// The type is read on every call, so changing iGameControllerType switches all of these
		// getters at once with no reload.
		if(iGameControllerType == 1)
			return iPS4_Attack;
		return iXB_Attack;
	}
	//ロックオン
	public static int	GetJoystickAim ()
	{
		if(iGameControllerType == 1)
			return iPS4_Aim;
		return iXB_Aim;
	}
	//チャージ攻撃
	public static int	GetJoystickShot ()
	{
		if(iGameControllerType == 1)
			return iPS4_Shot;
		return iXB_Shot;
	}
	//ターゲット変更
	public static int	GetJoystickSwitch ()
	{
		if(iGameControllerType == 1)
			return iPS4_Switch;
		return iXB_Switch;
	}
	//ダッシュ攻撃
	public static int	GetJoystickDash ()
	{
		if(iGameControllerType == 1)
			return iPS4_Dash;
		return iXB_Dash;
	}
	//カメラリセット
	public static int	GetJoystickResetCamera ()
	{
		if(iGameControllerType == 1)
			return iPS4_ResetCamera;
		return iXB_ResetCamera;
	}

	//ジャンプ
	public static int	GetJoystickJump ()
	{
		if(iGameControllerType == 1)
			return iPS4_Jump;
		return iXB_Jump;
	}
	//回避
	public static int	GetJoystickDodge ()
	{
		if(iGameControllerType == 1)
			return iPS4_Dodge;
		return iXB_Dodge;
	}
	//ガード
	public static int	GetJoystickCharge ()
	{
		if(iGameControllerType == 1)
			return iPS4_Charge;
		return iXB_Charge;
	}
	//チェック
	public static int	GetJoystickCheck ()
	{
		if(iGameControllerType == 1)
			return iPS4_Check;
		return iXB_Check;
	}
	//アイテム使用
	public static int	GetJoystickUseItem ()
	{
		if(iGameControllerType == 1)
			return iPS4_UseItem;
		return iXB_UseItem;
	}
	//アイテム捨てる
	public static int 	GetJoystickDiscardItem ()
	{
		if(iGameControllerType == 1)
			return iPS4_DiscardItem;
		return iXB_DiscardItem;
	}
	//アイテム選択-左
	public static int	GetJoystickItemSelectLeft ()
	{
		if(iGameControllerType == 1)
			return iPS4_ItemSelectL;
		return iXB_ItemSelectL;
	}
	//アイテム選択-右
	public static int	GetJoystickItemSelectRight ()
	{
		if(iGameControllerType == 1)
			return iPS4_ItemSelectR;
		return iXB_ItemSelectR;
	}
	//ポーズ
	public static int	GetJoystickPause ()
	{
		if(iGameControllerType == 1)
			return iPS4_Pause;
		return iXB_Pause;
	}

	//前進
	public static int 	GetJoystickMoveFront ()
	{
		if(iGameControllerType == 1)
			return iPS4_MoveFront;
		return iXB_MoveFront;
	}
	//後退
	public static int 	GetJoystickMoveBack ()
	{
		if(iGameControllerType == 1)
			return iPS4_MoveBack;
		return iXB_MoveBack;
	}
	//左移動
	public static int 	GetJoystickMoveLeft ()
	{
		if(iGameControllerType == 1)
			return iPS4_MoveLeft;
		return iXB_MoveLeft;
	}
	//右移動
	public static int 	GetJoystickMoveRight ()
	{
		if(iGameControllerType == 1)
			return iPS4_MoveRight;
		return iXB_MoveRight;
	}
	
	//カメラ上
	public static int	GetJoystickCameraUp ()
	{
		if(iGameControllerType == 1)
			return iPS4_CameraUp;
		return iXB_CameraUp;
	}
	//カメラ下
	public static int	GetJoystickCameraDown ()
	{
		if(iGameControllerType == 1)
			return iPS4_CameraDown;
		return iXB_CameraDown;
	}
	//カメラ左
	public static int	GetJoystickCameraLeft ()
	{
		if(iGameControllerType == 1)
			return iPS4_CameraLeft;
		return iXB_CameraLeft;
	}
	//カメラ右
	public static int	GetJoystickCameraRight ()
	{
		if(iGameControllerType == 1)
			return iPS4_CameraRight;
		return iXB_CameraRight;
	}

	//オプション上
	public static int	GetJoystickOptionUp ()
	{
		if(iGameControllerType == 1)
			return iPS4_OptionUp;
		return iXB_OptionUp;
	}
	//オプション下
	public static int	GetJoystickOptionDown ()
	{
		if(iGameControllerType == 1)
			return iPS4_OptionDown;
		return iXB_OptionDown;
	}
	//オプション左
	public static int	GetJoystickOptionLeft ()
	{
		if(iGameControllerType == 1)
			return iPS4_OptionLeft;
		return iXB_OptionLeft;
	}
	//オプション右
	public static int	GetJoystickOptionRight ()
	{
		if(iGameControllerType == 1)
			return iPS4_OptionRight;
		return iXB_OptionRight;
	}

	//照準上
	public static int	GetJoystickCursorUp ()
	{
		if(iGameControllerType == 1)
			return iPS4_CursorUp;
		return iXB_CursorUp;
	}
	//照準下
	public static int	GetJoystickCursorDown ()
	{
		if(iGameControllerType == 1)
			return iPS4_CursorDown;
		return iXB_CursorDown;
	}
	//照準左
	public static int	GetJoystickCursorLeft ()
	{
		if(iGameControllerType == 1)
			return iPS4_CursorLeft;
		return iXB_CursorLeft;
	}
	//照準右
	public static int	GetJoystickCursorRight ()
	{
		if(iGameControllerType == 1)
			return iPS4_CursorRight;
		return iXB_CursorRight;
	}
	//==================================================ゲームKey

	//==================================================コンフィグ作成
	//コンフィグ作成
	public static void SaveConfig ()
	{
		// The file sits directly under Unity's Application.dataPath, and sFileName supplies the
		// leading slash that joins the two parts.
		string path = Application.dataPath + sFileName;
		var info = new System.IO.FileInfo(path);
		// File.Open with write access fails on a read-only file, so the attributes are reset
		// first. Setting them to Normal clears every other attribute bit as well, not just
		// ReadOnly.
		if((info.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
		{
			info.Attributes = System.IO.FileAttributes.Normal;
		}
		// OpenOrCreate creates the file if needed, and writing starts at offset 0 over any
		// existing bytes. FileShare.None keeps other handles from opening the file while it is
		// being written.
		FileStream  fs = File.Open(path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
		BinaryWriter bw = new BinaryWriter(fs);

		// The version string is written first with BinaryWriter's length prefix. LoadConfig reads
		// it back with ReadString and compares it before trusting any of the bytes that follow.
		bw.Write(sVersion);
		// Every value after the version is a 4-byte Int32, so the record has a fixed length. The
		// write order here must match LoadConfig's read order exactly. Adding, removing or
		// reordering a field therefore calls for a new sVersion, so that files in the old layout
		// are rejected rather than read into the wrong fields.
		bw.Write(iSystemLanguage);

		bw.Write(iGameCursorSpeed);
		bw.Write(iGameAttackShake);
		bw.Write(iGameAttackPause);
		bw.Write(iGameControllerShake);
		bw.Write(iGameCharacterSkin);
		bw.Write(iGameControllerType);

		bw.Write(iSceneFull);
		bw.Write(iSceneResolution);
		bw.Write(iSceneQuality);
		bw.Write(iSceneDOF);

		bw.Write(iCameraDistance);
		bw.Write(iCameraHorizontalReverse);
		bw.Write(iCameraVerticalReverse);
		bw.Write(iCameraMouseSpeed);
		bw.Write(iCameraControllerSpeed);
		bw.Write(iCameraMoveLerp);
		bw.Write(iCameraLockAutoSwitch);

		bw.Write(iAudioAll);
		bw.Write(iAudioBGM);
		bw.Write(iAudioSoundEffect);
		bw.Write(iAudioVoice);

		// The keyboard block holds 23 values from MoveFront through FastLightning, followed by the
		// eight item slots, for 31 in all.
		bw.Write(iKM_MoveFront);
		bw.Write(iKM_MoveBack);
		bw.Write(iKM_MoveLeft);
		bw.Write(iKM_MoveRight);
		bw.Write(iKM_Attack);
		bw.Write(iKM_Aim);
		bw.Write(iKM_Shot);
		bw.Write(iKM_Switch);
		bw.Write(iKM_Dash);
		bw.Write(iKM_ResetCamera);
		bw.Write(iKM_Jump);
		bw.Write(iKM_Dodge);
		bw.Write(iKM_Charge);
		bw.Write(iKM_Check);
		bw.Write(iKM_UseItem);
		bw.Write(iKM_Discard);
		bw.Write(iKM_Walk);
		bw.Write(iKM_ItemSelectL);
		bw.Write(iKM_ItemSelectR);
		bw.Write(iKM_FastNull);
		bw.Write(iKM_FastIce);
		bw.Write(iKM_FastFire);
		bw.Write(iKM_FastLightning);

		bw.Write(iKM_FastItem00);
		bw.Write(iKM_FastItem01);
		bw.Write(iKM_FastItem02);
		bw.Write(iKM_FastItem03);
		bw.Write(iKM_FastItem04);
		bw.Write(iKM_FastItem05);
		bw.Write(iKM_FastItem06);
		bw.Write(iKM_FastItem07);

		// The Xbox block holds 33 values. Submit and Cancel come right after Pause here, whereas
		// in the field declarations they follow the camera directions, so file order differs from
		// declaration order.
		bw.Write(iXB_Attack);
		bw.Write(iXB_Aim);
		bw.Write(iXB_Shot);
		bw.Write(iXB_Switch);
		bw.Write(iXB_Dash);
		bw.Write(iXB_ResetCamera);
		bw.Write(iXB_Jump);
		bw.Write(iXB_Dodge);
		bw.Write(iXB_Charge);
		bw.Write(iXB_Check);
		bw.Write(iXB_UseItem);
		bw.Write(iXB_DiscardItem);
		bw.Write(iXB_ItemSelectL);
		bw.Write(iXB_ItemSelectR);
		bw.Write(iXB_Pause);
		bw.Write(iXB_Submit);
		bw.Write(iXB_Cancel);
		bw.Write(iXB_MoveFront);
		bw.Write(iXB_MoveBack);
		bw.Write(iXB_MoveLeft);
		bw.Write(iXB_MoveRight);
		bw.Write(iXB_CameraUp);
		bw.Write(iXB_CameraDown);
		bw.Write(iXB_CameraLeft);
		bw.Write(iXB_CameraRight);
		bw.Write(iXB_OptionUp);
		bw.Write(iXB_OptionDown);
		bw.Write(iXB_OptionLeft);
		bw.Write(iXB_OptionRight);
		bw.Write(iXB_CursorUp);
		bw.Write(iXB_CursorDown);
		bw.Write(iXB_CursorLeft);
		bw.Write(iXB_CursorRight);

		// The PS4 block uses the same 33-value order as the Xbox block, and LoadConfig reads it
		// back in that order.
		bw.Write(iPS4_Attack);
		bw.Write(iPS4_Aim);
		bw.Write(iPS4_Shot);
		bw.Write(iPS4_Switch);
		bw.Write(iPS4_Dash);
		bw.Write(iPS4_ResetCamera);
		bw.Write(iPS4_Jump);
		bw.Write(iPS4_Dodge);
		bw.Write(iPS4_Charge);
		bw.Write(iPS4_Check);
		bw.Write(iPS4_UseItem);
		bw.Write(iPS4_DiscardItem);
		bw.Write(iPS4_ItemSelectL);
		bw.Write(iPS4_ItemSelectR);
		bw.Write(iPS4_Pause);
		bw.Write(iPS4_Submit);
		bw.Write(iPS4_Cancel);
		bw.Write(iPS4_MoveFront);
		bw.Write(iPS4_MoveBack);
		bw.Write(iPS4_MoveLeft);
		bw.Write(iPS4_MoveRight);
		bw.Write(iPS4_CameraUp);
		bw.Write(iPS4_CameraDown);
		bw.Write(iPS4_CameraLeft);
		bw.Write(iPS4_CameraRight);
		bw.Write(iPS4_OptionUp);
		bw.Write(iPS4_OptionDown);
		bw.Write(iPS4_OptionLeft);
		bw.Write(iPS4_OptionRight);
		bw.Write(iPS4_CursorUp);
		bw.Write(iPS4_CursorDown);
		bw.Write(iPS4_CursorLeft);
		bw.Write(iPS4_CursorRight);

		// Closing the writer flushes its buffered bytes into the file. Until this runs, the file
		// may hold only part of the record.
		bw.Close();
		fs.Close();
	}
	//==================================================コンフィグ作成

	//==================================================コンフィグ読み込み
	//コンフィグ読み込み
	public static void LoadConfig ()
	{
		// Reads from the same path that SaveConfig writes. OpenOrCreate means a missing file is
		// created empty, and that empty file then takes the length check below.
		string path = Application.dataPath + sFileName;
		FileStream  fs = File.Open(path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None);
		BinaryReader br = new BinaryReader(fs);

		//ファイルが存在しません、またはバージョン不一致を記録
		if(fs.Length <= 0)
		{
			// An empty file leaves every field at its current value and bIsSet false; the failure
			// is only logged.
			br.Close();
			fs.Close();
			Debug.Log("Config檔案讀取失敗");
			return;
		}
		else if(sVersion != br.ReadString())
		{
			// ReadString consumes the length-prefixed version written by SaveConfig. A file with
			// any other version string is rejected here, before a single field is changed, and
			// bIsSet stays false.
			br.Close();
			fs.Close();
			Debug.Log("Config檔案讀取失敗:版本不一致");
			return;
		}

		// From here on, reads mirror SaveConfig's writes one for one. A file with the right
		// version but too few bytes makes ReadInt32 throw EndOfStreamException partway through.
		// The fields read up to that point stay updated, and bIsSet stays false.
		iSystemLanguage = br.ReadInt32();
		
		iGameCursorSpeed = br.ReadInt32();
		iGameAttackShake = br.ReadInt32();
		iGameAttackPause = br.ReadInt32();
		iGameControllerShake = br.ReadInt32();
		iGameCharacterSkin = br.ReadInt32();
		// The value is stored without a range check. The GetJoystick methods treat anything other
		// than 1 as Xbox.
		iGameControllerType = br.ReadInt32();
	
		iSceneFull = br.ReadInt32();
		iSceneResolution = br.ReadInt32();
		iSceneQuality = br.ReadInt32();
		iSceneDOF = br.ReadInt32();

		iCameraDistance = br.ReadInt32();
		iCameraHorizontalReverse = br.ReadInt32();
		iCameraVerticalReverse = br.ReadInt32();
		iCameraMouseSpeed = br.ReadInt32();
		iCameraControllerSpeed = br.ReadInt32();
		iCameraMoveLerp = br.ReadInt32();
		// This overwrites the initializer of 1, so lock auto switch reads as enabled by default
		// only until a valid file is loaded.
		iCameraLockAutoSwitch = br.ReadInt32();
	
		iAudioAll = br.ReadInt32();
		iAudioBGM = br.ReadInt32();
		iAudioSoundEffect = br.ReadInt32();
		iAudioVoice = br.ReadInt32();
	
		iKM_MoveFront = br.ReadInt32();
		iKM_MoveBack = br.ReadInt32();
		iKM_MoveLeft = br.ReadInt32();
		iKM_MoveRight = br.ReadInt32();
		iKM_Attack = br.ReadInt32();
		iKM_Aim = br.ReadInt32();
		iKM_Shot = br.ReadInt32();
		iKM_Switch = br.ReadInt32();
		iKM_Dash = br.ReadInt32();
		iKM_ResetCamera = br.ReadInt32();
		iKM_Jump = br.ReadInt32();
		iKM_Dodge = br.ReadInt32();
		iKM_Charge = br.ReadInt32();
		iKM_Check = br.ReadInt32();
		iKM_UseItem = br.ReadInt32();
		iKM_Discard = br.ReadInt32();
		iKM_Walk = br.ReadInt32();
		iKM_ItemSelectL = br.ReadInt32();
		iKM_ItemSelectR = br.ReadInt32();

		iKM_FastNull = br.ReadInt32();
		iKM_FastIce = br.ReadInt32();
		iKM_FastFire = br.ReadInt32();
		iKM_FastLightning = br.ReadInt32();
		iKM_FastItem00 = br.ReadInt32();
		iKM_FastItem01 = br.ReadInt32();
		iKM_FastItem02 = br.ReadInt32();
		iKM_FastItem03 = br.ReadInt32();
		iKM_FastItem04 = br.ReadInt32();
		iKM_FastItem05 = br.ReadInt32();
		iKM_FastItem06 = br.ReadInt32();
		iKM_FastItem07 = br.ReadInt32();

		// The Xbox block is read in file order, with Submit and Cancel right after Pause, matching
		// the order SaveConfig writes.
		iXB_Attack = br.ReadInt32();
		iXB_Aim = br.ReadInt32();
		iXB_Shot = br.ReadInt32();
		iXB_Switch = br.ReadInt32();
		iXB_Dash = br.ReadInt32();
		iXB_ResetCamera = br.ReadInt32();
		iXB_Jump = br.ReadInt32();
		iXB_Dodge = br.ReadInt32();
		iXB_Charge = br.ReadInt32();
		iXB_Check = br.ReadInt32();
		iXB_UseItem = br.ReadInt32();
		iXB_DiscardItem = br.ReadInt32();
		iXB_ItemSelectL = br.ReadInt32();
		iXB_ItemSelectR = br.ReadInt32();
		iXB_Pause = br.ReadInt32();
		iXB_Submit = br.ReadInt32();
		iXB_Cancel = br.ReadInt32();
		iXB_MoveFront = br.ReadInt32();
		iXB_MoveBack = br.ReadInt32();
		iXB_MoveLeft = br.ReadInt32();
		iXB_MoveRight = br.ReadInt32();
		iXB_CameraUp = br.ReadInt32();
		iXB_CameraDown = br.ReadInt32();
		iXB_CameraLeft = br.ReadInt32();
		iXB_CameraRight = br.ReadInt32();
		iXB_OptionUp = br.ReadInt32();
		iXB_OptionDown = br.ReadInt32();
		iXB_OptionLeft = br.ReadInt32();
		iXB_OptionRight = br.ReadInt32();
		iXB_CursorUp = br.ReadInt32();
		iXB_CursorDown = br.ReadInt32();
		iXB_CursorLeft = br.ReadInt32();
		iXB_CursorRight = br.ReadInt32();

		iPS4_Attack = br.ReadInt32();
		iPS4_Aim = br.ReadInt32();
		iPS4_Shot = br.ReadInt32();
		iPS4_Switch = br.ReadInt32();
		iPS4_Dash = br.ReadInt32();
		iPS4_ResetCamera = br.ReadInt32();
		iPS4_Jump = br.ReadInt32();
		iPS4_Dodge = br.ReadInt32();
		iPS4_Charge = br.ReadInt32();
		iPS4_Check = br.ReadInt32();
		iPS4_UseItem = br.ReadInt32();
		iPS4_DiscardItem = br.ReadInt32();
		iPS4_ItemSelectL = br.ReadInt32();
		iPS4_ItemSelectR = br.ReadInt32();
		iPS4_Pause = br.ReadInt32();
		iPS4_Submit = br.ReadInt32();
		iPS4_Cancel = br.ReadInt32();
		iPS4_MoveFront = br.ReadInt32();
		iPS4_MoveBack = br.ReadInt32();
		iPS4_MoveLeft = br.ReadInt32();
		iPS4_MoveRight = br.ReadInt32();
		iPS4_CameraUp = br.ReadInt32();
		iPS4_CameraDown = br.ReadInt32();
		iPS4_CameraLeft = br.ReadInt32();
		iPS4_CameraRight = br.ReadInt32();
		iPS4_OptionUp = br.ReadInt32();
		iPS4_OptionDown = br.ReadInt32();
		iPS4_OptionLeft = br.ReadInt32();
		iPS4_OptionRight = br.ReadInt32();
		iPS4_CursorUp = br.ReadInt32();
		iPS4_CursorDown = br.ReadInt32();
		iPS4_CursorLeft = br.ReadInt32();
		iPS4_CursorRight = br.ReadInt32();

		br.Close();
		fs.Close();
		// Set only after every read has succeeded. The early returns above and any exception
		// during reading leave it false.
		bIsSet = true;
	}
	//==================================================コンフィグ読み込み
}
