// Stand-in for the Unity engine (UnityEngine.Physics, Ray, RaycastHit, Collider, BoxCollider): there is no
// physics simulation here, so a raycast hits nothing and triggers never fire.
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
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
	}
}
