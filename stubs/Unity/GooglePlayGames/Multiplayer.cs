// Stand-in for the Google Play Games plugin's multiplayer types (invitations and turn-based
// matches): there is no multiplayer service here, so none is ever received.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
		internal Invitation() { }
	}

	public class TurnBasedMatch
	{
		internal TurnBasedMatch() { }
	}
}
