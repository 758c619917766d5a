// Stand-in for the Unity engine (UnityEngine.YieldInstruction, Coroutine, WaitForSeconds, AsyncOperation):
// what a coroutine yields to wait. Coroutines are stepped by the frame loop (EngineLoop).
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }

		public float progress { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		readonly IEnumerator m_Routine;
		internal bool m_Done;
		object m_Wait;
		float m_WaitUntil;
		internal int m_StepFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Routine = routine;
		}

		// Whether what it waits for is over (yield null and unknown values wait one frame).
		internal bool Ready
		{
			get
			{
				if (m_Wait is WaitForSeconds)
					return Time.time >= m_WaitUntil;
				if (m_Wait is Coroutine)
					return ((Coroutine)m_Wait).m_Done;
				if (m_Wait is WWW)
					return ((WWW)m_Wait).isDone;
				if (m_Wait is AsyncOperation)
					return ((AsyncOperation)m_Wait).isDone;
				return true;
			}
		}

		internal void Step()
		{
			m_StepFrame = Time.frameCount;
			bool more;
			try
			{
				more = m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			if (!more || m_Done)
			{
				m_Done = true;
				m_Wait = null;
				return;
			}
			m_Wait = m_Routine.Current;
			if (m_Wait is WaitForSeconds)
				m_WaitUntil = Time.time + ((WaitForSeconds)m_Wait).m_Seconds;
			else if (m_Wait is IEnumerator)
				m_Wait = m_Owner.StartCoroutine((IEnumerator)m_Wait);
		}
	}
}
