// Stand-in for the Unity engine (UnityEngine.Resources): prefabs by path, from the view seam
// (Views.PrefabFinder).
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Views.LoadPrefab(path);
		}
	}
}
