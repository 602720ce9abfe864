// Part of the Unity stand-in (no Unity counterpart; it plays the engine's player loop) and the
// host's API. The host registers what builds each scene, loads the first one, feeds input and calls
// Frame() once per frame:
//   PlayerLoop.Reset();
//   PlayerLoop.RegisterScene("Title", () => { GameObject go = PlayerLoop.CreatePlaceholder("TitleManager");
//       go.tag = "TitleManager"; go.AddComponent<TitleManager>(); });
//   PlayerLoop.SetPlaceholderTag("SystemUIObj", "SystemUI");
//   PlayerLoop.SetPlaceholderChildren("OptionMenu/Game/SwitchButton", 7); PlayerLoop.SetPlaceholderAbsent("OptionMenu/Game/Button");
//   PlayerLoop.LoadScene("Title");
//   PlayerLoop.PressKey(KeyCode.Return); PlayerLoop.Frame(); ...
// A frame: Time advances by 1/60 s; Input edges are worked out; Start for new scripts; Update;
// the animators' clip events; LateUpdate; Physics.Step (triggers); Destroy takes effect; then a requested scene load.
// Messages are found by name (private methods too) and an exception in one is printed and kept in
// PlayerLoop.exceptions, and the frame goes on, as Unity logs it and goes on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		// Every script created and not destroyed, in creation order.
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static List<Object> s_PendingDestroy = new List<Object>();
		internal static List<AsyncOperation> s_PendingLoads = new List<AsyncOperation>();
		internal static string s_ActiveScene = "";
		static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// Exceptions thrown by the scripts' messages (each is also printed).
		public static List<Exception> exceptions = new List<Exception>();

		public static int frameCount { get; private set; }

		public static string activeScene { get { return s_ActiveScene; } }

		//===== host API =====

		// Clears every object, scene, tag rule, layout fact, time, input, and the quit flag, and starts the random sequence again.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.s_All) { go.m_bDestroyed = true; foreach (Component c in go.m_Components) c.m_bDestroyed = true; }
			GameObject.s_All.Clear();
			s_Behaviours.Clear();
			s_PendingDestroy.Clear();
			s_PendingLoads.Clear();
			s_Scenes.Clear();
			s_ActiveScene = "";
			Placeholders.s_Tags.Clear();
			Placeholders.s_Children.Clear();
			Placeholders.s_Absent.Clear();
			Placeholders.s_ArrayLengths.Clear();
			Placeholders.s_Layers.Clear();
			Placeholders.s_Columns.Clear();
			Placeholders.s_Rows.Clear();
			Placeholders.s_Fields.Clear();
			Placeholders.s_Components.Clear();
			Placeholders.s_Scripts.Clear();
			Animator.s_Events.Clear();
			Animator.s_Playing.Clear();
			Resources.s_Loaded.Clear();
			PlayerPrefs.s_Values = null;
			Input.Clear();
			Time.deltaTime = 0f;
			Time.time = 0f;
			Random.s_Rand = new System.Random(0);
			frameCount = 0;
			exceptions.Clear();
			Application.isQuitRequested = false;
		}

		// What builds a scene: called when that scene is loaded, after the old one is gone.
		public static void RegisterScene(string sceneName, Action build) { s_Scenes[sceneName] = build; }

		// Loads a scene now (the host's first scene). Scripts load through SceneManager.LoadSceneAsync.
		public static void LoadScene(string sceneName)
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
				if (go.inScene && go.m_Transform.m_Parent == null) Object.Destroy(go);
			ProcessDestroys();
			s_ActiveScene = sceneName;
			Action build;
			if (s_Scenes.TryGetValue(sceneName, out build)) build();
			else Console.Error.WriteLine("PlayerLoop: no scene registered as '" + sceneName + "'");
		}

		// A blank placeholder object in the scene (a scene's root object): its scripts' empty
		// serialized fields get placeholders, and it answers lookups as scene content does.
		public static GameObject CreatePlaceholder(string name)
		{
			GameObject go = new GameObject(name, true, false);
			Placeholders.ApplyTag(go, name);
			Placeholders.MakeChildren(go.m_Transform);
			return go;
		}

		// A placeholder made for a serialized field named key, or by Resources.Load(key), gets the tag.
		// A key ending in '*' matches any ending ("Item/Item_*").
		public static void SetPlaceholderTag(string key, string tag) { Placeholders.s_Tags[key] = tag; }

		// A placeholder whose path ends so ("OptionMenu/Game/SwitchButton") is made with that many
		// children (named Child0, Child1 ... as GetChild names them), or with children of those names.
		public static void SetPlaceholderChildren(string pathSuffix, int count)
		{
			string[] names = new string[count];
			for (int i = 0; i < count; i++) names[i] = "Child" + i;
			Placeholders.s_Children[pathSuffix] = names;
		}

		public static void SetPlaceholderChildren(string pathSuffix, params string[] names) { Placeholders.s_Children[pathSuffix] = names; }

		// A placeholder's child whose path ends so ("OptionMenu/Game/Button") is not there: Find returns null.
		public static void SetPlaceholderAbsent(string pathSuffix) { Placeholders.s_Absent.Add(pathSuffix); }

		// A placeholder whose path ends so has the children of those names in a column, top to bottom
		// and centred on it (a vertical layout group), instead of all at its origin.
		public static void SetPlaceholderColumn(string pathSuffix, params string[] names) { Placeholders.s_Columns[pathSuffix] = names; }

		// A placeholder whose path ends so ("SwitchButton") has its children as rows stretched over it,
		// each row's own children (its buttons) at the row's place: top to bottom, centred, in that
		// many columns side by side (the first childCount/columns rows in the first), as a layout
		// group places the rows' content, so that a cursor on one row's buttons is on no other row's.
		public static void SetPlaceholderRows(string pathSuffix, int columns) { Placeholders.s_Rows[pathSuffix] = columns; }

		// A placeholder's script's serialized array field named key, left unset, gets that many blank elements.
		public static void SetPlaceholderArray(string key, int length) { Placeholders.s_ArrayLengths[key] = length; }

		// A script on a placeholder whose path ends so has that serialized field set to value (as in
		// the inspector), before its Awake; an engine component there, the property of that name.
		public static void SetPlaceholderField(string pathSuffix, string field, object value)
		{
			Placeholders.s_Fields.Add(new KeyValuePair<string, KeyValuePair<string, object>>(pathSuffix, new KeyValuePair<string, object>(field, value)));
		}

		// A placeholder whose path ends so is made holding a component of that type (once a call), as its
		// prefab holds it; a copy keeps it.
		public static void SetPlaceholderComponent(string pathSuffix, Type type) { Placeholders.s_Components.Add(new KeyValuePair<string, Type>(pathSuffix, type)); }

		// A clip event of the prefab key names (as SetPlaceholderScripts keys it): once its animator has
		// played the state for fTime seconds, or its float parameter of that name (a blend) has been
		// rising that long, it sends the method (with its argument, or none) to the scripts on its object.
		public static void SetAnimationEvent(string prefab, string state, float fTime, string method, object arg = null)
		{
			// Kept in time order (of those at one time, in the order set), so that a clip's are.
			int i = Animator.s_Events.FindLastIndex(e => e.Time <= fTime) + 1;
			Animator.s_Events.Insert(i, new Animator.ClipEvent { Prefab = prefab, State = state, Time = fTime, Method = method, Arg = arg });
		}

		// The prefab (or scene object) key names holds those game scripts: a placeholder whose path ends
		// so (a copy counting as its prefab; "key/*": any under it; "Name*": any named so) asked for one
		// is given one. Asked for any other game script, a placeholder answers null, as Unity does.
		public static void SetPlaceholderScripts(string key, params Type[] scripts)
		{
			foreach (Type type in scripts) Placeholders.s_Scripts.Add(new KeyValuePair<string, Type>(key, type));
		}

		// A placeholder whose path ends so is on that layer (a copy keeps it).
		public static void SetPlaceholderLayer(string pathSuffix, int layer) { Placeholders.s_Layers[pathSuffix] = layer; }

		// The scene's root objects (live, not destroyed, active or not), in creation order: for the
		// host's print of the screen.
		public static GameObject[] SceneRoots()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in GameObject.s_All)
				if (go.inScene && go.m_Transform.m_Parent == null && !go.m_bDestroyPending) list.Add(go);
			return list.ToArray();
		}

		public static void PressKey(KeyCode key) { Input.s_Held.Add(key); }

		public static void ReleaseKey(KeyCode key) { Input.s_Held.Remove(key); }

		// Input.GetAxis(name) answers this until set again; a non-zero value holds the button of that name.
		public static void SetAxis(string name, float value) { Input.s_Axes[name] = value; }

		public static void SetMousePosition(Vector3 position) { Input.s_MousePosition = position; }

		// Runs one frame.
		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = Time.c_fFrameStep;
			Time.time += Time.c_fFrameStep;
			Input.NextFrame();

			MonoBehaviour[] scripts = s_Behaviours.ToArray();
			foreach (MonoBehaviour mb in scripts)
				if (!mb.m_bStarted && IsActive(mb)) { mb.m_bStarted = true; Send(mb, "Start", null); }
			foreach (MonoBehaviour mb in scripts)
				if (mb.m_bStarted && IsActive(mb)) Send(mb, "Update", null);
			Animator.Step();   // the clips' events
			foreach (MonoBehaviour mb in scripts)
				if (mb.m_bStarted && IsActive(mb)) Send(mb, "LateUpdate", null);

			Physics.Step();   // OnTriggerEnter/OnTriggerExit

			ProcessDestroys();

			foreach (AsyncOperation op in s_PendingLoads.ToArray())
			{
				op.progress = 0.9f;
				if (!op.allowSceneActivation) continue;
				s_PendingLoads.Remove(op);
				op.progress = 1f;
				LoadScene(op.m_SceneName);
			}
		}

		//===== lifecycle =====

		internal static bool IsActive(MonoBehaviour mb)
		{
			return mb.m_bEnabled && !mb.m_bDestroyed && mb.m_GameObject.activeInHierarchy;
		}

		// A script was added (AddComponent, a placeholder's GetComponent, Instantiate).
		internal static void Added(MonoBehaviour mb)
		{
			s_Behaviours.Add(mb);
			if (!mb.m_GameObject.activeInHierarchy) return;   // woken when its object is activated
			mb.m_bAwoken = true;
			Send(mb, "Awake", null);
			if (IsActive(mb)) Send(mb, "OnEnable", null);
		}

		// The scripts under go that are enabled and active now (before a change of activation).
		internal static List<MonoBehaviour> ActiveBehaviours(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>())
				if (IsActive(mb)) list.Add(mb);
			return list;
		}

		// After SetActive or a re-parenting: Awake for scripts first activated, OnEnable/OnDisable
		// for those whose state changed.
		internal static void ActivationChanged(GameObject go, List<MonoBehaviour> before)
		{
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>())
			{
				if (!mb.m_bAwoken && mb.m_GameObject.activeInHierarchy && !mb.m_bDestroyed)
				{
					mb.m_bAwoken = true;
					Send(mb, "Awake", null);
				}
				bool bNow = IsActive(mb);
				bool bWas = before.Contains(mb);
				if (bNow && !bWas) Send(mb, "OnEnable", null);
				else if (!bNow && bWas) Send(mb, "OnDisable", null);
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb, bool bWasActive)
		{
			if (!mb.m_bAwoken) return;
			bool bNow = IsActive(mb);
			if (bNow && !bWasActive) Send(mb, "OnEnable", null);
			else if (!bNow && bWasActive) Send(mb, "OnDisable", null);
		}

		// Destroy takes effect: OnDisable, OnDestroy, then the objects equal null.
		static void ProcessDestroys()
		{
			while (s_PendingDestroy.Count > 0)
			{
				Object[] pending = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in pending)
				{
					if (o.m_bDestroyed) continue;
					GameObject go = o as GameObject;
					Component c = o as Component;
					if (go != null) DestroyGameObject(go);
					else if (c is Transform) o.m_bDestroyPending = false;   // Unity refuses to destroy a Transform
					else if (c != null) DestroyComponent(c);
					else o.m_bDestroyed = true;
				}
			}
			GameObject.s_All.RemoveAll(go => go.m_bDestroyed);
			s_Behaviours.RemoveAll(mb => mb.m_bDestroyed);
		}

		static void DestroyGameObject(GameObject go)
		{
			MonoBehaviour[] scripts = go.GetComponentsInChildren<MonoBehaviour>();
			foreach (MonoBehaviour mb in scripts)
				if (IsActive(mb)) Send(mb, "OnDisable", null);
			foreach (MonoBehaviour mb in scripts)
				if (mb.m_bAwoken) Send(mb, "OnDestroy", null);
			if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
			MarkDestroyed(go.m_Transform);
		}

		static void MarkDestroyed(Transform t)
		{
			GameObject go = t.m_GameObject;
			go.m_bDestroyed = true;
			foreach (Component c in go.m_Components) c.m_bDestroyed = true;
			foreach (Transform child in t.m_Children) MarkDestroyed(child);
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (IsActive(mb)) Send(mb, "OnDisable", null);
				if (mb.m_bAwoken) Send(mb, "OnDestroy", null);
			}
			c.m_bDestroyed = true;
			c.m_GameObject.m_Components.Remove(c);
		}

		//===== messages by name =====

		// Calls the script's method of that name, if it has one: for a message with an argument
		// (OnTriggerEnter(other)) one taking it, or one taking nothing; else one taking nothing.
		internal static void Send(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = arg != null ? FindMethod(mb.GetType(), name, 1) : null;
			if (m == null) m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return;
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException ?? e;
				exceptions.Add(inner);
				Console.Error.WriteLine("Exception in " + mb.GetType().Name + "." + name + ": " + inner);
			}
		}

		// The most derived method of that name and parameter count, private ones included.
		static MethodInfo FindMethod(Type type, string name, int iParams)
		{
			Dictionary<string, MethodInfo> methods;
			if (!s_Methods.TryGetValue(type, out methods)) s_Methods[type] = methods = new Dictionary<string, MethodInfo>();
			string key = name + "/" + iParams;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == iParams && !m.IsGenericMethodDefinition) { found = m; break; }
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}
	}
}
