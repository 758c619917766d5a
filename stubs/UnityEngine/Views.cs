// Stand-in for the Unity engine's scene and prefab files: the seam through which the host builds the
// views. LoadLevel calls SceneBuilder(name); Resources.Load and AssetBundle.LoadAsset ask PrefabFinder(path).
// Objects made while PrefabFinder runs for the engine are prefab assets: outside the scene, no messages.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public static class Views
	{
		public static Action<string> SceneBuilder;
		public static Func<string, Object> PrefabFinder;

		// When true, each null serialized Component/GameObject field of a new component gets a blank child
		// object carrying that type (what the prefab held; missing art stays blank).
		public static bool FillSerializedFields;

		const int MaxFillDepth = 3;
		internal static int s_BuildingPrefab;

		internal static Object LoadPrefab(string path)
		{
			if (PrefabFinder == null)
				return null;
			s_BuildingPrefab++;
			try
			{
				return PrefabFinder(path);
			}
			finally
			{
				s_BuildingPrefab--;
			}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		internal static void FillFields(Component c, int depth)
		{
			if (!FillSerializedFields || depth >= MaxFillDepth)
				return;
			Type own = c.GetType();
			for (Type t = own; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (ft == own || !IsSerialized(f) || f.GetValue(c) != null)
						continue;
					// A prefab listed as "Class.Field" is what the inspector held in that field.
					GameObject prefab = ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) ? LoadPrefab(t.Name + "." + f.Name) as GameObject : null;
					Object value = prefab == null || ft == typeof(GameObject) ? prefab : prefab.GetComponent(ft);
					if (value != null)
					{
						f.SetValue(c, value);
						continue;
					}
					if (ft == typeof(GameObject))
					{
						f.SetValue(c, BlankChild(c, f.Name));
					}
					else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !ft.ContainsGenericParameters
						&& (ft.IsValueType || ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null))
					{
						GameObject child = BlankChild(c, f.Name);
						f.SetValue(c, child.AddComponent(ft, depth + 1));
					}
				}
			}
		}

		static GameObject BlankChild(Component owner, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(owner.transform, false);
			return child;
		}
	}
}
