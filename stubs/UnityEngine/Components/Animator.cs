// Stand-in for Unity's Animator, written from the game's callers.
// No clips are played: it keeps its parameters, layer weights, speed and the state last played on
// each layer.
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
			m_States[layer < 0 ? 0 : layer] = stateName;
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
