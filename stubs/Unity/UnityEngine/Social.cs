// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): the active
// platform's local user. Until a platform (Google Play Games) is activated there is none to sign in to.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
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
		private static ISocialPlatform active;

		static Social() { PlayerLoop.Resetting += () => active = null; }

		/// <summary>The platform Social calls go to (set by a platform's Activate).</summary>
		public static ISocialPlatform Active
		{
			get
			{
				if (active == null) active = new NoSocialPlatform();
				return active;
			}
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		/// <summary>No social service on this device: signing in fails (on a later frame).</summary>
		private sealed class NoSocialPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public string userName { get { return ""; } }
			public string id { get { return ""; } }
			public bool authenticated { get { return false; } }

			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social: no social platform is active; sign-in fails");
				if (callback != null) PlayerLoop.RunOnMainThread(() => callback(false));
			}
		}
	}
}
