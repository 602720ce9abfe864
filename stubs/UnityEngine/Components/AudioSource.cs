// Stand-in for Unity's AudioSource, written from the game's callers.
// There is no sound card: it keeps its settings and a playing flag, set by Play (when it has a
// clip) and cleared by Stop; a clip that does not loop ends once Time.time passes its start plus
// the clip's length.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private AudioClip m_Clip;
		private bool m_bPlaying;
		private float m_fStartTime;
		private bool m_bLoop;
		private float m_fMinDistance = 1f;
		private float m_fMaxDistance = 500f;
		private float m_fPitch = 1f;
		private bool m_bPlayOnAwake = true;
		private int m_iPriority = 128;
		private float m_fSpatialBlend;
		private float m_fVolume = 1f;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool isPlaying
		{
			get
			{
				if (m_bPlaying && !m_bLoop && (m_Clip == null || Time.time > m_fStartTime + m_Clip.length)) m_bPlaying = false;
				return m_bPlaying;
			}
		}
		public bool loop { get { return m_bLoop; } set { m_bLoop = value; } }
		public float minDistance { get { return m_fMinDistance; } set { m_fMinDistance = value; } }
		public float maxDistance { get { return m_fMaxDistance; } set { m_fMaxDistance = value; } }
		public float pitch { get { return m_fPitch; } set { m_fPitch = value; } }
		public bool playOnAwake { get { return m_bPlayOnAwake; } set { m_bPlayOnAwake = value; } }
		public int priority { get { return m_iPriority; } set { m_iPriority = value; } }
		public float spatialBlend { get { return m_fSpatialBlend; } set { m_fSpatialBlend = value; } }
		public float volume { get { return m_fVolume; } set { m_fVolume = value; } }

		public void Play()
		{
			m_bPlaying = m_Clip != null;
			m_fStartTime = Time.time;
		}

		public void Stop()
		{
			m_bPlaying = false;
		}
	}
}
