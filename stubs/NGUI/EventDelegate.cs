// Stand-in for NGUI (EventDelegate): a callback kept in a List<EventDelegate> (a button's onClick, a
// tween's onFinished, the game's own change lists), given as a delegate or as a target and method name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	// A callback on a script is kept as its target and method name too, so that a copy made by Instantiate
	// calls the copy's method; a callback on anything else is kept only as the delegate.
	MonoBehaviour m_Target;
	string m_MethodName;
	[NonSerialized] Callback m_Callback;
	[NonSerialized] bool m_RawDelegate;

	public EventDelegate()
	{
		// for Instantiate's copy and for Views.txt
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		m_Target = target;
		m_MethodName = methodName;
	}

	EventDelegate(Callback call)
	{
		m_Target = call.Target as MonoBehaviour;
		m_MethodName = call.Method.Name;
		m_Callback = call;
		m_RawDelegate = (object)m_Target == null;
	}

	// A delegate on a script is only valid while the script lives.
	bool isValid
	{
		get
		{
			if (m_RawDelegate)
				return m_Callback != null;
			return m_Target != null && !string.IsNullOrEmpty(m_MethodName);
		}
	}

	bool Matches(Callback call)
	{
		if (m_Callback != null)
			return m_Callback == call;
		return (object)m_Target == call.Target && m_MethodName == call.Method.Name;
	}

	// Calls the method; a method known by name is looked up on the target's type, public or not, with no
	// parameters.
	bool Execute()
	{
		if (!isValid)
			return false;
		if (m_Callback == null)
		{
			MethodInfo method = null;
			for (Type t = m_Target.GetType(); t != null && method == null; t = t.BaseType)
				method = t.GetMethod(m_MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (method == null)
			{
				Debug.LogError("EventDelegate: no method " + m_Target.GetType().Name + "." + m_MethodName + "()");
				return false;
			}
			m_Callback = (Callback)Delegate.CreateDelegate(typeof(Callback), m_Target, method);
		}
		m_Callback();
		return true;
	}

	// Runs each valid delegate in order; a delegate may add to or remove from the list while it runs. An
	// exception is logged and the next delegate still runs, as in a device build.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				try
				{
					del.Execute();
				}
				catch (Exception ex)
				{
					TargetInvocationException tie = ex as TargetInvocationException;
					Debug.LogError((tie != null && tie.InnerException != null ? tie.InnerException : ex).ToString());
				}
				if (i >= list.Count)
					break;
				if (list[i] != del)
					continue;
			}
			++i;
		}
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null)
			return false;
		foreach (EventDelegate del in list)
		{
			if (del != null && del.isValid)
				return true;
		}
		return false;
	}

	// Adds the callback unless it is already in the list; returns the list's entry for it.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			Debug.LogError("EventDelegate.Add: the list is null");
			return null;
		}
		foreach (EventDelegate del in list)
		{
			if (del != null && del.Matches(callback))
				return del;
		}
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
			return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].Matches(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	// Replaces the list's contents with the one callback.
	internal static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		if (callback != null)
			list.Add(new EventDelegate(callback));
	}
}
