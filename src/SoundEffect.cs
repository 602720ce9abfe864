/*
 * Plays clips from the Sound array through a small pool of AudioSource components that InidData
 * adds to this GameObject, rotating to the next pooled source on each Play or PlayRandom so
 * overlapping sounds don't cut each other off. Volume is the inspector Volume times a per-call
 * multiplier times global levels from Config, with an extra category level chosen by the
 * GameObject tag. Pitch is the base Pitch plus an optional random offset, times a per-call
 * multiplier and a time scale. InidData must run first; until it does, the methods that check g_AS
 * do nothing.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour {
	public AudioClip	[]Sound;
	
	public int			AudioSourceNum = 1;
	public float		Volume = 1f;
	public float		Pitch = 1f;
	public bool			PitchRandom;
	public float		PitchRandomRange;
	public bool			Loop = false;
	public float		SpatialBlend = 1f;
	public float		DistanceMin = 1f;
	public float		DistanceMax = 500f;
	public bool			PlayOnAwake = false;
	public int			Priority = 128;
	
	/// <summary>
	/// Pool of sources, one per AudioSourceNum; stays null unless InidData runs with AudioSourceNum
	/// above zero.
	/// </summary>
	private AudioSource	[]g_AS;
	/// <summary>
	/// Index of the source used most recently; Play advances it before use, so with three sources
	/// successive plays go to 1, 2, 0, 1.
	/// </summary>
	private int			g_iASIndex;
	/// <summary>
	/// Last per-call volume multiplier, reused by ResetVolume to rebuild volume after the Config
	/// levels change.
	/// </summary>
	private float		g_fVolumeSet		= 1f;
	private float		g_fPitchSet			= 1f;
	/// <summary>
	/// Random pitch offset from the last draw; it is kept between plays, so when no new draw
	/// happens the previous offset (zero until the first draw) is reused.
	/// </summary>
	private float		g_fPitchRandom		= 0;
	/// <summary>
	/// Extra pitch multiplier set by SetTimeScale; 0.5 halves every pitch computed afterwards.
	/// </summary>
	private float		g_fTimeScale		= 1f;
	
	private	bool		g_bInit				= false;
	
	/// <summary>
	/// Runs once, since g_bInit makes later calls return at once, so settings brought in with Copy
	/// must be set before the first call. Each new source gets the inspector settings and a
	/// starting volume of Volume times the Config levels for this tag.
	/// </summary>
	public void	InidData() {
		if(g_bInit)
			return;
		
		g_bInit = true;
		if(AudioSourceNum > 0) {
			g_AS = new AudioSource[AudioSourceNum];
			for(int i = 0 ; i < AudioSourceNum ; i++) {
				g_AS[i] = gameObject.AddComponent<AudioSource>();
				// Tag SoundEffect adds the sound-effect level and tag Voice the voice level; any
				// other tag uses only the overall level. The same three-way choice repeats in
				// every volume update below.
				switch(tag) {
				case "SoundEffect"		:	g_AS[i].volume = Volume * Config.GetAudioAll() * Config.GetAudioSoundEffect();	break;
				case "Voice"	:			g_AS[i].volume = Volume * Config.GetAudioAll() * Config.GetAudioVoice();		break;
				default:					g_AS[i].volume = Volume * Config.GetAudioAll();										break;
				}
				g_AS[i].pitch			= Pitch;
				g_AS[i].playOnAwake		= PlayOnAwake;
				g_AS[i].spatialBlend	= SpatialBlend;
				g_AS[i].minDistance		= DistanceMin;
				g_AS[i].maxDistance		= DistanceMax;
				g_AS[i].priority		= Priority;
			}
			g_iASIndex				= 0;
			g_fVolumeSet			= 1f;
			g_fPitchSet				= 1f;
			g_fTimeScale			= 1f;
		}
	}
	
	/// <summary>
	/// Plays Sound[iIndex] on the next pooled source. With Volume 1, fVolume 0.4, overall level 0.5
	/// and sound-effect level 0.8, a SoundEffect-tagged object gets volume 0.16. The per-call
	/// volume and pitch are stored so ResetVolume and SetTimeScale can rebuild them later.
	/// </summary>
	public void Play(int iIndex, float fVolume = 1f, float fPitch = 1f) {
		if(g_AS == null) {
			Debug.Log(name);
			return;
		}
		
		if(iIndex < 0 || iIndex >= Sound.Length) {
			Debug.Log("音效停止索引錯誤 : " + name);
			return;
		}
		
		// The index wraps to stay inside the pool, so once every source is busy the one used
		// longest ago is overwritten.
		g_iASIndex++;
		if(g_iASIndex >= g_AS.Length)
			g_iASIndex = 0;
		
		if(Sound[iIndex] != null) {
			g_AS[g_iASIndex].clip = Sound[iIndex];
			switch(tag) {
			case "SoundEffect"		:	g_AS[g_iASIndex].volume = Volume * (g_fVolumeSet = fVolume) * Config.GetAudioAll() * Config.GetAudioSoundEffect();	break;
			case "Voice"	:			g_AS[g_iASIndex].volume = Volume * (g_fVolumeSet = fVolume) * Config.GetAudioAll() * Config.GetAudioVoice();		break;
			default:					g_AS[g_iASIndex].volume = Volume * (g_fVolumeSet = fVolume) * Config.GetAudioAll();										break;
			}
			if(PitchRandom && PitchRandomRange > 0) {
				// The offset is drawn evenly around zero: PitchRandomRange 0.2 gives an offset
				// between -0.1 and 0.1.
				float	d = PitchRandomRange * 0.5f;
				g_fPitchRandom			= Random.Range(-d, d);
			}
			// With Pitch 1, offset 0.05, fPitch 1 and time scale 0.5, the pitch becomes 1.05 * 0.5
			// = 0.525.
			g_AS[g_iASIndex].pitch		= (Pitch + g_fPitchRandom) * (g_fPitchSet = fPitch) * g_fTimeScale;
			g_AS[g_iASIndex].loop		= Loop;
			g_AS[g_iASIndex].Play();
		} else {
			Debug.Log("找不到音效 : " + name + "  " + iIndex);
		}
	}
	
	/// <summary>
	/// With a single clip it defers to Play with index 0; otherwise it picks an index from 0 to
	/// Sound.Length - 1 (the int overload of Random.Range excludes the upper bound) and repeats
	/// Play's setup for it.
	/// </summary>
	public void PlayRandom(float fVolume = 1f, float fPitch = 1f) {
		if(g_AS == null)
			return;
		
		if(Sound.Length == 1) {
			Play(0, fVolume, fPitch);
		} else {
			g_iASIndex++;
			if(g_iASIndex >= g_AS.Length)
				g_iASIndex = 0;
			int	iRandom = Random.Range(0, Sound.Length);
			if(Sound[iRandom] != null) {
				g_AS[g_iASIndex].clip = Sound[iRandom];
				switch(tag) {
				case "SoundEffect"		:	g_AS[g_iASIndex].volume = Volume * (g_fVolumeSet = fVolume) * Config.GetAudioAll() * Config.GetAudioSoundEffect();	break;
				case "Voice"	:			g_AS[g_iASIndex].volume = Volume * (g_fVolumeSet = fVolume) * Config.GetAudioAll() * Config.GetAudioVoice();		break;
				default:					g_AS[g_iASIndex].volume = Volume * (g_fVolumeSet = fVolume) * Config.GetAudioAll();										break;
				}
				if(PitchRandom && PitchRandomRange > 0) {
					float	d = PitchRandomRange * 0.5f;
					g_fPitchRandom			= Random.Range(-d, d);
				}
				g_AS[g_iASIndex].pitch		= (Pitch + g_fPitchRandom) * (g_fPitchSet = fPitch) * g_fTimeScale;
				g_AS[g_iASIndex].loop		= Loop;
				g_AS[g_iASIndex].Play();
			} else {
				Debug.Log("找不到音效 : " + name + "  " + iRandom);
			}
		}
	}
	
	/// <summary>
	/// Stops each playing source and resets the rotation, so the next play lands on the second
	/// source, or on the only one in a pool of one.
	/// </summary>
	public void Stop() {
		if(g_AS == null)
			return;
		
		for(int i = 0 ; i < g_AS.Length ; i++) {
			if(g_AS[i] != null && g_AS[i].isPlaying)
				g_AS[i].Stop();
		}
		g_iASIndex = 0;
	}
	
	/// <summary>
	/// Only playing sources are touched, and the stored multiplier changes only when at least one
	/// source is playing, so a call made while silent leaves everything as it was.
	/// </summary>
	public void SetVolume(float fVolume) {
		if(g_AS == null)
			return;
		
		for(int i = 0 ; i < g_AS.Length ; i++) {
			if(g_AS[i].isPlaying) {
				switch(tag) {
				case "SoundEffect"		:	g_AS[i].volume = Volume * (g_fVolumeSet = fVolume) * Config.GetAudioAll() * Config.GetAudioSoundEffect();	break;
				case "Voice"	:			g_AS[i].volume = Volume * (g_fVolumeSet = fVolume) * Config.GetAudioAll() * Config.GetAudioVoice();		break;
				default:					g_AS[i].volume = Volume * (g_fVolumeSet = fVolume) * Config.GetAudioAll();										break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the volume of the most recently used source.
	/// </summary>
	public float GetVolume() {
		return g_AS[g_iASIndex].volume;
	}
	
	/// <summary>
	/// Rebuilds pitch for playing sources from the base pitch, the last random offset, the new
	/// multiplier and the current time scale.
	/// </summary>
	public void SetPith(float fPitch) {
		if(g_AS == null)
			return;
		
		for(int i = 0 ; i < g_AS.Length ; i++) {
			if(g_AS[i].isPlaying) {
				g_AS[i].pitch		= (Pitch + g_fPitchRandom) * (g_fPitchSet = fPitch) * g_fTimeScale;
			}
		}
	}
	
	/// <summary>
	/// Does the work of SetVolume and SetPith in a single pass over the playing sources.
	/// </summary>
	public void	Set(float fVolume, float fPitch) {
		if(g_AS == null)
			return;
		
		for(int i = 0 ; i < g_AS.Length ; i++) {
			if(g_AS[i].isPlaying) {
				switch(tag) {
				case "SoundEffect"		:	g_AS[i].volume = Volume * (g_fVolumeSet = fVolume) * Config.GetAudioAll() * Config.GetAudioSoundEffect();	break;
				case "Voice"	:			g_AS[i].volume = Volume * (g_fVolumeSet = fVolume) * Config.GetAudioAll() * Config.GetAudioVoice();		break;
				default:					g_AS[i].volume = Volume * (g_fVolumeSet = fVolume) * Config.GetAudioAll();										break;
				}
				g_AS[i].pitch		= (Pitch + g_fPitchRandom) * (g_fPitchSet = fPitch) * g_fTimeScale;
			}
		}
	}
	
	/// <summary>
	/// Checks only the most recently used source, so with several pooled sources an earlier sound
	/// may still be playing when this returns false.
	/// </summary>
	public bool GetIsPlaying() {
		if(g_AS == null)
			return false;
		
		return g_AS[g_iASIndex].isPlaying;
	}
	
	/// <summary>
	/// The new scale is stored even when nothing plays, so later plays use it too; playing sources
	/// are updated at once with the stored per-call pitch.
	/// </summary>
	public void SetTimeScale(float fScale) {
		if(g_AS == null)
			return;
		
		g_fTimeScale = fScale;
		for(int i = 0 ; i < g_AS.Length ; i++) {
			if(g_AS[i].isPlaying) {
				g_AS[i].pitch		= (Pitch + g_fPitchRandom) * g_fPitchSet * g_fTimeScale;
			}
		}
	}
	
	/// <summary>
	/// Recomputes playing volumes from the stored per-call multiplier and the current Config
	/// levels, for use after those levels change.
	/// </summary>
	public void ResetVolume() {
		if(g_AS == null)
			return;
		
		for(int i = 0 ; i < g_AS.Length ; i++) {
			if(g_AS[i].isPlaying) {
				switch(tag) {
				case "SoundEffect"		:	g_AS[i].volume = Volume * g_fVolumeSet * Config.GetAudioAll() * Config.GetAudioSoundEffect();	break;
				case "Voice"	:			g_AS[i].volume = Volume * g_fVolumeSet * Config.GetAudioAll() * Config.GetAudioVoice();			break;
				default:					g_AS[i].volume = Volume * g_fVolumeSet * Config.GetAudioAll();											break;
				}
			}
		}
	}
	
	/// <summary>
	/// Copies the inspector settings, putting the clips into a new array so later changes to the
	/// other object's array slots don't show up here. Pooled sources are not copied; call this
	/// before InidData so the settings reach them.
	/// </summary>
	public void Copy(SoundEffect SE) {
		if(SE == null)
			return;
		Sound					= new AudioClip[SE.Sound.Length];
		for(int i = 0 ; i < Sound.Length ; i++) {
			Sound[i]			= SE.Sound[i];
		}
		AudioSourceNum			= SE.AudioSourceNum;
		Volume					= SE.Volume;
		Pitch					= SE.Pitch;
		PitchRandom				= SE.PitchRandom;
		PitchRandomRange		= SE.PitchRandomRange;
		Loop					= SE.Loop;
		SpatialBlend			= SE.SpatialBlend;
		DistanceMin				= SE.DistanceMin;
		DistanceMax				= SE.DistanceMax;
		PlayOnAwake				= SE.PlayOnAwake;
		Priority				= SE.Priority;
	}
}
