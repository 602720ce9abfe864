// Part of the Unity stand-in (no Unity counterpart): Instantiate's deep copy. The copy has the
// original's children and components; references inside the copied hierarchy (in fields, arrays and
// lists) point to the copies, as Unity does. A game script's copy is a new instance (its field
// initializers run) given a copy of the original's serialized fields, as Unity's serializer makes
// it; an engine component's copy takes all its fields. Copies of placeholders are placeholders, and their null serialized fields are filled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static Assembly s_Engine = typeof(Object).Assembly;

		internal static Object Clone(Object original, Transform parent, bool bPlace, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject source = comp != null ? comp.m_GameObject : original as GameObject;
			if (source == null)
			{
				// A plain asset (TextAsset, Material ...): a field-for-field copy.
				Object o = original.ShallowCopy();
				o.m_Name = original.m_Name + " (Clone)";
				return o;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyObjects(source, map);
			copy.m_Name = source.m_Name + " (Clone)";
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component && !(kv.Key is Transform))
					CopyFields((Component)kv.Key, (Component)kv.Value, map);

			// Placement: without a position the copy keeps the original's world pose (no parent) or
			// its local pose under the new parent.
			Transform t = copy.m_Transform;
			Transform s = source.m_Transform;
			if (parent != null) t.SetParentLocal(parent);
			if (bPlace)
			{
				t.position = position;
				t.rotation = rotation;
			}
			else if (parent == null)
			{
				t.m_LocalPosition = s.position;
				t.m_LocalRotation = s.rotation;
				t.m_LocalScale = s.lossyScale;
			}

			// Fill placeholders' empty fields, then wake the copies.
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (KeyValuePair<Object, Object> kv in map)
			{
				Component c = kv.Value as Component;
				if (c == null || c is Transform) continue;
				if (c.m_GameObject.m_bPlaceholder) Placeholders.FillFields(c);
				if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
			}
			foreach (MonoBehaviour mb in scripts) PlayerLoop.Added(mb);

			return comp != null ? map[comp] : copy;
		}

		// Copies the GameObjects and their transforms, making blank components to fill in later.
		static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.m_Name, source.m_bPlaceholder, false);
			go.tag = source.tag;
			go.layer = source.layer;
			go.m_bActiveSelf = source.m_bActiveSelf;
			map[source] = go;
			Transform st = source.m_Transform;
			Transform t = go.m_Transform;
			if (st is RectTransform && t is RectTransform) ((RectTransform)t).m_SizeDelta = ((RectTransform)st).m_SizeDelta;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			map[st] = t;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_bDestroyed) continue;
				Component nc = c.GetType().Assembly == s_Engine ? (Component)c.ShallowCopy() : (Component)Activator.CreateInstance(c.GetType());
				nc.m_GameObject = go;
				MonoBehaviour mb = nc as MonoBehaviour;
				if (mb != null) { mb.m_bAwoken = false; mb.m_bStarted = false; }
				go.m_Components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in st.m_Children)
			{
				if (child.m_bDestroyed) continue;
				GameObject cc = CopyObjects(child.m_GameObject, map);
				cc.m_Transform.SetParentLocal(t);
			}
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool bEngine = from.GetType().Assembly == s_Engine;
			for (Type type = from.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (type == typeof(Behaviour) || type == typeof(MonoBehaviour))
					{
						if (f.Name == "m_bEnabled") f.SetValue(to, f.GetValue(from));
						continue;
					}
					if (bEngine)
						f.SetValue(to, CopyEngineValue(f.GetValue(from), map));
					else if (Placeholders.IsSerialized(f) && Serializable(f.FieldType))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		// An engine component's field: references into the copied hierarchy become the copies'.
		static object CopyEngineValue(object value, Dictionary<Object, Object> map)
		{
			Object uo = value as Object;
			if (uo != null) return Remap(uo, map);
			Object[] array = value as Object[];
			if (array != null)
			{
				Array na = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) na.SetValue(Remap(array[i], map), i);
				return na;
			}
			return value;
		}

		static Object Remap(Object o, Dictionary<Object, Object> map)
		{
			Object mapped;
			return (object)o != null && map.TryGetValue(o, out mapped) ? mapped : o;
		}

		// What Unity's serializer keeps: plain values, Unity objects, arrays and Lists of those,
		// and [Serializable] classes and structs of the game.
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Assembly == s_Engine) return true;
			return t.Assembly != s_Engine && t.Assembly != typeof(object).Assembly && t.IsSerializable;
		}

		// A game script's serialized value, copied as Unity's serializer copies it.
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object uo = value as Object;
			if (uo != null) return Remap(uo, map);
			Type vt = value.GetType();
			if (vt.IsArray)
			{
				Array array = (Array)value;
				Array na = Array.CreateInstance(vt.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) na.SetValue(CopyValue(array.GetValue(i), map), i);
				return na;
			}
			if (vt.IsGenericType)
			{
				IList nl = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)value) nl.Add(CopyValue(item, map));
				return nl;
			}
			if (vt.IsPrimitive || vt.IsEnum || vt == typeof(string) || vt.IsValueType) return value;
			// A [Serializable] class of the game: a new one with its serialized fields copied.
			object copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
			for (Type type = vt; type != null && type != typeof(object); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Placeholders.IsSerialized(f) && Serializable(f.FieldType))
						f.SetValue(copy, CopyValue(f.GetValue(value), map));
			return copy;
		}
	}
}
