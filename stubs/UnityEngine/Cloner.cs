// Stand-in for the Unity engine's object cloning (Object.Instantiate): copies a GameObject with its children
// and components; serialized field values are copied, and references into the original hierarchy point at
// the clone's counterparts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static GameObject CloneGameObject(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneTree(original, null, map, pairs);
			clone.name = original.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs)
				CopyFields(p.Key, p.Value, map);
			clone.m_ActiveSelf = original.m_ActiveSelf;
			clone.RefreshActiveState();
			return clone;
		}

		// Builds the objects without messages: the clone root stays inactive until its fields are set.
		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(original.name);
			go.m_ActiveSelf = parent != null && original.m_ActiveSelf;
			go.layer = original.layer;
			go.tag = original.tag;
			map[original] = go;
			Transform src = original.transform;
			Transform dst = go.transform;
			map[src] = dst;
			if (parent != null)
				dst.SetParent(parent, false);
			dst.localPosition = src.localPosition;
			dst.localRotation = src.localRotation;
			dst.localScale = src.localScale;
			foreach (Component c in original.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.m_Children.ToArray())
				CloneTree(child.m_GameObject, dst, map, pairs);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour)
				((Behaviour)to).enabled = ((Behaviour)from).enabled;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				// The engine's own stand-ins keep their state in private fields: all of it is copied.
				bool engineType = t.Assembly == typeof(Cloner).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !IsCopyable(f.FieldType, 0))
						continue;
					if (engineType || Views.IsSerialized(f))
						f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
				}
			}
		}

		static bool IsCopyable(Type t, int depth)
		{
			if (depth > 3)
				return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsCopyable(t.GetElementType(), depth + 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsCopyable(t.GetGenericArguments()[0], depth + 1);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface)
				return false;
			if (t.Assembly == typeof(Cloner).Assembly)
				return true;
			string ns = t.Namespace ?? "";
			return t.IsSerializable && ns != "System" && !ns.StartsWith("System.");
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string)
				return value;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			// Deeper than this the original object is shared with the clone, whereas Unity never
			// shares a plain serialized object between copies.
			if (depth > 8)
				return value;
			if (t.IsArray)
			{
				Array src = (Array)value;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
					dst.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
				return dst;
			}
			if (value is IList && t.IsGenericType)
			{
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					dst.Add(CopyValue(item, map, depth + 1));
				return dst;
			}
			object copy = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsCopyable(f.FieldType, 0))
					f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
			}
			return copy;
		}

		internal static Object CloneObject(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, new Dictionary<Object, Object>());
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}
}
