// Stand-in for the Unity engine (UnityEngine.Physics, Ray, RaycastHit, Collider, BoxCollider, Rigidbody): there
// is no physics simulation here, so a raycast hits nothing. Triggers are the plainest overlap check: each frame,
// before Update, two enabled box colliders on active objects, one of them with a Rigidbody on its object or
// above, whose world boxes (centre and size, scaled, no rotation; touching edges do not count) start or stop
// overlapping send OnTriggerEnter(Collider other) or OnTriggerExit(Collider other) to the scripts on each
// collider's object.
// A pair whose collider is gone or inactive is dropped without a message, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin { get; }
		public Vector3 direction { get; }

		internal Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		static readonly List<KeyValuePair<BoxCollider, BoxCollider>> s_Touching = new List<KeyValuePair<BoxCollider, BoxCollider>>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		// The trigger pass of a frame (EngineLoop.RunFrame, before Update).
		internal static void Simulate()
		{
			List<BoxCollider> colliders = new List<BoxCollider>();
			foreach (GameObject go in EngineLoop.LiveObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_Components)
				{
					BoxCollider box = c as BoxCollider;
					if (box != null && box.enabled && !box.m_Destroyed)
						colliders.Add(box);
				}
			}
			s_Touching.RemoveAll(p => !colliders.Contains(p.Key) || !colliders.Contains(p.Value));

			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					BoxCollider a = colliders[i], b = colliders[j];
					if (a.gameObject.GetComponentInParent<Rigidbody>() == null && b.gameObject.GetComponentInParent<Rigidbody>() == null)
						continue;
					int index = s_Touching.FindIndex(p => (p.Key == a && p.Value == b) || (p.Key == b && p.Value == a));
					bool overlap = a.Overlaps(b);
					if (overlap == (index >= 0))
						continue;
					if (overlap)
						s_Touching.Add(new KeyValuePair<BoxCollider, BoxCollider>(a, b));
					else
						s_Touching.RemoveAt(index);
					string message = overlap ? "OnTriggerEnter" : "OnTriggerExit";
					Send(a, message, b);
					Send(b, message, a);
				}
			}
		}

		// Calls the message (one Collider parameter, any access, the class or its bases) on each script of
		// the collider's object; an exception is logged and the frame goes on.
		static void Send(Collider target, string message, Collider other)
		{
			if (target.m_Destroyed)
				return;
			foreach (Component c in target.gameObject.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
					continue;
				KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(mb.GetType(), message);
				MethodInfo m;
				if (!s_Messages.TryGetValue(key, out m))
				{
					for (Type t = key.Key; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
						m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(Collider) }, null);
					s_Messages[key] = m;
				}
				if (m == null)
					continue;
				try
				{
					m.Invoke(mb, new object[] { other });
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError(e.InnerException);
				}
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Overlaps(BoxCollider other)
		{
			Vector3 c1 = transform.TransformPoint(center), c2 = other.transform.TransformPoint(other.center);
			Vector3 s1 = Vector3.Scale(transform.lossyScale, size), s2 = Vector3.Scale(other.transform.lossyScale, other.size);
			return Math.Abs(c1.x - c2.x) * 2 < Math.Abs(s1.x) + Math.Abs(s2.x)
				&& Math.Abs(c1.y - c2.y) * 2 < Math.Abs(s1.y) + Math.Abs(s2.y)
				&& Math.Abs(c1.z - c2.z) * 2 < Math.Abs(s1.z) + Math.Abs(s2.z);
		}
	}

	// Marks the object whose colliders take part in triggers (no body simulation here).
	public class Rigidbody : Component
	{
	}
}
