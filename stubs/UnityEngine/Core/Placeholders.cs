// Part of the Unity stand-in (no Unity counterpart): the blank placeholders that play the part of
// the scenes and prefabs that are not written (design.md "Scenes and prefabs are not written").
//  - a serialized field of type GameObject that is null gets a blank placeholder prefab (an asset:
//    outside the scene, no Update, not found by tag searches) named after the field;
//  - a serialized field of a Component type that is null gets, for a script type, the first such
//    script already in the owner's hierarchy (as a prefab refers within itself), else a blank live
//    placeholder child of the owner's object, named after the field, carrying a new component of
//    that type (for Transform: the child's transform);
//  - any other Unity object field (Sprite, Material, AudioClip ...) gets a new blank instance;
//  - a null serialized array or List of Unity objects becomes empty.
// Serialized: public instance fields, or [SerializeField] ones, not [NonSerialized], declared by the
// game's classes (the engine stand-in's own components are not filled).
// Tags: PlayerLoop.SetPlaceholderTag(key, tag) tags a placeholder made for a field named key, or for
// a Resources path key (a trailing '*' matches any ending).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		internal static Dictionary<string, string> s_Tags = new Dictionary<string, string>();

		static Assembly s_Engine = typeof(Object).Assembly;

		internal static GameObject NewAsset(string name)
		{
			return new GameObject(name, true, true);
		}

		internal static Transform NewChild(Transform parent, string name)
		{
			GameObject go = new GameObject(name, true, false);
			go.m_Transform.SetParentLocal(parent);
			return go.m_Transform;
		}

		internal static void ApplyTag(GameObject go, string key)
		{
			string tag;
			if (s_Tags.TryGetValue(key, out tag)) { go.tag = tag; return; }
			foreach (KeyValuePair<string, string> kv in s_Tags)
				if (kv.Key.EndsWith("*") && key.StartsWith(kv.Key.Substring(0, kv.Key.Length - 1))) { go.tag = kv.Value; return; }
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
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				if (f.GetValue(c) != null) continue;
				object value = Blank(c, f.FieldType, f.Name);
				if (value != null) f.SetValue(c, value);
			}
		}

		static object Blank(Component owner, Type type, string name)
		{
			if (type.IsArray)
				return IsUnityObject(type.GetElementType()) ? Array.CreateInstance(type.GetElementType(), 0) : null;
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
				return child.m_GameObject.GetComponent(type);
			}
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.m_Name = name;
			return blank;
		}
	}
}
