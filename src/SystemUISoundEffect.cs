/*
 * Plays the interface's button, window and voice-test sounds through three SoundEffect objects
 * obtained from Common.GetSoundEffectOfPrefabs under a new root GameObject. InitData must run
 * before the first Update, which reads all three fields. Each play call activates its object
 * first, and Update deactivates it again once its most recent sound has finished.
 */
using UnityEngine;

public class SystemUISoundEffect : MonoBehaviour {

	public enum ButtonSEType {
		CURSORON,
		KEYDOWN,
		APPLY,
		ENTERGAME,
		DEFAULT,
		MODIFYKEY,
		PRESSANYBUTTON,
		SELECTMOVE,
		MAGICSELECT,
	}
	
	public enum WindowSEType {
		PAUSE,
		BACK,
		CONFIRM,
		OPTION,
		SETKEY,
		CONFIRM02,
		PROMPTMESSAGE,
		PASSIVEEVENT,
		MAGICSELECTON,
		MAGICSELECTOFF,
	}
	
	public GameObject			ButtonSoundEffect;
	public GameObject			WindowSoundEffect;
	public GameObject			VoiceTest;
	
	private SoundEffect			g_ButtonSE;
	private SoundEffect			g_WinSE;
	private SoundEffect			g_VoiceTest;
	
	void Start () {
		
	}
	
	/// <summary>
	/// Creates an unparented GameObject named SystemUISE to hold the three sound objects.
	/// </summary>
	public void InitData() {
		Transform	NewTrans		= new GameObject().transform;
		NewTrans.name				= "SystemUISE";
		NewTrans.parent				= null;
		
		g_ButtonSE					= Common.GetSoundEffectOfPrefabs(ButtonSoundEffect, NewTrans);
		g_WinSE						= Common.GetSoundEffectOfPrefabs(WindowSoundEffect, NewTrans);
		g_VoiceTest					= Common.GetSoundEffectOfPrefabs(VoiceTest, NewTrans);
	}
	
	/// <summary>
	/// GetIsPlaying checks only the last source used, so each object is switched off as soon as
	/// that source stops.
	/// </summary>
	void Update () {
		if(g_ButtonSE.gameObject.activeSelf && !g_ButtonSE.GetIsPlaying())
			g_ButtonSE.gameObject.SetActive(false);
		
		if(g_WinSE.gameObject.activeSelf && !g_WinSE.GetIsPlaying())
			g_WinSE.gameObject.SetActive(false);
		
		if(g_VoiceTest.gameObject.activeSelf && !g_VoiceTest.GetIsPlaying())
			g_VoiceTest.gameObject.SetActive(false);
	}
	
	public void PlayVoiceTest() {
		// The object is activated before Play because Unity won't play an AudioSource on an
		// inactive GameObject.
		g_VoiceTest.gameObject.SetActive(true);
		g_VoiceTest.Play(0, 1);
	}
	
	/// <summary>
	/// Each enum value maps to the clip index of its position in the enum. Only SELECTMOVE (0.4)
	/// and MAGICSELECT (0.7) play below full volume.
	/// </summary>
	public void PlayButtonSE (ButtonSEType Type) {
		g_ButtonSE.gameObject.SetActive(true);
		switch(Type) {
		case ButtonSEType.CURSORON:			g_ButtonSE.Play(0, 1f, 1f);		break;
		case ButtonSEType.KEYDOWN:			g_ButtonSE.Play(1, 1f, 1f);		break;
		case ButtonSEType.APPLY:			g_ButtonSE.Play(2, 1f, 1f);		break;
		case ButtonSEType.ENTERGAME:		g_ButtonSE.Play(3, 1f, 1f);		break;
		case ButtonSEType.DEFAULT:			g_ButtonSE.Play(4, 1f, 1f);		break;
		case ButtonSEType.MODIFYKEY:		g_ButtonSE.Play(5, 1f, 1f);		break;
		case ButtonSEType.PRESSANYBUTTON:	g_ButtonSE.Play(6, 1f, 1f);		break;
		case ButtonSEType.SELECTMOVE:		g_ButtonSE.Play(7, 0.4f, 1f);	break;
		case ButtonSEType.MAGICSELECT:		g_ButtonSE.Play(8, 0.7f, 1f);	break;
		}
	}
	
	/// <summary>
	/// As with buttons, the clip index follows the enum order. PROMPTMESSAGE, MAGICSELECTON and
	/// MAGICSELECTOFF play at 0.6 and PASSIVEEVENT at 0.7.
	/// </summary>
	public void PlayWindowSE (WindowSEType Type) {
		g_WinSE.gameObject.SetActive(true);
		switch(Type) {
		case WindowSEType.PAUSE:			g_WinSE.Play(0, 1f, 1f);	break;
		case WindowSEType.BACK:				g_WinSE.Play(1, 1f, 1f);	break;
		case WindowSEType.CONFIRM:			g_WinSE.Play(2, 1f, 1f);	break;
		case WindowSEType.OPTION:			g_WinSE.Play(3, 1f, 1f);	break;
		case WindowSEType.SETKEY:			g_WinSE.Play(4, 1f, 1f);	break;
		case WindowSEType.CONFIRM02:		g_WinSE.Play(5, 1f, 1f);	break;
		case WindowSEType.PROMPTMESSAGE:	g_WinSE.Play(6, 0.6f, 1f);	break;
		case WindowSEType.PASSIVEEVENT:		g_WinSE.Play(7, 0.7f, 1f);	break;
		case WindowSEType.MAGICSELECTON:	g_WinSE.Play(8, 0.6f, 1f);	break;
		case WindowSEType.MAGICSELECTOFF:	g_WinSE.Play(9, 0.6f, 1f);	break;
		}
	}
}
