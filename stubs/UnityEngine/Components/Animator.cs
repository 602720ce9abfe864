// Stand-in for Unity's Animator, written from the game's callers.
// No clips are played: it keeps its parameters, layer weights, speed and the state last played on
// each layer. The clip events its prefab's states hold (PlayerLoop.SetAnimationEvent) are sent, as
// Unity sends them, to the scripts on the animator's object once the state has played that long
// (Step, each frame); a blend's, once its float parameter has been rising that long.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		private Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
		private Dictionary<int, string> m_States = new Dictionary<int, string>();
		// Instantiate copies fields one by one: a copy still sharing the original's tables (another
		// instance id here) takes its own before writing.
		private int m_iOwner;
		private float m_fSpeed = 1f;
		// A clip event: the prefab whose animator holds it, its state (or blend parameter), the time in
		// it, the method and its argument.
		internal class ClipEvent
		{
			public string Prefab, State, Method;
			public float Time;
			public object Arg;
		}
		// A state (layer 0 up) or rising blend (layer -1) being played, with its events still to send.
		class Clip
		{
			public string Name;
			public int Layer;
			public float Time;
			public List<ClipEvent> Events;
		}
		internal static List<ClipEvent> s_Events = new List<ClipEvent>();
		internal static List<Animator> s_Playing = new List<Animator>();
		private List<Clip> m_Clips = new List<Clip>();
		private HashSet<string> m_Rising = new HashSet<string>();

		public float speed
		{
			get { return m_fSpeed; }
			set { m_fSpeed = value; }
		}

		// The state last played on a layer (-1: the base layer), or null.
		internal string GetState(int layer)
		{
			string s;
			m_States.TryGetValue(layer < 0 ? 0 : layer, out s);
			return s;
		}

		private void Own()
		{
			if (m_iOwner == GetInstanceID())
			{
				return;
			}
			m_Bools = new Dictionary<string, bool>(m_Bools);
			m_Floats = new Dictionary<string, float>(m_Floats);
			m_Ints = new Dictionary<string, int>(m_Ints);
			m_LayerWeights = new Dictionary<int, float>(m_LayerWeights);
			m_States = new Dictionary<int, string>(m_States);
			m_Clips = new List<Clip>();
			m_Rising = new HashSet<string>(m_Rising);
			m_iOwner = GetInstanceID();
		}

		//===== States =====
		public void Play(string stateName)
		{
			SetState(stateName, -1);
		}

		public void CrossFade(string stateName, float transitionDuration)
		{
			SetState(stateName, -1);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer)
		{
			SetState(stateName, layer);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
		{
			SetState(stateName, layer);
		}

		public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer, float fixedTime)
		{
			SetState(stateName, layer);
		}

		private void SetState(string stateName, int layer)
		{
			Own();
			if (layer < 0) layer = 0;
			m_States[layer] = stateName;
			m_Clips.RemoveAll(c => c.Layer == layer);
			PlayClip(stateName, layer);
		}

		// Starts the events its prefab holds for the state or blend, if any.
		private void PlayClip(string name, int layer)
		{
			List<ClipEvent> events = s_Events.FindAll(e => e.State == name && Placeholders.IsIn(transform, e.Prefab));
			if (events.Count == 0) return;
			m_Clips.Add(new Clip { Name = name, Layer = layer, Events = events });
			if (!s_Playing.Contains(this)) s_Playing.Add(this);
		}

		// Plays each clip with events on by a frame, at the animator's speed, and sends the events it passes.
		internal static void Step()
		{
			foreach (Animator a in s_Playing.ToArray())
			{
				if (a.m_bDestroyed || a.m_Clips.Count == 0) { s_Playing.Remove(a); continue; }
				if (!a.m_bEnabled || !a.gameObject.activeInHierarchy) continue;
				// An event may play another state: each clip is followed while the animator still plays it.
				foreach (Clip c in a.m_Clips.ToArray())
				{
					c.Time += Time.deltaTime * a.m_fSpeed;
					while (a.m_Clips.Contains(c) && c.Events.Count > 0 && c.Events[0].Time <= c.Time)
					{
						ClipEvent e = c.Events[0];
						c.Events.RemoveAt(0);
						a.gameObject.SendMessageToScripts(e.Method, e.Arg);
					}
					if (c.Events.Count == 0) a.m_Clips.Remove(c);
				}
			}
		}

		//===== Parameters =====
		public bool GetBool(string name)
		{
			bool b;
			m_Bools.TryGetValue(name, out b);
			return b;
		}

		public void SetBool(string name, bool value)
		{
			Own();
			m_Bools[name] = value;
		}

		public float GetFloat(string name)
		{
			float f;
			m_Floats.TryGetValue(name, out f);
			return f;
		}

		// A float rising from rest starts its blend's events; falling, it stops them.
		public void SetFloat(string name, float value)
		{
			Own();
			float old = GetFloat(name);
			if (value < old && m_Rising.Remove(name)) m_Clips.RemoveAll(c => c.Layer < 0 && c.Name == name);
			else if (value > old && m_Rising.Add(name)) PlayClip(name, -1);
			m_Floats[name] = value;
		}

		public void SetInteger(string name, int value)
		{
			Own();
			m_Ints[name] = value;
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			Own();
			m_LayerWeights[layerIndex] = weight;
		}
	}
}
