// Stand-in for what the game server keeps of a player: the state each login push is filled from, and the shape of the new-account data file.
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GameServer
{
	/// <summary>A resource point's kind, numbered as the client reads the wire byte (its EResPointType).</summary>
	public enum ResPointType : byte
	{
		Main = 0,
		Secondary = 1,
		Endless = 2,
	}

	/// <summary>
	/// A resource point's state, numbered as the client's EResPointStatus. The client also takes
	/// wire 1 as None and 3 as Green (NetReceiver.ConvertRespointStatus); these are its own values.
	/// </summary>
	public enum ResPointStatus : byte
	{
		None = 0,
		Red = 2,
		Green = 4,
		Colorful = 5,
		UnableToAttack = 6,
	}

	/// <summary>A mercenary's state, numbered as the client's EMercenaryStates (a u32 on the wire).</summary>
	public enum MercenaryStatus : uint
	{
		Active = 0,
		Train = 1,
		Recover = 2,
		Gather = 3,
		Dying = 4,
	}

	/// <summary>The dead tide's state, numbered as the client's DeadTide.DEAD_TIDE_STATUS (a byte on the wire).</summary>
	public enum DeadTideStatus : byte
	{
		Unknown = 0,
		Init = 1,
		Safe = 2,
		Warning = 3,
		Do = 4,
	}

	/// <summary>
	/// Everything the game server pushes at login, as values. The new-account data file is this
	/// object in JSON (camelCase names, enum values by name); a field it leaves out keeps the
	/// default below.
	/// </summary>
	public class AccountState
	{
		/// <summary>Empty until the player names himself (C2GS_SET_NAME_REQ).</summary>
		public string Name { get; set; } = "";
		public int Oil { get; set; }
		public long Money { get; set; }
		public int Food { get; set; }
		public int Bullets { get; set; }
		public int People { get; set; }
		/// <summary>The client shows the famine game-over when this reaches ConfigConfig 85.</summary>
		public float Hunger { get; set; }
		public int PlaneOil { get; set; }
		public int Morale { get; set; }
		/// <summary>Index of the formation in use (0..2).</summary>
		public ushort CurrentFormation { get; set; }
		public int ChatCount { get; set; }
		public long ChatTimePre { get; set; }
		/// <summary>0 = no reward bag; otherwise a DiscountConfig id.</summary>
		public int BuyRewardBag { get; set; }
		public int RewardBagTime { get; set; }
		/// <summary>Seven days of sign-in, one digit a day: '0' not signed, '1' signed, '2' made up.</summary>
		public string SignRecord { get; set; } = "0000000";
		/// <summary>Unix seconds the account was made (the client's day counter); 0 in the file, set at creation.</summary>
		public long EnterGameTime { get; set; }
		/// <summary>GM level; above 0 the client shows its GM tools.</summary>
		public ushort GmPrivilege { get; set; }
		/// <summary>Up to three teams of five mercenary ids (0 = empty slot).</summary>
		public List<int[]> Formations { get; set; } = new List<int[]>();
		public List<ItemStack> Items { get; set; } = new List<ItemStack>();
		public List<MercenaryState> Mercenaries { get; set; } = new List<MercenaryState>();
		public List<ResPointState> ResourcePoints { get; set; } = new List<ResPointState>();
		public GuideState Guide { get; set; } = new GuideState();
		public DeadTideState DeadTide { get; set; } = new DeadTideState();
		/// <summary>The endless mode at the point that becomes Endless (GS2C_UNLIMITED_INFO).</summary>
		public UnlimitedState Unlimited { get; set; } = new UnlimitedState();
		/// <summary>The armed helicopters (GS2C_FIGHT_PLANE_INFO); the fight uses plane 1.</summary>
		public List<FightPlaneState> FightPlanes { get; set; } = new List<FightPlaneState>();
		/// <summary>Zombie kinds (MonsterEffectConfig ids) unlocked in the handbook.</summary>
		public List<int> ZombieManual { get; set; } = new List<int>();
		/// <summary>Achievement progress by achievement type, as the client last reported it.</summary>
		public Dictionary<int, int> AchievementProgress { get; set; } = new Dictionary<int, int>();
	}

	/// <summary>The endless mode's counts and safe time, field for field as CMsgUnlimitedMode.</summary>
	public class UnlimitedState
	{
		public int CurrentKill { get; set; }
		public int RecentKill { get; set; }
		public int BestKill { get; set; }
		/// <summary>The kills of the player before (to beat).</summary>
		public int PrevPlayerKill { get; set; }
		/// <summary>The NormalStageConfig stage its battles are built from.</summary>
		public int StageId { get; set; }
		/// <summary>The zombies' strength factor (0: the client's own).</summary>
		public float Param { get; set; }
		/// <summary>Unix seconds the safe time started; 0 in the file: when the account was made.</summary>
		public long SafeStart { get; set; }
		public int SafeTime { get; set; }
		public int Victories { get; set; }
	}

	public class FightPlaneState
	{
		public int Id { get; set; }
		public ushort Level { get; set; } = 1;
		/// <summary>The plane's tank (the client's MaxOIl).</summary>
		public int Oil { get; set; }
	}

	/// <summary>
	/// The supply plane a point's battle comes with (GS2C_BATTLE_PLANE_INFO): its type (the
	/// client's EPlaneType: 0 bomber, 1 fighter, 2 transporter) and, a parachute each, the items
	/// the parachute holds.
	/// </summary>
	public class PlaneState
	{
		public byte Type { get; set; }
		public List<List<ItemStack>> Parachutes { get; set; } = new List<List<ItemStack>>();
	}

	public class ItemStack
	{
		public int Id { get; set; }
		public int Count { get; set; }
	}

	/// <summary>One mercenary, field for field as the mercenary record of GS2C_ROLE_MERCENARY_INFO.</summary>
	public class MercenaryState
	{
		public int Id { get; set; }
		public int Exp { get; set; }
		public int BodyLevel { get; set; }
		/// <summary>The client clamps it to the mercenary's HP ceiling, so a large value is full health.</summary>
		public int Hp { get; set; }
		public long HeadShotTrainStart { get; set; }
		public int WeaponMasterExp { get; set; }
		public int HeadShotLevel { get; set; }
		/// <summary>0 or below: the client takes the mercenary's initial weapon.</summary>
		public int WeaponId { get; set; }
		/// <summary>The record's level field; the client uses it as the weapon's strengthening level.</summary>
		public int Level { get; set; }
		public long DeathTime { get; set; }
		public int EmotionId { get; set; }
		public long EmotionStart { get; set; }
		public int EmotionKeepTime { get; set; }
		public MercenaryStatus Status { get; set; }
		public byte Clue { get; set; }
		public long Money { get; set; }
		public uint Bullion { get; set; }
		/// <summary>Five collection slots (0 = empty).</summary>
		public uint[] Collections { get; set; } = new uint[5];
		public int Kills { get; set; }
		public int MaxShot { get; set; }
		public int HeadShots { get; set; }
		public int SkillUses { get; set; }
		public int Dying { get; set; }
		public int Battles { get; set; }
		public int Gathers { get; set; }
		public int CollectionsFound { get; set; }
		public int GamblingWins { get; set; }
		/// <summary>Weapon ids used before, "id,id,..." (empty: none).</summary>
		public string UsedWeapons { get; set; } = "";
		/// <summary>Emotion ids unlocked, "id,id,..." (empty: none).</summary>
		public string Emotions { get; set; } = "";
	}

	/// <summary>One map area, field for field as the record of GS2C_ROLE_RESOURCE_POINT_INFO.</summary>
	public class ResPointState
	{
		public int Id { get; set; }
		public ResPointType Type { get; set; }
		public ResPointStatus Status { get; set; }
		public bool AttackedOnce { get; set; }
		public float FcWhenFall { get; set; }
		public int CurrentStage { get; set; }
		public long SafeStart { get; set; }
		public int SafeTime { get; set; }
		public int ActivePieces { get; set; }
		public int People { get; set; }
		public long UpgradeStart { get; set; }
		public int UpgradeTime { get; set; }
		public ushort Level { get; set; } = 1;
		public long TrainStart { get; set; }
		public int TrainTime { get; set; }
		public int TrainMercenary { get; set; }
		public bool TrainSpeedUp { get; set; }
		public long RecoverStart { get; set; }
		public int RecoverTime { get; set; }
		public int RecoverMercenary { get; set; }
		/// <summary>Five gathering slots (mercenary ids, 0 = empty); each id must be one of the account's mercenaries.</summary>
		public int[] Gathering { get; set; } = new int[5];
		public long GatherStart { get; set; }
		public int GatherTime { get; set; }
		public int GatherValue { get; set; }
		public int ResourceId { get; set; }
		public int BestBattlePoint { get; set; }
		/// <summary>Unix seconds food was last taken at a Main point (0: the client hides the food panel).</summary>
		public long FoodTime { get; set; }
		public int FoodBefore { get; set; }
		/// <summary>The supply plane of this point's battles (null: none).</summary>
		public PlaneState Plane { get; set; }
	}

	public class GuideState
	{
		/// <summary>The tutorial's main step; the client adds 100000 (8500 is past the tutorial).</summary>
		public ushort MainStep { get; set; }
		/// <summary>Branch tutorials, one character each ('1' = done), at most 64.</summary>
		public string BranchFlags { get; set; } = "";
	}

	public class DeadTideState
	{
		public DeadTideStatus Status { get; set; } = DeadTideStatus.Safe;
		/// <summary>Seconds the state lasts from BaseTime; 0 keeps the client from asking again.</summary>
		public int KeepTime { get; set; }
		public long BaseTime { get; set; }
		public int RefugeId { get; set; }
		/// <summary>The tide's path on the map, [x, y] pairs.</summary>
		public List<float[]> Path { get; set; } = new List<float[]>();
	}
}
