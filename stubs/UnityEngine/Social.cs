// Stand-in for the Unity engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): no sign-in
// service here. Social.localUser is the active platform's local user; the default platform's user is never
// authenticated and Authenticate answers false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		Texture2D image { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new LocalPlatform();

		public static ILocalUser localUser { get { return Active.localUser; } }

		// The platform before any SDK activates its own: a user that never signs in.
		private class LocalPlatform : ISocialPlatform
		{
			public ILocalUser localUser { get; } = new LocalUser();
		}

		private class LocalUser : ILocalUser
		{
			public bool authenticated { get { return false; } }
			public string userName { get { return string.Empty; } }
			public Texture2D image { get { return null; } }

			public void Authenticate(Action<bool> callback)
			{
				if (callback != null)
					callback(false);
			}
		}
	}
}
