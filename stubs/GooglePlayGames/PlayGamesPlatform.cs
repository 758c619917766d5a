// Stand-in for the Google Play Games plug-in (GooglePlayGames): no sign-in service here.
// PlayGamesPlatform.Activate makes it Social.Active; its local user is never authenticated and
// Authenticate answers false, so the game shows its "Google login failed" message.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public ILocalUser localUser { get; } = new PlayGamesLocalUser();

		public static PlayGamesPlatform Activate()
		{
			PlayGamesPlatform platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public void SignOut()
		{
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }
		public string id { get { return string.Empty; } }
		public string userName { get { return string.Empty; } }
		public string Email { get { return string.Empty; } }
		public Texture2D image { get { return null; } }

		public void Authenticate(Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}
	}
}

// Imported by the game with no member used; a type makes the namespaces exist.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	internal static class NamespaceMarker
	{
	}
}
