// Stand-in for the Unity engine (UnityEngine.SystemInfo): the device id, made once and kept in
// DeviceId.txt under Application.persistentDataPath.
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "DeviceId.txt");
				if (File.Exists(path))
				{
					string id = File.ReadAllText(path).Trim();
					if (id.Length > 0)
						return id;
				}
				string made = Guid.NewGuid().ToString("N");
				File.WriteAllText(path, made);
				return made;
			}
		}
	}
}
