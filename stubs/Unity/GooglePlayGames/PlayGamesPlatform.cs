// Stand-in for the Google Play Games plugin's PlayGamesPlatform: Google's sign-in service is not
// rebuilt. Signing in signs in the account that the host names in DeviceAccountId, as if it were
// the Google account on the device; with none named, sign-in fails.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public sealed class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform instance;
		private static PlayGamesClientConfiguration configuration = PlayGamesClientConfiguration.DefaultConfiguration;

		/// <summary>
		/// Host setting: the id of the Google account signed in on this device (null or empty: none).
		/// Social.localUser.Authenticate signs this account in.
		/// </summary>
		public static string DeviceAccountId;

		private readonly LocalUser user = new LocalUser();

		static PlayGamesPlatform()
		{
			PlayerLoop.Resetting += () =>
			{
				instance = null;
				configuration = PlayGamesClientConfiguration.DefaultConfiguration;
			};
		}

		private PlayGamesPlatform() { }

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null) instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			PlayGamesPlatform.configuration = configuration;
			Log("initialized");
		}

		/// <summary>Makes this the platform that UnityEngine.Social talks to.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			Log("activated");
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void SignOut()
		{
			user.SignOut();
			Log("signed out");
		}

		private static void Log(string message)
		{
			if (DebugLogEnabled) Debug.Log("PlayGamesPlatform: " + message);
		}

		private sealed class LocalUser : ILocalUser
		{
			private string userId = "";

			public string id { get { return userId; } }

			public string userName { get { return userId; } }

			public bool authenticated { get; private set; }

			/// <summary>Calls back on a later frame: true with the host's account, false with none.</summary>
			public void Authenticate(Action<bool> callback)
			{
				string account = DeviceAccountId;
				PlayerLoop.RunOnMainThread(() =>
				{
					bool ok = !string.IsNullOrEmpty(account);
					authenticated = ok;
					userId = ok ? account : "";
					Log(ok ? "signed in " + account : "no Google account on this device");
					if (callback != null) callback(ok);
				});
			}

			internal void SignOut()
			{
				authenticated = false;
				userId = "";
			}
		}
	}
}
