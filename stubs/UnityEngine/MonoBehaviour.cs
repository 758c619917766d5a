// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): the base of every script. The engine calls its
// message methods (Awake, OnEnable, Start, Update, ...) by reflection, private or public, as Unity does.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_EnabledState;   // OnEnable sent and no OnDisable since
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new ArgumentNullException("routine");
			if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + (m_GameObject != null ? m_GameObject.name : "") + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			EngineLoop.AddCoroutine(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
					return StartCoroutine((IEnumerator)m.Invoke(this, null));
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
			return null;
		}

		// Awake (once) and OnEnable, when the object is active in the hierarchy.
		internal void Activate()
		{
			if (m_Destroyed)
				return;
			if (!m_Awoken)
			{
				m_Awoken = true;
				EngineLoop.SendMessage(this, "Awake");
			}
			if (enabled && !m_EnabledState && !m_Destroyed && m_GameObject.activeInHierarchy)
			{
				m_EnabledState = true;
				EngineLoop.SendMessage(this, "OnEnable");
			}
		}

		internal void SendOnDisable()
		{
			if (!m_EnabledState)
				return;
			m_EnabledState = false;
			EngineLoop.SendMessage(this, "OnDisable");
		}

		// The object left the hierarchy's active part: OnDisable, and its coroutines stop.
		internal void Deactivate()
		{
			SendOnDisable();
			EngineLoop.StopCoroutines(this);
		}
	}
}
