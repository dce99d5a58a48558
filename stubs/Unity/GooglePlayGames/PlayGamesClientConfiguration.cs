// Stand-in for the Google Play Games plugin's client configuration and its builder: the settings
// are kept; there is no Google service to hand them to.
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
	public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

	public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);

	public sealed class PlayGamesClientConfiguration
	{
		public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

		private PlayGamesClientConfiguration(Builder builder)
		{
			RequireGooglePlus = builder.requireGooglePlus;
			InvitationDelegate = builder.invitationDelegate;
			MatchDelegate = builder.matchDelegate;
		}

		public bool RequireGooglePlus { get; private set; }

		public InvitationReceivedDelegate InvitationDelegate { get; private set; }

		public MatchDelegate MatchDelegate { get; private set; }

		public class Builder
		{
			internal bool requireGooglePlus;
			internal InvitationReceivedDelegate invitationDelegate;
			internal MatchDelegate matchDelegate;

			public Builder RequireGooglePlus()
			{
				requireGooglePlus = true;
				return this;
			}

			public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate)
			{
				this.invitationDelegate = invitationDelegate;
				return this;
			}

			public Builder WithMatchDelegate(MatchDelegate matchDelegate)
			{
				this.matchDelegate = matchDelegate;
				return this;
			}

			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(this); }
		}
	}
}
