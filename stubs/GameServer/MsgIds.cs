// Stand-in for the message numbering that the game's servers share with the client (its MSGID_ENUM_TYPE).
namespace GameServer
{
	/// <summary>
	/// The wire ids the stand-in servers read and write. Requests are below 0x4000, replies and
	/// pushes from 0x4000 on, the chat server's around 0xD400. Ids are u16 on the wire.
	/// </summary>
	public static partial class MsgIds
	{
		// login server
		public const ushort ServerListReq = 1;
		public const ushort ServerListRes = 0x4001;

		// game server: requests
		public const ushort LoginReq = 2;
		public const ushort FastLoginReq = 3;
		public const ushort CreateRoleReq = 4;
		public const ushort RespointUpgradeReq = 14;
		public const ushort RespointUpgradeCompleteReq = 15;
		public const ushort RespointTrainReq = 16;
		public const ushort RespointTrainCompleteReq = 17;
		public const ushort RespointRecoverReq = 18;
		public const ushort RespointRecoverCompleteReq = 19;
		public const ushort RespointGatherReq = 21;
		public const ushort RespointGatherCompleteReq = 22;
		public const ushort SaleItemsReq = 5;
		public const ushort DrivePeopleReq = 23;
		public const ushort StrengthenWeaponReq = 6;
		public const ushort ReformWeaponReq = 7;
		public const ushort WeaponMasterReq = 8;
		public const ushort BodyLvReq = 9;
		public const ushort HeadShotReq = 10;
		public const ushort HeadShotCompleteReq = 11;
		public const ushort ActiveClueReq = 12;
		public const ushort RescueMercenaryReq = 13;
		public const ushort SetNameReq = 25;
		public const ushort UseItemsReq = 26;
		public const ushort BuyItemsReq = 27;
		public const ushort DigOilWellReq = 30;
		public const ushort GiveUpOilWellReq = 31;
		public const ushort CompleteOilWellReq = 32;
		public const ushort OilWellTips = 33;
		public const ushort ActiveMapPiece = 35;
		public const ushort MapFallByDeadTide = 36;
		public const ushort DeadTideDone = 37;
		public const ushort DeadTideSetRefuge = 38;
		public const ushort DeadTideGetState = 41;
		public const ushort HandleRandomEvent = 53;
		public const ushort DeadTideTest = 39;
		public const ushort GmReq = 122;
		public const ushort OrderReq = 135;
		public const ushort SignReq = 139;
		public const ushort SignMissingReq = 140;
		public const ushort GoogleOrderReq = 141;
		public const ushort ExchangeCodeReq = 142;
		public const ushort IosOrderReq = 143;
		public const ushort DeleteRole = 0x1FFF;
		public const ushort UpdateGuideMain = 64;
		public const ushort UpdateGuideSub = 65;
		public const ushort TradeReq = 101;
		public const ushort ChatRecordReq = 130;
		public const ushort ReadZombieManual = 138;
		public const ushort BindAccountReq = 136;
		public const ushort GetRespointFoodReq = 137;
		public const ushort BuyCollectionReq = 70;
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
		public const ushort RespointUpgradeRes = 0x4016;
		public const ushort RespointUpgradeCompleteRes = 0x4017;
		public const ushort RespointTrainRes = 0x4018;
		public const ushort RespointTrainCompleteRes = 0x4019;
		public const ushort RespointRecoverRes = 0x401A;
		public const ushort RespointRecoverCompleteRes = 0x401B;
		public const ushort RespointGatherRes = 0x401C;
		public const ushort RespointGatherCompleteRes = 0x401D;
		public const ushort SaleItemsRes = 0x400B;
		public const ushort SetHungryVal = 0x401E;
		public const ushort DrivePeopleRes = 0x401F;
		public const ushort SetNameRes = 0x4021;
		public const ushort UseItemsRes = 0x4022;
		public const ushort BuyItemsRes = 0x4023;
		public const ushort DigOilWellRes = 0x402D;
		public const ushort GiveUpOilWellRes = 0x402E;
		public const ushort CompleteOilWellRes = 0x402F;
		public const ushort OilWellInfo = 0x4032;
		public const ushort ActiveMapPieceRes = 0x4039;
		public const ushort FreshItem = 0x400C;
		public const ushort StrengthenWeaponRes = 0x400D;
		public const ushort ReformWeaponRes = 0x400E;
		public const ushort WeaponMasterRes = 0x400F;
		public const ushort BodyLvRes = 0x4010;
		public const ushort HeadShotRes = 0x4011;
		public const ushort HeadShotCompleteRes = 0x4012;
		public const ushort ActiveClueRes = 0x4013;
		public const ushort RescueMercenaryRes = 0x4015;
		public const ushort MercenaryInfo = 0x4027;
		public const ushort MercenaryClueInfo = 0x4029;
		public const ushort BattleResultRes = 0x4020;
		public const ushort BattleStartRes = 0x402A;
		public const ushort UnlimitedInfo = 0x4034;
		public const ushort BattleMonsterInfo = 0x4035;
		public const ushort BattlePlaneInfo = 0x4036;
		public const ushort FreshUnlimitedMode = 0x403A;
		public const ushort FreshDeadTide = 0x403C;
		public const ushort DeadTideDoneRes = 0x403E;
		public const ushort DeadTideSetRefugeRes = 0x403F;
		public const ushort FreshRandomEvent = 0x4045;
		public const ushort HandleRandomEventRes = 0x4046;
		public const ushort HandleRandomEventItem = 0x4047;
		public const ushort GuideInfo = 0x4050;
		public const ushort UpdateGuideMainRes = 0x4051;
		public const ushort CollectionInfo = 0x4055;
		public const ushort TradeRes = 0x406D;
		public const ushort ZombieManualInfo = 0x4070;
		public const ushort FightPlaneInfo = 0x4073;
		public const ushort BuyCollectionRes = 0x4056;
		public const ushort AccountInfo = 0x4086;
		public const ushort ItemPkgInfo = 0x4087;
		public const ushort BattleRankMy = 0x4092;
		public const ushort BattleRankTop = 0x4093;
		public const ushort RefreshBattleRank = 0x4094;
		public const ushort ReturnRsaPublicKey = 0x4096;
		public const ushort BindAccountRes = 0x4098;
		public const ushort Logout = 0x4099;
		public const ushort FreshRespointFood = 0x409B;
		public const ushort GmRes = 0x4085;
		public const ushort DeleteRoleRes = 0x4095;
		public const ushort OrderRes = 0x4097;
		public const ushort GiftBagInfo = 0x409A;
		public const ushort NoticeInfo = 0x409C;
		public const ushort SignRes = 0x409D;
		public const ushort SignMissingRes = 0x409E;
		public const ushort GoogleOrderRes = 0x40A0;
		public const ushort ExchangeCodeRes = 0x40A1;
		public const ushort IllegalMsg = 0x7FFF;

		// chat server
		public const ushort ChatLoginReq = 0xD401;
		public const ushort ChatFastLoginReq = 0xD402;
		public const ushort ChatMaChatReq = 0xD403;
		public const ushort ChatLoginRes = 0xD501;
		public const ushort ChatFastLoginRes = 0xD502;
	}
}
