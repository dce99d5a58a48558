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
		/// <summary>Clues activated so far for mercenaries not yet recruited (a mercenary left out has none).</summary>
		public List<ClueState> Clues { get; set; } = new List<ClueState>();
		public List<MercenaryState> Mercenaries { get; set; } = new List<MercenaryState>();
		public List<ResPointState> ResourcePoints { get; set; } = new List<ResPointState>();
		public GuideState Guide { get; set; } = new GuideState();
		public DeadTideState DeadTide { get; set; } = new DeadTideState();
		/// <summary>Resource and gift boxes, each used whole for the items it holds.</summary>
		public List<PackageState> Packages { get; set; } = new List<PackageState>();
		/// <summary>Keepsakes and gold bars held, by CollectionConfig id.</summary>
		public List<ItemStack> Collections { get; set; } = new List<ItemStack>();
		public ZombieManualState ZombieManual { get; set; } = new ZombieManualState();
		/// <summary>The fight planes at the airport (the client's plane 1 is the armed helicopter, ArmedHelicopterConfig row = its level).</summary>
		public List<PlaneState> Planes { get; set; } = new List<PlaneState>();
		/// <summary>The random events on the map, there from the account's start.</summary>
		public List<RandomEventState> RandomEvents { get; set; } = new List<RandomEventState>();
		public OilWellState OilWell { get; set; } = new OilWellState();
		/// <summary>Progress of the achievements that have any (AchievementConfig ids); the others are at 0.</summary>
		public List<AchievementState> Achievements { get; set; } = new List<AchievementState>();
		public List<RadioState> Radio { get; set; } = new List<RadioState>();
		/// <summary>Radio types (RadioConfig) the player muted.</summary>
		public List<ushort> MutedRadioTypes { get; set; } = new List<ushort>();
		public MilitaryActionState MilitaryAction { get; set; } = new MilitaryActionState();
		/// <summary>Private and group chat lines sent and received, for a device that asks for the record (C2GS_CHAT_RECORD_REQ).</summary>
		public List<ChatLine> Chats { get; set; } = new List<ChatLine>();
		/// <summary>The discount packs offered (GS2C_GIFT_BAG_INFO); a pack taken is no longer offered.</summary>
		public List<GiftBagState> GiftBags { get; set; } = new List<GiftBagState>();
		/// <summary>The gift codes this account has used.</summary>
		public List<string> UsedGiftCodes { get; set; } = new List<string>();
		/// <summary>The GM tool's event flags, by index.</summary>
		public Dictionary<int, float> GmFlags { get; set; } = new Dictionary<int, float>();
		/// <summary>The endless mode at the point that becomes Endless (GS2C_UNLIMITED_INFO).</summary>
		public UnlimitedState Unlimited { get; set; } = new UnlimitedState();
	}

	public class AchievementState
	{
		public int Id { get; set; }
		public int Progress { get; set; }
		public bool Claimed { get; set; }
	}

	/// <summary>One radio message, field for field as the record of GS2C_RADIO_INFO.</summary>
	public class RadioState
	{
		public int Id { get; set; }
		/// <summary>A RadioConfig type (the client's RADIOTYPE).</summary>
		public ushort Type { get; set; }
		public bool IsNew { get; set; } = true;
		/// <summary>Unix seconds the message came; 0 in the file is the account's creation.</summary>
		public long Time { get; set; }
		/// <summary>What the type's words are filled with (an area id, a map position...).</summary>
		public int[] Params { get; set; } = new int[0];
		/// <summary>A custom message's own title and text (type 8); empty for the others.</summary>
		public string Title { get; set; } = "";
		public string Text { get; set; } = "";
	}

	/// <summary>The account's latest sign-up to the military action.</summary>
	public class MilitaryActionState
	{
		/// <summary>The cycle signed up to (counted from the server's start); -1: never.</summary>
		public int Cycle { get; set; } = -1;
		public long SignTime { get; set; }
		/// <summary>The mercenaries' kills when signing up; the kills since then rank the group.</summary>
		public int KillsAtSign { get; set; }
		/// <summary>The reward of that cycle was taken.</summary>
		public bool Claimed { get; set; }
	}

	public enum ChatKind
	{
		Private,
		Group,
	}

	/// <summary>A chat line as one account holds it.</summary>
	public class ChatLine
	{
		public ChatKind Kind { get; set; }
		/// <summary>A private line this account wrote (to Peer); otherwise Peer wrote it.</summary>
		public bool Mine { get; set; }
		/// <summary>The other account's player ID (for a group line: the writer's).</summary>
		public uint Peer { get; set; }
		public string PeerName { get; set; } = "";
		public long Time { get; set; }
		public string Text { get; set; } = "";
		/// <summary>A received private line has reached the client (else it waits for the next login).</summary>
		public bool Delivered { get; set; } = true;
		/// <summary>The connection it was pushed to at a login (that client holds it already); not kept in the data.</summary>
		[JsonIgnore]
		public Session DeliveredTo { get; set; }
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

	/// <summary>
	/// The supply plane a point's battle comes with (GS2C_BATTLE_PLANE_INFO): its type (the
	/// client's EPlaneType: 0 bomber, 1 fighter, 2 transporter) and, a parachute each, the items
	/// the parachute holds.
	/// </summary>
	public class SupplyPlaneState
	{
		public byte Type { get; set; }
		public List<List<ItemStack>> Parachutes { get; set; } = new List<List<ItemStack>>();
	}

	/// <summary>A discount pack on offer: its DiscountConfig id and the seconds left from login.</summary>
	public class GiftBagState
	{
		public int Id { get; set; }
		public int RemainTime { get; set; }
	}

	public class ItemStack
	{
		public int Id { get; set; }
		public int Count { get; set; }
	}

	public class ClueState
	{
		public int MercenaryId { get; set; }
		/// <summary>0 to 3; with 3 the next activation recruits the mercenary.</summary>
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
		/// <summary>Unix seconds a Dying mercenary fell; 0 in the file, set at creation (its rescue time starts then).</summary>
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
		/// <summary>Unix seconds the point's safe time began; in the new-account file, below 0 is seconds before the account's creation.</summary>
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
		/// <summary>Unix seconds food was last taken at a Main point (0: the client hides the food panel); in the new-account file, below 0 is seconds before the account's creation.</summary>
		public long FoodTime { get; set; }
		public int FoodBefore { get; set; }
		/// <summary>The supply plane of this point's battles (null: none).</summary>
		public SupplyPlaneState Plane { get; set; }
	}

	/// <summary>A box of GS2C_ITEM_PKG_INFO: its own id, where it was found, its kind and what it holds.</summary>
	public class PackageState
	{
		public int Id { get; set; }
		/// <summary>The map area it was found at (the client names it in the box's description).</summary>
		public int ResPointId { get; set; }
		/// <summary>0 a resource box, 1 a gift box (named by Name).</summary>
		public byte Type { get; set; }
		public string Name { get; set; } = "";
		public List<ItemStack> Items { get; set; } = new List<ItemStack>();
	}

	public class PlaneState
	{
		public int Id { get; set; }
		public ushort Level { get; set; } = 1;
		/// <summary>Its fuel tank (the client's MaxOIl).</summary>
		public int Oil { get; set; }
	}

	/// <summary>The zombie handbook: the zombies met (MonsterEffectConfig ids) and whether one is new since the last read.</summary>
	public class ZombieManualState
	{
		public List<int> Met { get; set; } = new List<int>();
		public bool HasNew { get; set; }
	}

	public class GuideState
	{
		/// <summary>The tutorial's main step; the client adds 100000 (8500 is past the tutorial).</summary>
		public ushort MainStep { get; set; }
		/// <summary>Branch tutorials, one character each ('1' = done), at most 64. Index 0 is no branch and stays '0': a done branch hands on to branch 0 (GuidanceManager.BranchGuidance), which must end there.</summary>
		public string BranchFlags { get; set; } = "";
	}

	public class DeadTideState
	{
		public DeadTideStatus Status { get; set; } = DeadTideStatus.Safe;
		/// <summary>Seconds the state lasts from BaseTime; 0 keeps the client from asking again.</summary>
		public int KeepTime { get; set; }
		/// <summary>Unix seconds the state began; 0 in the file, the account's creation.</summary>
		public long BaseTime { get; set; }
		public int RefugeId { get; set; }
		/// <summary>Seconds the warning lasts when a Safe state with a KeepTime runs out into it.</summary>
		public int WarningTime { get; set; }
		/// <summary>The tide's path on the map, [x, y] pairs.</summary>
		public List<float[]> Path { get; set; } = new List<float[]>();
		/// <summary>What the tide's end brings: each count is added to the account (below 0 a loss); ids as in ItemConfig (1 money, 2 oil, 3 food, 4 bullets, 5 plane oil, 9901 people, others bag items).</summary>
		public List<ItemStack> Items { get; set; } = new List<ItemStack>();
	}

	/// <summary>A random event on the map: an EventsInfoConfig id with its Config/Event file, and where its marker stands.</summary>
	public class RandomEventState
	{
		public int Id { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		/// <summary>The event file's node the player is at; 0 before the event is opened.</summary>
		public int Node { get; set; }
	}

	/// <summary>The oil well, as GS2C_OIL_WELL_INFO carries it.</summary>
	public class OilWellState
	{
		/// <summary>0: no well on the map; above 0 the well shows.</summary>
		public byte Status { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		/// <summary>Metres dug (a multiple of 100).</summary>
		public int CurrentDepth { get; set; }
		/// <summary>Where the running dig ends; equal to CurrentDepth when none runs.</summary>
		public int DestDepth { get; set; }
		/// <summary>Unix seconds the running dig started.</summary>
		public long StartTime { get; set; }
		/// <summary>Minutes the running dig takes.</summary>
		public int ExploitMinutes { get; set; }
		/// <summary>A tip the client shows once and acknowledges (1 or 2, 0 none).</summary>
		public byte Tip { get; set; }
		/// <summary>The oil lying in each 100 m layer, the first entry at 100 m (layers past the list hold none).</summary>
		public List<int> Layers { get; set; } = new List<int>();
	}
}
