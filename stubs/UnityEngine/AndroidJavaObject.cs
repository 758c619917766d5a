// Stand-in for the Unity engine's Android bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass,
// AndroidJNI): no Java device, only the game installed on one, as far as the code asks about it. The
// installed package is the Assets folder (Application.dataPath; WWW reads its jar:file:// entries).
// UnityPlayer.currentActivity answers getPackageManager, getApplicationInfo (nativeLibraryDir: the
// package's lib folder) and getPackageName (blank: no manifest here). getPackageInfo(...).signatures
// gives one Signature per certificate in the package's signature blocks (META-INF/*.RSA, *.DSA, *.EC;
// none when unsigned), whose hashCode is Java's Arrays.hashCode of the certificate's bytes.
// Other calls do nothing; a result or field read answers a blank value: a new stand-in object for
// AndroidJavaObject, an empty array for AndroidJavaObject[], an empty string for string, and the
// default for other types (0, false).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_ClassName;
		readonly byte[] m_Bytes;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
		}

		AndroidJavaObject(string className, byte[] bytes)
		{
			m_ClassName = className;
			m_Bytes = bytes;
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			object answer = null;
			switch (m_ClassName + "." + methodName)
			{
				case "android.app.Activity.getPackageManager":
					answer = new AndroidJavaObject("android.content.pm.PackageManager");
					break;
				case "android.app.Activity.getApplicationInfo":
					answer = new AndroidJavaObject("android.content.pm.ApplicationInfo");
					break;
				case "android.content.pm.PackageManager.getPackageInfo":
					answer = new AndroidJavaObject("android.content.pm.PackageInfo");
					break;
				case "android.content.pm.Signature.hashCode":
					int hash = 1;
					foreach (byte b in m_Bytes)
						hash = 31 * hash + (sbyte)b;
					answer = hash;
					break;
			}
			return answer is ReturnType ? (ReturnType)answer : Blank<ReturnType>();
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			object answer = null;
			switch (m_ClassName + "." + fieldName)
			{
				case "android.content.pm.ApplicationInfo.nativeLibraryDir":
					answer = Path.Combine(Application.dataPath, "lib");
					break;
				case "android.content.pm.PackageInfo.signatures":
					answer = Signatures();
					break;
			}
			return answer is FieldType ? (FieldType)answer : Blank<FieldType>();
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (m_ClassName + "." + fieldName == "com.unity3d.player.UnityPlayer.currentActivity")
				return (FieldType)(object)new AndroidJavaObject("android.app.Activity");
			return Blank<FieldType>();
		}

		public void Dispose()
		{
		}

		static AndroidJavaObject[] Signatures()
		{
			List<AndroidJavaObject> signatures = new List<AndroidJavaObject>();
			string folder = Path.Combine(Application.dataPath, "META-INF");
			if (!Directory.Exists(folder))
				return signatures.ToArray();
			string[] files = Directory.GetFiles(folder);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				string extension = Path.GetExtension(file).ToUpperInvariant();
				if (extension != ".RSA" && extension != ".DSA" && extension != ".EC")
					continue;
				X509Certificate2Collection certificates = new X509Certificate2Collection();
				certificates.Import(File.ReadAllBytes(file));
				foreach (X509Certificate2 certificate in certificates)
					signatures.Add(new AndroidJavaObject("android.content.pm.Signature", certificate.RawData));
			}
			return signatures.ToArray();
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
