// Stand-in for the Unity engine (UnityEngine.Object): the base of every engine object. A destroyed object
// compares equal to null and is false as a bool; Instantiate clones, Destroy acts at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.m_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && m_Destroyed);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			if (go != null)
				return Cloner.CloneGameObject(go);
			Component c = original as Component;
			if (c != null)
			{
				GameObject clone = Cloner.CloneGameObject(c.gameObject);
				return clone.GetComponent(c.GetType());
			}
			return Cloner.CloneObject(original);
		}

		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
				return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the Transform component is not allowed; destroy its GameObject.");
				return;
			}
			EngineLoop.ScheduleDestroy(obj);
		}

		/// <summary>
		/// For an object under a parent this marks its root persistent and logs nothing, whereas
		/// Unity warns that DontDestroyOnLoad only works for root GameObjects or components on
		/// them.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target))
				return;
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.transform.root.gameObject.m_Persistent = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineLoop.LiveObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c) && !c.m_Destroyed)
						return c;
				}
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectOfType(typeof(T)) as T;
		}
	}
}
