// Stand-in for the Unity engine (UnityEngine.Component, Behaviour): a part attached to a GameObject.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Members forward to the owning GameObject; enabled sends messages only for MonoBehaviours on
	/// active scene objects.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_GameObject.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && m_GameObject != null && !m_GameObject.m_IsAsset && m_GameObject.activeInHierarchy)
				{
					if (value)
						mb.Activate();
					else
						mb.SendOnDisable();
				}
			}
		}
	}
}
