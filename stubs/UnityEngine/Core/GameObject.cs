// Stand-in for Unity's GameObject, written from the game's callers: name, tag, layer, active state,
// components, and the tag searches. Placeholder objects (scene or prefab content that is not written)
// answer GetComponent<T> with a new T for an engine component, and for a game script only where the
// host says their prefab holds one, see design.md "Scenes and prefabs are not written".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every GameObject not yet destroyed, in creation order (scene objects and assets).
		internal static List<GameObject> s_All = new List<GameObject>();

		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_bActiveSelf = true;
		internal bool m_bPlaceholder;   // stands for scene or prefab content
		internal bool m_bAsset;         // a prefab-like root outside the scene (Resources.Load, prefab fields)

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object", false, false) { }

		internal GameObject(string name, bool bPlaceholder, bool bAsset)
		{
			m_Name = name;
			m_bPlaceholder = bPlaceholder;
			m_bAsset = bAsset;
			// Placeholders may stand for UI objects, so their transform is a RectTransform.
			m_Transform = bPlaceholder ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			s_All.Add(this);
		}

		public Transform transform { get { return m_Transform; } }

		//===== active state =====
		public bool activeSelf { get { return m_bActiveSelf; } }

		// A prefab asset (and everything under it) is not in the scene: never active in the hierarchy.
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_bActiveSelf) return false;
					if (t.m_Parent == null && t.m_GameObject.m_bAsset) return false;
				}
				return !m_bDestroyed;
			}
		}

		// In the running scene (not an asset), whether active or not.
		internal bool inScene
		{
			get { return !m_bDestroyed && !m_Transform.root.m_GameObject.m_bAsset; }
		}

		public void SetActive(bool value)
		{
			if (m_bActiveSelf == value) return;
			List<MonoBehaviour> before = PlayerLoop.ActiveBehaviours(this);
			m_bActiveSelf = value;
			PlayerLoop.ActivationChanged(this, before);
		}

		//===== components =====
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			if (type == typeof(Transform) || type == typeof(RectTransform)) return m_Transform;
			Component c = (Component)Activator.CreateInstance(type);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (m_bPlaceholder) Placeholders.FillFields(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) PlayerLoop.Added(mb);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_bDestroyed) return c;
			// A placeholder holds whatever engine component the scene would have given it, and the game
			// scripts its prefab holds (PlayerLoop.SetPlaceholderScript).
			if (m_bPlaceholder && !type.IsAbstract && Placeholders.Holds(this, type)) return AddComponent(type);
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T && !c.m_bDestroyed) list.Add((T)c);
			return list.ToArray();
		}

		// Includes inactive children (the callers pass no includeInactive; they only ask for Transforms).
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			CollectInChildren(m_Transform, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(Transform t, List<T> list) where T : Component
		{
			foreach (Component c in t.m_GameObject.m_Components)
				if (c is T && !c.m_bDestroyed) list.Add((T)c);
			foreach (Transform child in t.m_Children)
				CollectInChildren(child, list);
		}

		//===== searches (live, active scene objects) =====
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in s_All)
				if (go.tag == tag && go.inScene && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_All)
				if (go.tag == tag && go.inScene && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}

		// Sends a message (e.g. OnTriggerEnter) to every script on this object, as Unity does,
		// disabled scripts included. Used by Physics.Step.
		internal void SendMessageToScripts(string methodName, object arg)
		{
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_bDestroyed) PlayerLoop.Send(mb, methodName, arg);
			}
		}
	}
}
