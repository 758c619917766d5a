// Stand-in for the Unity engine's player loop: holds the live objects and runs one frame at a time
// (Start, triggers, Update, coroutines, LateUpdate, OnGUI, end-of-frame destroys, a pending level load).
// The host (the Player, or a test) calls RunFrame; Reset destroys everything for a new boot.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, OnGUI is sent once a frame rather than once per GUI event. A message method is
	/// found only if it takes no parameters, so a handler declared with a parameter is never
	/// called, and lookups are cached per type, misses included. Start passes and destroy passes
	/// each stop after 16 rounds in a frame, so anything started or destroyed deeper in a chain
	/// waits for the next frame. A requested level replaces the scene at the end of the same frame,
	/// and its AsyncOperation is marked done at once rather than over later frames.
	/// </summary>
	public static class EngineLoop
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static string s_PendingLevel;
		static AsyncOperation s_PendingLevelOp;

		public static void RunFrame(float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;

			for (int pass = 0; pass < 16; pass++)
			{
				List<MonoBehaviour> toStart = Behaviours(false);
				if (toStart.Count == 0)
					break;
				foreach (MonoBehaviour mb in toStart)
				{
					if (mb.m_Destroyed || !mb.m_EnabledState || mb.m_Started)
						continue;
					mb.m_Started = true;
					SendMessage(mb, "Start");
				}
			}
			Physics.Simulate();
			Broadcast("Update");
			RunCoroutines();
			Broadcast("LateUpdate");
			Broadcast("OnGUI");

			for (int pass = 0; pass < 16 && s_PendingDestroy.Count > 0; pass++)
			{
				Object[] list = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in list)
					DestroyNow(o);
			}
			if (s_PendingLevel != null)
				LoadPendingLevel();
			s_Objects.RemoveAll(go => go.m_Destroyed);
			Input.EndFrame();
		}

		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.transform.m_Parent == null)
					DestroyNow(go);
			}
			s_Objects.Clear();
			s_PendingDestroy.Clear();
			s_Coroutines.Clear();
			s_PendingLevel = null;
			s_PendingLevelOp = null;
			Time.frameCount = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Input.Reset();
			Application.ResetState();
			PlayerPrefs.Unload();
		}

		#region Objects
		internal static void Register(GameObject go)
		{
			if (Views.s_BuildingPrefab > 0)
				go.m_IsAsset = true;
			else
				s_Objects.Add(go);
		}

		// The live scene objects, in the order they were made.
		internal static IEnumerable<GameObject> LiveObjects()
		{
			for (int i = 0; i < s_Objects.Count; i++)
			{
				if (!s_Objects[i].m_Destroyed)
					yield return s_Objects[i];
			}
		}

		// started == false: behaviours waiting for Start; true: behaviours that get Update and the like.
		static List<MonoBehaviour> Behaviours(bool started)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in LiveObjects())
			{
				foreach (Component c in go.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_EnabledState && mb.m_Started == started && !mb.m_Destroyed)
						list.Add(mb);
				}
			}
			return list;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Behaviours(true))
			{
				if (!mb.m_Destroyed && mb.m_EnabledState)
					SendMessage(mb, message);
			}
		}

		internal static void ScheduleDestroy(Object obj)
		{
			if (!s_PendingDestroy.Contains(obj))
				s_PendingDestroy.Add(obj);
		}

		static void CollectTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.m_Children)
				CollectTree(child.m_GameObject, list);
		}

		// OnDisable and OnDestroy (children too), then the object counts as null.
		static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go, tree);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						if (c is MonoBehaviour)
							((MonoBehaviour)c).Deactivate();
					}
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
							SendMessage(mb, "OnDestroy");
						c.m_Destroyed = true;
					}
					g.m_Destroyed = true;
				}
				Transform parent = go.transform.m_Parent;
				if (parent != null)
					parent.m_Children.Remove(go.transform);
			}
			else if (comp != null)
			{
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					mb.Deactivate();
					if (mb.m_Awoken)
						SendMessage(mb, "OnDestroy");
				}
				comp.m_GameObject.m_Components.Remove(comp);
				comp.m_Destroyed = true;
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}
		#endregion

		#region Messages
		// Calls a message method (no parameters, any access) of the behaviour's class or its bases; an
		// exception is logged and the frame goes on, as in Unity.
		internal static void SendMessage(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMessage(mb.GetType(), message);
			if (m == null)
				return;
			try
			{
				m.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		static MethodInfo FindMessage(Type type, string message)
		{
			Dictionary<string, MethodInfo> methods;
			if (!s_Messages.TryGetValue(type, out methods))
			{
				methods = new Dictionary<string, MethodInfo>();
				s_Messages[type] = methods;
			}
			MethodInfo found;
			if (methods.TryGetValue(message, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null)
					break;
			}
			methods[message] = found;
			return found;
		}

		internal static void SendApplicationQuit()
		{
			foreach (GameObject go in new List<GameObject>(LiveObjects()))
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
						SendMessage(mb, "OnApplicationQuit");
				}
			}
		}
		#endregion

		#region Coroutines
		internal static void AddCoroutine(Coroutine co)
		{
			s_Coroutines.Add(co);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Coroutines)
			{
				if (co.m_Owner == owner)
					co.m_Done = true;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done || co.m_StepFrame == Time.frameCount)
					continue;
				if (co.m_Owner.m_Destroyed)
					co.m_Done = true;
				else if (co.Ready)
					co.Step();
			}
			s_Coroutines.RemoveAll(co => co.m_Done);
		}
		#endregion

		#region Levels
		internal static void LoadLevel(string name, AsyncOperation op)
		{
			s_PendingLevel = name;
			s_PendingLevelOp = op;
		}

		// The objects not kept by DontDestroyOnLoad go, then the view seam builds the new scene.
		static void LoadPendingLevel()
		{
			string name = s_PendingLevel;
			AsyncOperation op = s_PendingLevelOp;
			s_PendingLevel = null;
			s_PendingLevelOp = null;
			foreach (GameObject go in new List<GameObject>(LiveObjects()))
			{
				if (go.transform.m_Parent == null && !go.m_Persistent)
					DestroyNow(go);
			}
			Application.loadedLevelName = name;
			if (Views.SceneBuilder != null)
				Views.SceneBuilder(name);
			else
				Debug.LogError("No scene builder for level '" + name + "'");
			if (op != null)
			{
				op.progress = 1f;
				op.isDone = true;
			}
		}
		#endregion
	}
}
