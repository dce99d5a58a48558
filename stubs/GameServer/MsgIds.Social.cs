// Stand-in for the message numbering that the game's servers share with the client (its MSGID_ENUM_TYPE): achievements, radio, chat, military action, leaderboards, airport and trade.
namespace GameServer
{
	public static partial class MsgIds
	{
		// game server: requests
		public const ushort UpdateRadio = 85;
		public const ushort UpdateIgnoreRadio = 86;
		public const ushort AchievementGetReward = 90;
		public const ushort AchievementUpdateProgress = 91;
		public const ushort RankReq = 96;
		public const ushort UpgradePlane = 113;
		public const ushort MilitaryActionSign = 117;
		public const ushort GetMaGroupReq = 118;
		public const ushort GetMaReward = 119;
		public const ushort ChatP2P = 128;

		// game server: replies and pushes
		public const ushort RadioInfo = 0x405A;
		public const ushort RadioIgnore = 0x405B;
		public const ushort AchievementInfo = 0x4060;
		public const ushort AchievementRefresh = 0x4061;
		public const ushort AchievementGetRewardRes = 0x4062;
		public const ushort RankRes = 0x4068;
		public const ushort UpgradePlaneRes = 0x4074;
		public const ushort MilitaryActionInfo = 0x4078;
		public const ushort GetMaGroupRes = 0x4079;
		public const ushort GetMaRewardRes = 0x4080;
		public const ushort RefreshChat = 0x408D;
		public const ushort MyP2PChatInfo = 0x408E;
		public const ushort OtherP2PChatInfo = 0x408F;
		public const ushort MaChatInfo = 0x4090;
		public const ushort ChatP2PRes = 0x4091;

		// chat server
		public const ushort ChatRefreshMaChat = 0xD503;
		public const ushort ChatMaChatRes = 0xD504;
	}
}
