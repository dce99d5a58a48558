// Stand-in for the message numbering that the game's servers share with the client (its MSGID_ENUM_TYPE).
namespace GameServer
{
	/// <summary>
	/// The wire ids the stand-in servers read and write. Requests are below 0x4000, replies and
	/// pushes from 0x4000 on, the chat server's around 0xD400. Ids are u16 on the wire.
	/// </summary>
	public static class MsgIds
	{
		// login server
		public const ushort ServerListReq = 1;
		public const ushort ServerListRes = 0x4001;

		// game server: requests
		public const ushort LoginReq = 2;
		public const ushort FastLoginReq = 3;
		public const ushort CreateRoleReq = 4;
		public const ushort SetNameReq = 25;
		public const ushort UpdateGuideMain = 64;
		public const ushort UpdateGuideSub = 65;
		public const ushort ChatRecordReq = 130;
		public const ushort BindAccountReq = 136;
		public const ushort BattleResultReq = 24;
		public const ushort SetFormationReq = 28;
		public const ushort BattleStartReq = 29;
		public const ushort ClientPlaneInfo = 34;
		public const ushort UnlimitedReset = 48;
		public const ushort GamblingMoney = 80;
		public const ushort AchievementUpdate = 91;
		public const ushort UnlockZombieManual = 106;
		public const ushort SetCurrentFormationReq = 109;
		public const ushort UpdatePlaneOilReq = 112;
		public const ushort BattleRankMyReq = 131;
		public const ushort BattleRankTopReq = 132;
		public const ushort ConnectReq = 133;
		public const ushort SendAesKey = 134;
		public const ushort HeartBeat = 0xF002;

		// game server: replies and pushes
		public const ushort MessageResponse = 0x4000;
		public const ushort LoginRes = 0x4002;
		public const ushort FastLoginRes = 0x4003;
		public const ushort CreateRoleRes = 0x4004;
		public const ushort RoleBasicInfo = 0x4005;
		public const ushort RoleFormationInfo = 0x4006;
		public const ushort RoleBagInfo = 0x4007;
		public const ushort RoleMercenaryInfo = 0x4008;
		public const ushort RoleResourcePointInfo = 0x4009;
		public const ushort ServerTime = 0x400A;
		public const ushort BattleResultRes = 0x4020;
		public const ushort SetNameRes = 0x4021;
		public const ushort BattleStartRes = 0x402A;
		public const ushort UnlimitedInfo = 0x4034;
		public const ushort BattleMonsterInfo = 0x4035;
		public const ushort BattlePlaneInfo = 0x4036;
		public const ushort FreshUnlimitedMode = 0x403A;
		public const ushort FreshDeadTide = 0x403C;
		public const ushort GuideInfo = 0x4050;
		public const ushort UpdateGuideMainRes = 0x4051;
		public const ushort FightPlaneInfo = 0x4073;
		public const ushort AccountInfo = 0x4086;
		public const ushort BattleRankMy = 0x4092;
		public const ushort BattleRankTop = 0x4093;
		public const ushort RefreshBattleRank = 0x4094;
		public const ushort ReturnRsaPublicKey = 0x4096;
		public const ushort BindAccountRes = 0x4098;
		public const ushort Logout = 0x4099;
		public const ushort IllegalMsg = 0x7FFF;

		// chat server
		public const ushort ChatLoginReq = 0xD401;
		public const ushort ChatFastLoginReq = 0xD402;
		public const ushort ChatMaChatReq = 0xD403;
		public const ushort ChatLoginRes = 0xD501;
		public const ushort ChatFastLoginRes = 0xD502;
	}
}
