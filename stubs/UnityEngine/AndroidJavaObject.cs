// Stand-in for the Unity engine's Android bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass,
// AndroidJNI): there is no Java device here. Calls do nothing; a result or field read answers a blank
// value: a new stand-in object for AndroidJavaObject, an empty array for AndroidJavaObject[], an empty
// string for string, and the default for other types (0, false).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Blank<ReturnType>();
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return Blank<FieldType>();
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return Blank<FieldType>();
		}

		public void Dispose()
		{
		}

		private static T Blank<T>()
		{
			if (typeof(T) == typeof(string))
				return (T)(object)string.Empty;
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("java.lang.Object");
			if (typeof(T) == typeof(AndroidJavaObject[]))
				return (T)(object)new AndroidJavaObject[0];
			return default(T);
		}
	}
}
