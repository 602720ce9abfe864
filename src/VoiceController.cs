/*
 * Plays character voice clips or a fallback clip through two AudioSources that alternate on each
 * call. It records which kind each source last played, so ResetVolume can reapply the matching
 * base volume (0.8 for voice clips, 0.4 for the fallback) times the Config voice and overall
 * levels.
 */
using UnityEngine;

public class VoiceController : MonoBehaviour {

	private enum VoiceType {
		Default,
		Voice,
	}
	
	public AudioClip DefaultVoice;
	public AudioClip []Sound;
	public float Pitch = 1;
	
	private const int g_iASNum = 2;
	private AudioSource [] g_AS;
	private VoiceType [] g_VoiceType;
	private const float g_fDefaultVolume = 0.4f;
	private const float g_fVoiceVolume = 0.8f;
	private int g_iIndex;
	
	void Start () {}
	
	/// <summary>
	/// Must run before PlayVoice, PlayDefaultVoice or ResetVolume, which all use the arrays it
	/// creates.
	/// </summary>
	public void InitData( SceneManager SM ) {
		g_AS = new AudioSource[g_iASNum];
        g_VoiceType = new VoiceType[g_iASNum];
		for( int i = 0 ; i < g_iASNum ; i++)
		{
			g_AS[i] = gameObject.AddComponent<AudioSource>();
            g_VoiceType[i] = VoiceType.Default;
		}
		g_iIndex = 0;
	}
	
	/// <summary>
	/// Indices past the end of Sound are ignored; a valid clip plays at pitch 1 on the other
	/// source.
	/// </summary>
	public void PlayVoice( int iIndex ) {
		if( Sound == null ) {
			return;
		}
		if( iIndex >= Sound.Length ) {
			return;
		}
		g_iIndex ++;
		if( g_iIndex >= g_iASNum ) {
			g_iIndex = 0;
		}
		g_AS[g_iIndex].clip = Sound[iIndex];
		g_AS[g_iIndex].pitch = 1f;
        g_VoiceType[g_iIndex] = VoiceType.Voice;
		g_AS[g_iIndex].volume = g_fVoiceVolume * Config.GetAudioVoice() * Config.GetAudioAll();
		g_AS[g_iIndex].Play();
	}
	
	/// <summary>
	/// The int parameter, not the Pitch field, picks the rate: any value of -1 or more plays at
	/// pitch 1, and only values below -1, such as -2, play at 0.6.
	/// </summary>
	public void PlayDefaultVoice( int Pitch ) {
		if( DefaultVoice == null ) {
			return;
		}
		int iFS = Pitch;
		if( iFS >= 0 ) {
			iFS = -1;
		}
		g_iIndex ++;
		if( g_iIndex >= g_iASNum ) {
			g_iIndex = 0;
		}
		g_AS[g_iIndex].clip = DefaultVoice;
		if( iFS == -1 ) {
			g_AS[g_iIndex].pitch = 1f;
		} else {
			g_AS[g_iIndex].pitch = 0.6f;
		}
        g_VoiceType[g_iIndex] = VoiceType.Default;
		g_AS[g_iIndex].volume = g_fDefaultVolume * Config.GetAudioVoice() * Config.GetAudioAll();
		g_AS[g_iIndex].Play();
	}
	
	/// <summary>
	/// Reapplies volume to both sources by the kind each last played, whether or not it is still
	/// playing.
	/// </summary>
	public void ResetVolume() {
		for( int i = 0 ; i < g_iASNum ; i++ ) {
            switch (g_VoiceType[i])
            {
                case VoiceType.Default:
                    g_AS[i].volume = g_fDefaultVolume * Config.GetAudioVoice() * Config.GetAudioAll();
			    break;
                case VoiceType.Voice:
                    g_AS[i].volume = g_fVoiceVolume * Config.GetAudioVoice() * Config.GetAudioAll();
			    break;
            }
		}
	}
}
