// Part of the Unity stand-in (no Unity counterpart): the blank placeholders that play the part of
// the scenes and prefabs that are not written (design.md "Scenes and prefabs are not written").
//  - a serialized field of type GameObject that is null gets a blank placeholder prefab (an asset:
//    outside the scene, no Update, not found by tag searches) named after the field;
//  - a serialized field of a Component type that is null gets, for a script type, the first such
//    script already in the owner's hierarchy (as a prefab refers within itself), else a blank live
//    placeholder child of the owner's object, named after the field, carrying a new component of
//    that type (for Transform: the child's transform);
//  - any other Unity object field (Sprite, Material, AudioClip ...) gets a new blank instance;
//  - a null serialized array or List of Unity objects becomes empty, or for an array field named
//    as PlayerLoop.SetPlaceholderArray(key, n) says, n blank elements (named key0, key1 ...);
//  - a serialized field that PlayerLoop.SetPlaceholderField(suffix, field, value) names, on a
//    placeholder whose path ends so, is set to that value (an inspector setting the code reads);
//    set to null, it stays empty (a reference the prefab leaves unset); on an engine component
//    (CharacterController ...) it sets the property of that name (center);
//  - PlayerLoop.SetPlaceholderLayer(suffix, layer) puts a placeholder whose path ends so on that layer,
//    and PlayerLoop.SetPlaceholderComponent(suffix, type) gives it a component its prefab holds;
//  - GetComponent on a placeholder makes any engine or plug-in component it lacks, but a game script
//    only where PlayerLoop.SetPlaceholderScripts(key, types) says its prefab holds one: key is a path
//    ending (a copy counting as its prefab), "key/*" anything under it, or "Name*" a name's start.
// Serialized: public instance fields, or [SerializeField] ones, not [NonSerialized], declared by the
// game's classes (the engine stand-in's own components are not filled).
// Tags: PlayerLoop.SetPlaceholderTag(key, tag) tags a placeholder made for a field named key, or for
// a Resources path key (a trailing '*' matches any ending).
// Layout: a placeholder has only the children looked up so far, and finds any child by name. The
// host states what it can't guess, by the end of a placeholder's path ("OptionMenu/Game/SwitchButton"):
// PlayerLoop.SetPlaceholderChildren(suffix, n) or (suffix, names) makes it with n children
// (childCount, GetChild) or with children of those names (found by searches of its hierarchy), and
// PlayerLoop.SetPlaceholderAbsent(suffix) makes Find/FindChild return null for that child. All
// placeholders sit at their parent's origin, so UI buttons overlap; PlayerLoop.SetPlaceholderColumn
// (suffix, names) lays those children out top to bottom, centred, each its height below the one
// before, as a vertical layout group does, so that a cursor on one button is on no other;
// PlayerLoop.SetPlaceholderRows(suffix, columns) does so for the buttons that sit one level down,
// in rows (each row's own children at its row's place).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		internal static Dictionary<string, string> s_Tags = new Dictionary<string, string>();
		internal static Dictionary<string, string[]> s_Children = new Dictionary<string, string[]>();
		internal static List<string> s_Absent = new List<string>();
		internal static Dictionary<string, int> s_ArrayLengths = new Dictionary<string, int>();
		internal static Dictionary<string, int> s_Layers = new Dictionary<string, int>();
		internal static Dictionary<string, string[]> s_Columns = new Dictionary<string, string[]>();
		internal static Dictionary<string, int> s_Rows = new Dictionary<string, int>();
		internal static List<KeyValuePair<string, Type>> s_Scripts = new List<KeyValuePair<string, Type>>();
		internal static List<KeyValuePair<string, KeyValuePair<string, object>>> s_Fields = new List<KeyValuePair<string, KeyValuePair<string, object>>>();
		internal static List<KeyValuePair<string, Type>> s_Components = new List<KeyValuePair<string, Type>>();

		static Assembly s_Engine = typeof(Object).Assembly;

		internal static GameObject NewAsset(string name)
		{
			GameObject go = new GameObject(name, true, true);
			MakeChildren(go.m_Transform);
			return go;
		}

		internal static Transform NewChild(Transform parent, string name)
		{
			GameObject go = new GameObject(name, true, false);
			foreach (KeyValuePair<string, string[]> kv in s_Columns)
			{
				int i = Array.IndexOf(kv.Value, name);
				if (i < 0 || !EndsWith(PathOf(parent), kv.Key)) continue;
				// A column centred on the parent, as a vertical layout group lays it out.
				float fHeight = ((RectTransform)go.m_Transform).m_SizeDelta.y;
				go.m_Transform.m_LocalPosition = new Vector3(0f, ((kv.Value.Length - 1) * 0.5f - i) * fHeight, 0f);
			}
			Transform rows = parent.m_Parent;
			foreach (KeyValuePair<string, int> kv in s_Rows)
			{
				if (rows == null || !EndsWith(PathOf(rows), kv.Key)) continue;
				// The row's place: its column (the first n/columns rows in the first), its place down it.
				int n = rows.m_Children.Count, iPerColumn = n / kv.Value, i = rows.m_Children.IndexOf(parent);
				int iColumn = Math.Min(i / iPerColumn, kv.Value - 1), iTallest = n - (kv.Value - 1) * iPerColumn;
				Vector2 size = ((RectTransform)go.m_Transform).m_SizeDelta;
				go.m_Transform.m_LocalPosition = new Vector3((iColumn - (kv.Value - 1) * 0.5f) * size.x, ((iTallest - 1) * 0.5f - (i - iColumn * iPerColumn)) * size.y, 0f);
			}
			go.m_Transform.SetParentLocal(parent);
			MakeChildren(go.m_Transform);
			return go.m_Transform;
		}

		internal static void ApplyTag(GameObject go, string key)
		{
			string tag;
			if (s_Tags.TryGetValue(key, out tag)) { go.tag = tag; return; }
			foreach (KeyValuePair<string, string> kv in s_Tags)
				if (kv.Key.EndsWith("*") && key.StartsWith(kv.Key.Substring(0, kv.Key.Length - 1))) { go.tag = kv.Value; return; }
		}

		// "a/b/c" ends with "b/c" or "c", not with "/c" parts of a longer name.
		static bool EndsWith(string path, string suffix)
		{
			return path == suffix || path.EndsWith("/" + suffix);
		}

		static string PathOf(Transform t)
		{
			string path = t.m_GameObject.m_Name;
			for (Transform p = t.m_Parent; p != null; p = p.m_Parent) path = p.m_GameObject.m_Name + "/" + path;
			return path;
		}

		// The children the host says a new placeholder has (PlayerLoop.SetPlaceholderChildren), its layer,
		// its transform's settings (SetPlaceholderField: localPosition) and the components it holds.
		internal static void MakeChildren(Transform t)
		{
			string path = PathOf(t);
			foreach (KeyValuePair<string, int> kv in s_Layers)
				if (EndsWith(path, kv.Key)) t.m_GameObject.layer = kv.Value;
			FillFields(t);
			foreach (KeyValuePair<string, Type> kv in s_Components)
				if (EndsWith(path, kv.Key)) t.m_GameObject.AddComponent(kv.Value);
			foreach (KeyValuePair<string, string[]> kv in s_Children)
				if (EndsWith(path, kv.Key))
					foreach (string name in kv.Value) NewChild(t, name);
		}

		// Whether placeholder go, asked for a component of that type, holds one: any engine or plug-in
		// component; a game script only where the host says (PlayerLoop.SetPlaceholderScripts).
		internal static bool Holds(GameObject go, Type type)
		{
			if (type.Assembly.GetName().Name != "Assembly-CSharp") return true;
			foreach (KeyValuePair<string, Type> kv in s_Scripts)
				if (kv.Value == type && IsIn(go.m_Transform, kv.Key)) return true;
			return false;
		}

		// t is the prefab key names (its path ends so, a copy counting as its prefab), for "key/*" is
		// under it, and for "Name*" is named so.
		internal static bool IsIn(Transform t, string key)
		{
			if (key.EndsWith("/*"))
			{
				for (Transform p = t.m_Parent; p != null; p = p.m_Parent)
					if (IsIn(p, key.Substring(0, key.Length - 2))) return true;
				return false;
			}
			if (key.EndsWith("*")) return t.m_GameObject.m_Name.StartsWith(key.Substring(0, key.Length - 1));
			return EndsWith(PathOf(t).Replace(" (Clone)", ""), key);
		}

		internal static bool IsAbsent(Transform parent, string name)
		{
			if (s_Absent.Count == 0) return false;
			string path = PathOf(parent) + "/" + name;
			foreach (string suffix in s_Absent)
				if (EndsWith(path, suffix)) return true;
			return false;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		// Serialized fields of the game's classes in c's type, base classes included.
		internal static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t.Assembly != s_Engine; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) list.Add(f);
			return list;
		}

		static bool IsUnityObject(Type t) { return typeof(Object).IsAssignableFrom(t); }

		// Gives c's null serialized Unity-object fields their placeholders (before c's Awake).
		internal static void FillFields(Component c)
		{
			string path = s_Fields.Count > 0 ? PathOf(c.m_GameObject.m_Transform) : null;
			if (path != null && c.GetType().Assembly == s_Engine)
				foreach (KeyValuePair<string, KeyValuePair<string, object>> kv in s_Fields)
				{
					PropertyInfo p = EndsWith(path, kv.Key) ? c.GetType().GetProperty(kv.Value.Key) : null;
					if (p != null) p.SetValue(c, kv.Value.Value);
				}
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				bool bSet = false;
				foreach (KeyValuePair<string, KeyValuePair<string, object>> kv in s_Fields)
					if (kv.Value.Key == f.Name && EndsWith(path, kv.Key)) { f.SetValue(c, kv.Value.Value); bSet = true; }
				if (bSet || f.GetValue(c) != null) continue;
				object value = Blank(c, f.FieldType, f.Name);
				if (value != null) f.SetValue(c, value);
			}
		}

		static object Blank(Component owner, Type type, string name)
		{
			if (type.IsArray)
			{
				if (!IsUnityObject(type.GetElementType())) return null;
				int iLength;
				s_ArrayLengths.TryGetValue(name, out iLength);
				Array array = Array.CreateInstance(type.GetElementType(), iLength);
				for (int i = 0; i < iLength; i++) array.SetValue(Blank(owner, type.GetElementType(), name + i), i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return IsUnityObject(type.GetGenericArguments()[0]) ? Activator.CreateInstance(type) : null;
			if (!IsUnityObject(type) || type.IsAbstract) return null;
			if (type == typeof(GameObject))
			{
				GameObject prefab = NewAsset(name);
				ApplyTag(prefab, name);
				return prefab;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (typeof(MonoBehaviour).IsAssignableFrom(type))
				{
					Component[] found = owner.m_GameObject.m_Transform.root.m_GameObject.GetComponentsInChildren<Component>();
					foreach (Component other in found)
						if (type.IsInstanceOfType(other)) return other;
				}
				Transform child = NewChild(owner.m_GameObject.m_Transform, name);
				ApplyTag(child.m_GameObject, name);
				return child.m_GameObject.AddComponent(type);
			}
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.m_Name = name;
			return blank;
		}
	}
}
