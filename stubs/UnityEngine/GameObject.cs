// Stand-in for the Unity engine (UnityEngine.GameObject): a named object in the scene holding components,
// with an active flag that follows the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, tag and layer are plain fields that take any value, with no check against the
	/// defined tags or the 0..31 layer range.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_Persistent;     // DontDestroyOnLoad
		internal bool m_IsAsset;        // a prefab: outside the scene, never updated
		readonly Transform m_Transform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			EngineLoop.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			RefreshActiveState();
		}

		// Sends Awake/OnEnable or OnDisable through this object and its children after a change of activity.
		internal void RefreshActiveState()
		{
			if (m_IsAsset || m_Destroyed)
				return;
			bool active = activeInHierarchy;
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
					continue;
				if (active)
				{
					if (!activeInHierarchy)
						return;
					mb.Activate();
				}
				else
				{
					mb.Deactivate();
				}
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
				child.m_GameObject.RefreshActiveState();
		}

		#region Components
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return AddComponent(componentType, 0);
		}

		internal Component AddComponent(Type componentType, int fillDepth)
		{
			if (componentType == typeof(Transform))
				return m_Transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Views.FillFields(c, fillDepth);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !m_IsAsset && activeInHierarchy)
				mb.Activate();
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
			{
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == type)
						return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
			{
				if (c is T)
					list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		// Depth first, self first; only objects active in the hierarchy are searched, as in Unity.
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			foreach (Component c in m_Components)
			{
				if (c is T)
					return (T)(object)c;
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				T found = child.m_GameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			CollectInChildren(list);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list)
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in m_Components)
			{
				if (c is T)
					list.Add((T)(object)c);
			}
			foreach (Transform child in m_Transform.m_Children)
				child.m_GameObject.CollectInChildren(list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy)
					continue;
				foreach (Component c in t.m_GameObject.m_Components)
				{
					if (c is T)
						return (T)(object)c;
				}
			}
			return default(T);
		}
		#endregion

		// Finds an active object by name, or by a path "a/b/c" of names down the hierarchy.
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in EngineLoop.LiveObjects())
			{
				if (go.name != path[path.Length - 1] || !go.activeInHierarchy)
					continue;
				Transform t = go.m_Transform;
				int i = path.Length - 2;
				for (; i >= 0 && path[i].Length > 0; i--)
				{
					t = t.m_Parent;
					if (t == null || t.m_GameObject.name != path[i])
						break;
				}
				if (i < 0 || (path[i].Length == 0 && i == 0 && t.m_Parent == null))
					return go;
			}
			return null;
		}
	}
}
