/*
 * Relabels one UI Text on an options screen to match the current language. InitData must run first
 * to cache the Text component on the same GameObject; until it does, UpdateLanguage does nothing.
 * UpdateLanguage first picks a font size from the language number stored in Config. It then writes
 * the string that the given SystemUILanguage object returns for the label kind chosen in Type.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIOptionTextLanguage : MonoBehaviour {
	/// <summary>
	/// Names the option label this component shows, set per instance through the public Type field.
	/// Unity saves enum fields by their integer value, so inserting or reordering members shifts
	/// the labels already assigned in scenes and prefabs.
	/// </summary>
	public enum TextType
	{
		/// <summary>
		/// UNKNOW is the value a new component starts with, and it has no case in UpdateLanguage,
		/// so such a label keeps its current text and only its font size changes.
		/// </summary>
		UNKNOW=0,
		CURSOR_SPEED,
		CAMERA_SHAKE,
		ATTACKPAUSE,
		CONTROLLERSHAKE,
		CHARACTER_MODELING,
		CONTROLLER_TYPE,
		FULLSCREEN,
		RESOLUTION,
		SCREEN_QUALITY,
		DOF,
		CAMERA_DISTANCE,
		HORIZONTAL_REVERSAL,
		VERTICAL_REVERSAL,
		MOUSE_ROTATION_SPEED,
		CONTROLL_ROTATION_SPEED,
		CAMERA_FOLLOW_SPEED,
		OVERALL_VOLUME,
		BGM,
		SE,
		VOICE,
		MOVE_FRONT,
		MOVE_BACK,
		MOVE_LEFT,
		MOVE_RIGHT,
		ATTACK,
		AIM,
		SHOT,
		SWITCH_MAGIC,
		DASH,
		RESET_CAMERA,
		JUMP,
		DODGE,
		CHARGE,
		CHECK,
		USE_ITEM,
		DISCARD_ITEM,
		WALK,
		ITEM_LEFT,
		ITEM_RIGHT,
		ARCANCE,
		ICE,
		FIRE,
		LIGHTNING,
		ITEM01,
		ITEM02,
		ITEM03,
		ITEM04,
		ITEM05,
		ITEM06,
		ITME07,
		ITME08,
		PREVIOUS_PAGE,
		NEXT_PAGE,
		CAMERA_UP,
		CAMERA_DOWN,
		CAMERA_LEFT,
		CAMERA_RIGHT,
		MENU_UP,
		MENU_DOWN,
		MENU_LEFT,
		MENU_RIGHT,
		CURSOR_UP,
		CURSOR_DOWN,
		CURSOR_LEFT,
		CURSOR_RIGHT,
		PAUSE,
		CONFRIM,
		CANCEL,
		/// <summary>
		/// Placed last, so adding it left the integer values of all earlier members unchanged;
		/// UpdateLanguage maps it to GetCameraVerticalLock.
		/// </summary>
		CAMERA_LOCK_AUTOSWITCH,
	}
	public TextType					Type;//文字类型
	/// <summary>
	/// Cached by InitData and null before that call, or if the GameObject has no Text component.
	/// </summary>
	private Text 					g_Text;

	public void InitData()
	{
		// GetComponent returns null when no Text is attached, which makes every later
		// UpdateLanguage call return early.
		g_Text                      = base.GetComponent<UnityEngine.UI.Text> ();
	}
	
	/// <summary>
	/// Sets the font size, then the text; the Language argument supplies only the string, while the
	/// size comes from Config.
	/// </summary>
	public void UpdateLanguage(SystemUILanguage Language)
	{
		// Skips the whole update if InitData was never called or found no Text.
		if (g_Text == null) 
		{
			return;	
		}
		// Config.iSystemLanguage holds an int that is cast to Unity's SystemLanguage, so any
		// number outside the three cases below falls to the default size.
		switch((SystemLanguage)Config.iSystemLanguage)
		{
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.ChineseTraditional:
		case SystemLanguage.Chinese:
			g_Text.fontSize=30;
			break;
		// English shares the default branch, so for example Korean or French also gets size 27;
		// Japanese still matches its own case even though it follows default, because case order
		// does not affect matching.
		case SystemLanguage.English:
		default:
			g_Text.fontSize=27;
			break;
		case SystemLanguage.Japanese:
			g_Text.fontSize=25;
			break;
		}
		// Exactly one getter is called per Type; a Type with no case, such as UNKNOW, leaves the
		// existing text as it is.
		switch (Type) 
		{
		case TextType.CURSOR_SPEED:
			g_Text.text=Language.GetGameCursorSpeed();
			break;
		case TextType.CAMERA_SHAKE:
			g_Text.text=Language.GetGameCameraShakeVal();
			break;
		case TextType.ATTACKPAUSE:
			g_Text.text=Language.GetGameAttackPause();
			break;
		case TextType.CONTROLLERSHAKE:
			g_Text.text=Language.GetGameControllerShake();
			break;
		case TextType.CHARACTER_MODELING:
			g_Text.text=Language.GetGameCharacterModeling();
			break;
		case TextType.CONTROLLER_TYPE:
			g_Text.text=Language.GetGameControllerType();
			break;
		case TextType.FULLSCREEN:
			g_Text.text=Language.GetScreenFullScreen();
			break;
		case TextType.RESOLUTION:
			g_Text.text=Language.GetScreenResolution();
			break;
		case TextType.SCREEN_QUALITY:
			g_Text.text=Language.GetScreenQuality();
			break;
		case TextType.DOF:
			g_Text.text=Language.GetScreenDOF();
			break;
		case TextType.CAMERA_DISTANCE:
			g_Text.text=Language.GetCameraDistance();
			break;
		case TextType.HORIZONTAL_REVERSAL:
			g_Text.text=Language.GetCameraHReversal();
			break;
		case TextType.VERTICAL_REVERSAL:
			g_Text.text=Language.GetCameraVReversal();
			break;
		case TextType.MOUSE_ROTATION_SPEED:
			g_Text.text=Language.GetCameraMouseSpeed();
			break;
		case TextType.CONTROLL_ROTATION_SPEED:
			g_Text.text=Language.GetCameraControllerSpeed();
			break;
		case TextType.CAMERA_FOLLOW_SPEED:
			g_Text.text=Language.GetCameraFollowSpeed();
			break;
		// This camera lock label takes its string from GetCameraVerticalLock rather than from a
		// getter named after the enum member.
		case TextType.CAMERA_LOCK_AUTOSWITCH:
			g_Text.text=Language.GetCameraVerticalLock();
			break;
		case TextType.OVERALL_VOLUME:
			g_Text.text=Language.GetVolmueOverall();
			break;
		case TextType.BGM:
			g_Text.text=Language.GetVolmueBGM();
			break;
		case TextType.SE:
			g_Text.text=Language.GetVolmueSE();
			break;
		case TextType.VOICE:
			g_Text.text=Language.GetVolmueVoice();
			break;
		case TextType.MOVE_FRONT:
			g_Text.text=Language.GetSetFrontMove();
			break;
		case TextType.MOVE_BACK:
			g_Text.text=Language.GetSetBackMove();
			break;
		case TextType.MOVE_LEFT:
			g_Text.text=Language.GetSetLeftMove();
			break;
		case TextType.MOVE_RIGHT:
			g_Text.text=Language.GetSetRightMove();
			break;
		case TextType.ATTACK:
			g_Text.text=Language.GetSetAttack();
			break;
		case TextType.AIM:
			g_Text.text=Language.GetSetAim();
			break;
		case TextType.SHOT:
			g_Text.text=Language.GetSetShot();
			break;
		case TextType.SWITCH_MAGIC:
			g_Text.text=Language.GetSetSwitchMagic();
			break;
		case TextType.DASH:
			g_Text.text=Language.GetSetDash();
			break;
		case TextType.RESET_CAMERA:
			g_Text.text=Language.GetSetResetCamera();
			break;
		case TextType.JUMP:
			g_Text.text=Language.GetSetJump();
			break;
		case TextType.DODGE:
			g_Text.text=Language.GetSetDodge();
			break;
		case TextType.CHARGE:
			g_Text.text=Language.GetSetCharge();
			break;
		case TextType.CHECK:
			g_Text.text=Language.GetSetCheck();
			break;
		case TextType.USE_ITEM:
			// USE_ITEM maps to GetSetSueItem, as that member is named on SystemUILanguage.
			g_Text.text=Language.GetSetSueItem();
			break;
		case TextType.DISCARD_ITEM:
			g_Text.text=Language.GetSetDiscardItem();
			break;
		case TextType.WALK:
			g_Text.text=Language.GetSetWalk();
			break;
		case TextType.ITEM_LEFT:
			g_Text.text=Language.GetSetLeftItem();
			break;
		case TextType.ITEM_RIGHT:
			g_Text.text=Language.GetSetRightItem();
			break;
		case TextType.ARCANCE:
			g_Text.text=Language.GetSetArcaneFast();
			break;
		case TextType.ICE:
			g_Text.text=Language.GetSetIceFast();
			break;
		case TextType.FIRE:
			g_Text.text=Language.GetSetFireFast();
			break;
		case TextType.LIGHTNING:
			g_Text.text=Language.GetSetLightningFast();
			break;
		case TextType.ITEM01:
			g_Text.text=Language.GetSetItem01Fast();
			break;
		case TextType.ITEM02:
			g_Text.text=Language.GetSetItem02Fast();
			break;
		case TextType.ITEM03:
			g_Text.text=Language.GetSetItem03Fast();
			break;
		case TextType.ITEM04:
			g_Text.text=Language.GetSetItem04Fast();
			break;
		case TextType.ITEM05:
			g_Text.text=Language.GetSetItem05Fast();
			break;
		case TextType.ITEM06:
			g_Text.text=Language.GetSetItem06Fast();
			break;
		// The members ITME07 and ITME08 are spelled this way in the enum and still map to the
		// Item07 and Item08 getters.
		case TextType.ITME07:
			g_Text.text=Language.GetSetItem07Fast();
			break;
		case TextType.ITME08:
			g_Text.text=Language.GetSetItem08Fast();
			break;
		case TextType.PREVIOUS_PAGE:
			g_Text.text=Language.GetSetPreviousPage();
			break;
		case TextType.NEXT_PAGE:
			g_Text.text=Language.GetSetNextPage();
			break;
		case TextType.CAMERA_UP:
			g_Text.text=Language.GetSetCameraUp();
			break;
		case TextType.CAMERA_DOWN:
			g_Text.text=Language.GetSetCameraDown();
			break;
		case TextType.CAMERA_LEFT:
			g_Text.text=Language.GetSetCameraLeft();
			break;
		case TextType.CAMERA_RIGHT:
			g_Text.text=Language.GetSetCameraRight();
			break;
		case TextType.MENU_UP:
			g_Text.text=Language.GetSetMenuUp();
			break;
		case TextType.MENU_DOWN:
			g_Text.text=Language.GetSetMenuDown();
			break;
		case TextType.MENU_LEFT:
			g_Text.text=Language.GetSetMenuLeft();
			break;
		case TextType.MENU_RIGHT:
			g_Text.text=Language.GetSetMenuRight();
			break;
		case TextType.CURSOR_UP:
			g_Text.text=Language.GetSetCursorUp();
			break;
		case TextType.CURSOR_DOWN:
			g_Text.text=Language.GetSetCursorDown();
			break;
		case TextType.CURSOR_LEFT:
			g_Text.text=Language.GetSetCursorLeft();
			break;
		case TextType.CURSOR_RIGHT:
			g_Text.text=Language.GetSetCursorRight();
			break;
		// The last three labels use getters without the GetSet prefix that the key binding labels
		// above use.
		case TextType.PAUSE:
			g_Text.text=Language.GetPauseTitle();
			break;
		case TextType.CONFRIM:
			g_Text.text=Language.GetConfirm();
			break;
		case TextType.CANCEL:
			g_Text.text=Language.GetCancel();
			break;
		}
	}
}
