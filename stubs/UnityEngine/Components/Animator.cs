// Stand-in for Unity's Animator, written from the game's callers.
// No clips are played: it keeps its parameters, layer weights, speed and the state last played on
// each layer. A state's clip events (PlayerLoop.SetAnimationEvent) are sent, as Unity sends them, to
// the scripts on the animator's object once the state has played that long (Step, each frame).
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
		// The clips' events by state: the time in the state, the method and its argument.
		internal static Dictionary<string, List<KeyValuePair<float, KeyValuePair<string, object>>>> s_Events = new Dictionary<string, List<KeyValuePair<float, KeyValuePair<string, object>>>>();
		internal static List<Animator> s_Playing = new List<Animator>();
		private string m_sEventState;
		private int m_iEventLayer;
		private float m_fStateTime;
		private int m_iNextEvent;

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
			if (s_Events.ContainsKey(stateName))
			{
				m_sEventState = stateName;
				m_iEventLayer = layer;
				m_fStateTime = 0f;
				m_iNextEvent = 0;
				if (!s_Playing.Contains(this)) s_Playing.Add(this);
			}
			else if (m_sEventState != null && m_iEventLayer == layer)
			{
				m_sEventState = null;
			}
		}

		// Plays each state with events on by a frame, at the animator's speed, and sends the events it passes.
		internal static void Step()
		{
			foreach (Animator a in s_Playing.ToArray())
			{
				if (a.m_bDestroyed || a.m_sEventState == null) { s_Playing.Remove(a); continue; }
				if (!a.m_bEnabled || !a.gameObject.activeInHierarchy) continue;
				a.m_fStateTime += Time.deltaTime * a.m_fSpeed;
				// An event may play another state: the loop follows the state the animator is in.
				while (a.m_sEventState != null && a.m_iNextEvent < s_Events[a.m_sEventState].Count && s_Events[a.m_sEventState][a.m_iNextEvent].Key <= a.m_fStateTime)
				{
					KeyValuePair<string, object> e = s_Events[a.m_sEventState][a.m_iNextEvent++].Value;
					a.gameObject.SendMessageToScripts(e.Key, e.Value);
				}
				if (a.m_sEventState == null || a.m_iNextEvent >= s_Events[a.m_sEventState].Count) { a.m_sEventState = null; s_Playing.Remove(a); }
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

		public void SetFloat(string name, float value)
		{
			Own();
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
