// Stand-in for one player account on the game's servers: who it is (platform, platform id, role id, player id) and its state.
using System.Text.Json.Serialization;

namespace GameServer
{
	/// <summary>Lock the account (lock (account)) while reading or changing its State.</summary>
	public sealed class Account
	{
		public ushort Platform { get; private set; }
		public string PlatformId { get; private set; }
		/// <summary>The role id the login and create-role replies carry (never 0).</summary>
		public ulong RoleId { get; private set; }
		/// <summary>The player ID of the account info push (the client's BasicData.ID).</summary>
		public uint PlayerId { get; private set; }
		public AccountState State { get; private set; }

		[JsonConstructor]
		internal Account(ushort platform, string platformId, ulong roleId, uint playerId, AccountState state)
		{
			Platform = platform;
			PlatformId = platformId;
			RoleId = roleId;
			PlayerId = playerId;
			State = state;
		}
	}
}
