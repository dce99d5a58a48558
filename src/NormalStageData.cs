/*
 * Holds client-side player and stage state. NormalStageData turns a server battle monster message
 * into waves of monsters with spawn positions, delays and resolved drop items, and adds up the
 * stage time. PlayerData is a lazily created singleton that owns one instance of most of the other
 * data classes here. Some of those constructors, such as UnlimitedData and Ranking, read tables
 * through Globals.MDataTableManager, so the tables must be loaded before PlayerData.Instance is
 * first read. AchivementData.InitData must run before FreshData, which reads the configs InitData
 * loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Built once per battle from a CMsgBattleMonsterInfo. All wave, drop and timing data is filled in
/// the constructor, and the static positions are shared by every instance.
/// </summary>
public class NormalStageData
{
    /// <summary>
    /// Total monsters across all waves. Only the constructor increments it, once per monster.
    /// </summary>
    public int MonsterNum;
    public int GlennSkill;
    /// <summary>
    /// One byte per monster, added as 1 in message order. The first wave's monster list is later
    /// re-sorted by x, so its list order can differ from this one.
    /// </summary>
    public List<byte> monsterState;
    /// <summary>
    /// One inner list per entry of glennDrops, in the same order. Items whose id has no ItemConfig
    /// entry are left out of the inner list.
    /// </summary>
    public List<List<MonsterDropItem>> GlennSkillDrop = new List<List<MonsterDropItem>>();
    public AllMonster allMonster = new AllMonster();
    /// <summary>
    /// Sum of every group wPreTime and every monster wTime, kept in milliseconds. allTime converts
    /// it to seconds.
    /// </summary>
    private int _time = 0;
    private ItemConfig _itemCfg = Globals.MDataTableManager.GetConfig<ItemConfig>();

    public float fcFactor = 1;

    /// <summary>
    /// Walks the groups in order and numbers them from 1 in index. Each group becomes a MonsterWave
    /// and each monster a MonsterItem with its drops resolved against ItemConfig.
    /// </summary>
    public NormalStageData(CMsgBattleMonsterInfo monsterInfo)
    {
        monsterState = new List<byte>();
        int index = 0;
        int monterNum = 0;
        GlennSkill = monsterInfo.wDropCount;
        ItemConfig.ItemObject itemObject;
        foreach (BattleGroupMonsterInfo group in monsterInfo.m_listBattleGroupMonsterInfo)
        {
            index++;
            MonsterWave wave = new MonsterWave();
            // Message times are milliseconds; waves and monsters store seconds, so 1500 becomes
            // 1.5f.
            wave.preTime = group.wPreTime / 1000f;
            wave.id = group.wGroup;
            _time += group.wPreTime;
            foreach (BattleMonsterInfo info in group.listMonster)
            {
                MonsterNum++;
                MonsterItem monItem = new MonsterItem();
                monItem.monterID = info.nMonsterId;
                // Adds the count of monsters in earlier waves to the per-wave number. If wave 1
                // held 3 monsters, a wave-2 monster with wNo 2 gets monterNum 5.
                monItem.monterNum = monterNum + info.wNo;
                // Only the first wave (index 1) keeps the message's x coordinate. Later waves
                // spawn at the fixed point of their line.
                monItem.postion = GetPos(info.byLine, info.fXPos, index > 1 ? false : true);
                monItem.path = info.byLine;
                monItem.timef = info.wTime / 1000f;
                _time += info.wTime;
                monItem.DropItem = new List<MonsterDropItem>();
                // Each drop is looked up in ItemConfig. An unknown id is logged and skipped, so
                // DropItem may be shorter than info.listItem.
                foreach (DropItem dropItem in info.listItem)
                {
                    MonsterDropItem item = new MonsterDropItem();
                    item.count = dropItem.nItemNum;
                    item.id = dropItem.nItemType;
                    itemObject = _itemCfg.GetConfigElementByID(item.id);
                    if (itemObject != null)
                    {
                        item.icon = _itemCfg.GetConfigElementByID(item.id).Icon;
                        item.functionType = _itemCfg.GetConfigElementByID(item.id).FuncType;
                        monItem.DropItem.Add(item);
                    }
                    else
                    {
                        Debug.LogError("did not found item " + item.id);
                    }

                }
                // This runs before the sort below, which keeps monsterState in message order.
                monsterState.Add(1);
                wave.monsters.Add(monItem);
            }
            // Only the first wave has varying x, so only it is sorted, ascending by spawn x.
            if (index == 1)
            {
                wave.monsters.Sort((p1, p2) =>
            {
                return p1.postion.x.CompareTo(p2.postion.x);
            });
            }
            // Moves the numbering offset past this wave. It uses the wave's list count, which
            // includes monsters whose drops were skipped.
            monterNum += wave.monsters.Count;
            allMonster.monsterWaves.Add(wave);
        }
        // Uses the same lookup-and-skip rule as monster drops. An inner list can end up empty, but
        // it is still added, so indexes stay aligned with glennDrops.
        foreach (List<DropItem> dropItems in monsterInfo.glennDrops)
        {
            List<MonsterDropItem> temp = new List<MonsterDropItem>();
            foreach (var dropItem in dropItems)
            {
                MonsterDropItem item = new MonsterDropItem();
                item.count = dropItem.nItemNum;
                item.id = dropItem.nItemType;
                itemObject = _itemCfg.GetConfigElementByID(item.id);
                if (itemObject != null)
                {
                    item.icon = itemObject.Icon;
                    item.functionType = itemObject.FuncType;
                    temp.Add(item);
                }
                else
                {
                    Debug.LogError("did not found item " + item.id);
                }
            }
            GlennSkillDrop.Add(temp);
        }
    }

    /// <summary>
    /// Seconds from _time. For example, a group with wPreTime 2000 and two monsters with wTime 500
    /// gives 3000 ms, so allTime is 3.0.
    /// </summary>
    public float allTime { get { return _time / 1000f; } }
    public static Vector3 ZombieLine1 = new Vector3(18.48365f, -2.147742f, 5.581408f);
    public static Vector3 ZombieLine2 = new Vector3(18.48365f, -1.98683f, 5.175233f);
    public static Vector3 ZombieLine3 = new Vector3(18.48365f, -1.870089f, 4.883602f);
    public static Vector3 ZombieLine4 = new Vector3(18.48365f, -1.665496f, 4.361754f);
    public static Vector3 ZombieLine5 = new Vector3(18.48365f, -1.558816f, 4.093541f);
    public static Vector3 ZombieLine6 = new Vector3(18.48365f, -1.371823f, 3.622f);
    public static Vector3 ZombieLine7 = new Vector3(18.48365f, -1.288095f, 3.412661f);
    public static Vector3 McyStation0 = new Vector3(-3.175489f, -1.455964f, 3.830112f);
    public static Vector3 McyStation1 = new Vector3(-3.85909f, -2.073498f, 5.394242f);
    public static Vector3 McyStation2 = new Vector3(-5.765881f, -1.761264f, 4.629816f);
    public static Vector3 McyStation3 = new Vector3(-8.024383f, -2.073498f, 5.394242f);
    public static Vector3 McyStation4 = new Vector3(-7.669413f, -1.455964f, 3.830113f);

    /// <summary>
    /// Static initializers run in textual order, so these copy x from the station vectors declared
    /// above them. Moving them above the stations would read zero vectors.
    /// </summary>
    public static float FLine = McyStation0.x;
    public static float MLine = McyStation2.x;
    public static float BLine = McyStation3.x;

    /// <summary>
    /// With isFirstWeave set, it keeps the given x and takes y and z from the line. Otherwise it
    /// returns the line's full point, ignoring x.
    /// </summary>
    private Vector3 GetPos(byte line, float x, bool isFirstWeave = false)
    {
        if (isFirstWeave)
        {
            return new Vector3(x, LinePos(line).y, LinePos(line).z);
        }
        else
            return LinePos(line);
    }

    /// <summary>
    /// Stations 0 to 4 map to the fields above. Any other value gives Vector3.zero rather than an
    /// error.
    /// </summary>
    public static Vector3 McyPos(int pos)
    {
        switch (pos)
        {
            case 0:
                return McyStation0;
            case 1:
                return McyStation1;
            case 2:
                return McyStation2;
            case 3:
                return McyStation3;
            case 4:
                return McyStation4;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Lines are numbered 1 to 7. 0 or anything above 7 falls through to Vector3.zero.
    /// </summary>
    public static Vector3 LinePos(int pos)
    {
        switch (pos)
        {
            case 1:
                return ZombieLine1;
            case 2:
                return ZombieLine2;
            case 3:
                return ZombieLine3;
            case 4:
                return ZombieLine4;
            case 5:
                return ZombieLine5;
            case 6:
                return ZombieLine6;
            case 7:
                return ZombieLine7;
        }
        return Vector3.zero;
    }
    public class AllMonster
    {
        public List<MonsterWave> monsterWaves = new List<MonsterWave>();
    }

    /// <summary>
    /// preTime is in seconds and comes from the group's wPreTime. id is the group number from the
    /// message.
    /// </summary>
    public class MonsterWave
    {
        public ushort id;
        public float preTime;
        public List<MonsterItem> monsters = new List<MonsterItem>();
    }

    /// <summary>
    /// timef holds seconds. The constructor never sets time, so it stays 0 unless set elsewhere.
    /// monterNum is the stage-wide number worked out in the constructor.
    /// </summary>
    public class MonsterItem
    {
        public float timef;
        public int time;
        public int monterID;
        public int monterNum;
        public int path;
        public Vector3 postion;
        public List<MonsterDropItem> DropItem;
    }

    /// <summary>
    /// icon and functionType are copied from ItemConfig. Only items found there are ever built.
    /// </summary>
    public class MonsterDropItem
    {
        public int id;
        public int count;
        public int functionType;
        public string icon;
    }
}


/// <summary>
/// Fixed item ids and level caps, set per instance instead of as const. Two lookup tables are
/// filled in the constructor.
/// </summary>
public class DataDefine
{

    public readonly int BuildingMaterial = 101;
    public readonly int FirstAidKit = 1101;
    public readonly int TransMed = 406;
    /// <summary>
    /// Has keys 1 to 5 only. Reading any other key through the indexer throws KeyNotFoundException.
    /// </summary>
    public readonly Dictionary<int, int> Body2Med = new Dictionary<int, int>();
    /// <summary>
    /// Has keys 2 and 3 only. Other location bytes are absent.
    /// </summary>
    public readonly Dictionary<byte, int> Location2Item = new Dictionary<byte, int>();
    public readonly byte MaxBodyLevel = 10;
    public readonly byte MaxBuilingLevel = 10;
    public readonly byte MaxWeaponLv = 5;
    public readonly byte MaxHeadShotLevel = 10;
    public readonly byte MaxMapPiece = 12;
    public readonly byte BigDrop = 10;
    public readonly int BullionID = 1000;
    public readonly int PlanRemouldMaterial = 1401;
    public readonly int PlanRemouldCount = 1;
    public readonly int ResourceBoxID = 1501;
    public readonly int GiftBoxID = 1309;
    public DataDefine()
    {
        Body2Med[1] = 401;
        Body2Med[2] = 402;
        Body2Med[3] = 403;
        Body2Med[4] = 404;
        Body2Med[5] = 405;
        Location2Item[2] = 302;
        Location2Item[3] = 301;
    }
}

public class PlayerBasicData
{
    public ulong ServerID;
    private ulong _id;
    public ulong ID
    {
        get
        {
            return _id;
        }
        set
        {
            // Code is the last ten decimal digits of the id, padded with zeros. 12345 gives
            // "0000012345", and 98765432109876 gives "5432109876". It is rewritten on every ID
            // assignment, so values set straight into Code do not last.
            Code = (value % (ulong)10000000000).ToString().PadLeft(10, '0');
            _id = value;
        }
    }//标示
    public string Name = string.Empty;
    public string Code = string.Empty;
    public int Level = 1;
    public ushort GMLEVEL;

    public long StartGameDate;

    private float _hungryVal;
    /// <summary>
    /// Like the counters below, this setter turns a negative value into 0. So Food = 3 followed by
    /// Food -= 5 leaves 0, not -2.
    /// </summary>
    public float HungryVal
    {
        get
        {
            return _hungryVal;
        }
        set
        {
            if (value < 0)
            {
                _hungryVal = 0;
            }
            else
            {
                _hungryVal = value;
            }
        }
    }//饥饿值



    private int _bullets;
    public int Bullets
    {
        get
        {
            return _bullets;
        }
        set
        {
            if (value < 0)
            {
                _bullets = 0;
            }
            else
            {
                _bullets = value;
            }
        }
    }//子弹数量


    private int _food;
    public int Food
    {
        get
        {
            return _food;
        }
        set
        {
            if (value < 0)
            {
                _food = 0;
            }
            else
            {
                _food = value;
            }
        }
    }//食物数量

    private long _money;
    /// <summary>
    /// Uses long, unlike the int counters, but follows the same clamp-at-zero rule.
    /// </summary>
    public long Money
    {
        get
        {
            return _money;
        }
        set
        {
            if (value < 0)
            {
                _money = 0;
            }
            else
            {
                _money = value;
            }
        }
    }//现金数量

    private int _oil;
    public int Oil
    {
        get
        {
            return _oil;
        }
        set
        {
            if (value < 0)
            {
                _oil = 0;
            }
            else
            {
                _oil = value;
            }
        }
    }//石油数量

    private int _planeOil;
    public int PlaneOil
    {
        get
        {
            return _planeOil;
        }
        set
        {
            if (value < 0)
            {
                _planeOil = 0;
            }
            else
            {
                _planeOil = value;
            }
        }
    }//飞机用油

    private int _people;
    public int People
    {
        get
        {
            return _people;
        }
        set
        {
            if (value < 0)
            {
                _people = 0;
            }
            else
            {
                _people = value;
            }
        }
    }//末日人口数量

    private int _gatheringPeople;
    /// <summary>
    /// Kept on its own, with no check that it stays at or below People.
    /// </summary>
    public int GatheringPeople
    {
        get
        {
            return _gatheringPeople;
        }
        set
        {
            if (value < 0)
            {
                _gatheringPeople = 0;
            }
            else
            {
                _gatheringPeople = value;
            }
        }
    }//正在工作的末日人口数量
}


//油井
public class WellData
{
    /// <summary>
    /// One step of the well, with a depth and its amount. The list is emptied by Reset.
    /// </summary>
    public class WellNode
    {
        public int depth;
        public int amounts;
    }
    public List<WellNode> well = new List<WellNode>();
    public bool Show = true;
    public float x;
    public float y = -200;
    public Vector2 Pos;
    public long StartDigTime;
    /// <summary>
    /// Starts at 3600, but Reset sets it to 0, not back to this value.
    /// </summary>
    public int KeepDigTime = 60 * 60;
    public int FoodCost;
    public int OilGet;
    public int CurrentDepth;
    public int TargetDepth;
    public int TimeCost;
    public int message;
    /// <summary>
    /// Hides the well and zeroes the dig timers, costs, yield and current depth. x, y, Pos,
    /// TargetDepth and message are left as they are.
    /// </summary>
    public void Reset()
    {
        Show = false;
        StartDigTime = 0;
        KeepDigTime = 0;
        OilGet = 0;
        TimeCost = 0;
        FoodCost = 0;
        CurrentDepth = 0;
        well.Clear();
    }
}

//死亡潮
public class DeadTide
{
    public enum DEAD_TIDE_STATUS : int
    {
        DEAD_TIDE_STATUS_UNKNOWN = 0,
        DEAD_TIDE_STATUS_INIT = 1,
        DEAD_TIDE_STATUS_SAFE = 2,
        DEAD_TIDE_STATUS_WARNING = 3,
        DEAD_TIDE_STATUS_DO = 4,
    }

    public List<Vector2> path = new List<Vector2>();

    public long startTime;
    public long keepTime;

    public List<int> fallRespint = new List<int>();

    public bool refugeWillFall;
    public long comeTime;

    public int refugetRespoint;
    private byte _status;
    public List<DopItems> items = new List<DopItems>();

    /// <summary>
    /// The raw byte is cast without a check. A byte outside 0 to 4 gives an unnamed
    /// DEAD_TIDE_STATUS value.
    /// </summary>
    public DEAD_TIDE_STATUS status { get { return (DEAD_TIDE_STATUS)_status; } }
    /// <summary>
    /// The only way to change status.
    /// </summary>
    public void SetStatus(byte num)
    {
        _status = num;
    }

    public struct DopItems
    {
        public int count;
        public int id;
        public bool add;
    }
}
public class UnlimitedData
{
    public long StartSafeTime;
    public int AllSafeTime;
    public int winCount;
    public int currentStage;
    public float paraInc;
    public int currentKilling;
    public int recentKilling;
    public int bestKilling;
    public int pretKilling;
    public UnlimitedData()
    {
        // The table parameter is multiplied by 60 when built. Because of that, PlayerData must not
        // be created before the tables load.
        AllSafeTime = Globals.MDataTableManager.GetFuncParaInt(201) * 60;
    }
}

public class GuidanceData
{
    public int CurrentTrunkStep;
    /// <summary>
    /// Records each branch id that has a flag. A missing key means no record.
    /// </summary>
    public Dictionary<byte, bool> BranchRecord = new Dictionary<byte, bool>();
}

public class RandomEvent
{
    public int currentEventID;
    public RdmNodeEvt CurrentNode;
    /// <summary>
    /// Keyed by event ID. CurrentNode holds the node in progress with its option ids.
    /// </summary>
    public Dictionary<int, RdmEvent> RdmEvts = new Dictionary<int, RdmEvent>();
    public class RdmEvent
    {
        public int ID;
        public bool AutoShow;
        public bool isBattleEvent;
        public int BattleField;
        public Vector2 eventLocation;
    }

    public class RdmNodeEvt
    {
        public ushort nodeId;
        public List<ushort> OptionIds;
    }
}

public class Airport
{
    public class FightPlane
    {
        public int ID;
        public int Level;
        public int MaxOIl;
    }

    /// <summary>
    /// FCfactor reads key 1 here directly, so it throws if that plane is missing.
    /// </summary>
    public Dictionary<int, FightPlane> Planes = new Dictionary<int, FightPlane>();

}
public class PlayerData
{

    public PlayerBasicData BasicData = new PlayerBasicData();
    public DataDefine DataReadOnly = new DataDefine();
    public Dictionary<int, MercenaryData> MercenaryDic = new Dictionary<int, MercenaryData>();
    public Dictionary<int, int> BattleTeam = new Dictionary<int, int>();
    /// <summary>
    /// Three teams of five slots. SelectedTeam's 0 to 2 range matches the first dimension.
    /// </summary>
    public int[,] Teams = new int[3, 5];

    public Dictionary<int, ItemData> ItemDic = new Dictionary<int, ItemData>();

    public Dictionary<int, ResourcePoint> ResourcePointDic = new Dictionary<int, ResourcePoint>();



    public Dictionary<int, int> MercenaryClues = new Dictionary<int, int>();

    public Dictionary<byte, int> MapLocation = new Dictionary<byte, int>();




    public Dictionary<int, uint> Collections = new Dictionary<int, uint>();






    public Dictionary<int, int> PurchaseItemBuyTime = new Dictionary<int, int>();
    public Dictionary<int, string> PurchaseItemPrice = new Dictionary<int, string>();



    public SignUpData SignUp = new SignUpData();
    public WellData OilWellData = new WellData();

    public UnlimitedData UnlimitedModeData = new UnlimitedData();

    public DeadTide DeadTideData = new DeadTide();

    public RandomEvent RandomEventData = new RandomEvent();

    public GuidanceData Guidance = new GuidanceData();

    public AchivementData Achievement = new AchivementData();

    public Ranking RankingData = new Ranking();

    public ZombieAlt ZombieAltData = new ZombieAlt();

    public Airport AirportData = new Airport();

    public MilitaryActionData MilActitonData = new MilitaryActionData();

    public DiscountData Discount = new DiscountData();

    public Dictionary<int, DiscountData> AllDiscount = new Dictionary<int, DiscountData>();

    public List<SystemNoticeItem> AllSystemNotice = new List<SystemNoticeItem>();
    private static PlayerData _Instance;
    /// <summary>
    /// Built on first access. Every sub-object is made then, including the constructors that read
    /// config tables.
    /// </summary>
    public static PlayerData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new PlayerData();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Drops the singleton. The next Instance read builds a whole new PlayerData with default
    /// values and freshly read configs.
    /// </summary>
    public static void RestData()
    {
        _Instance = null;
    }

    private byte _electedTeam;
    /// <summary>
    /// The setter stores 0 for any value above 2, so assigning 3 selects team 0. The getter applies
    /// the same range.
    /// </summary>
    public byte SelectedTeam
    {
        get
        {
            if (_electedTeam < 0 || _electedTeam > 2)
            {
                _electedTeam = 0;
            }
            return _electedTeam;
        }
        set
        {
            if (value < 0 || value > 2)
            {
                _electedTeam = 0;
            }
            else
            {
                _electedTeam = value;
            }
        }
    }

    /// <summary>
    /// Returns 0 for an item with no entry, so callers need not check the key.
    /// </summary>
    public int GetItemNum(int id)
    {
        if (ItemDic.ContainsKey(id))
        {
            return ItemDic[id].Count;
        }
        else
            return 0;
    }

    public int GetActivedCluesNum(int id)
    {
        if (MercenaryClues.ContainsKey(id))
        {
            return MercenaryClues[id];
        }
        else
            return 0;
    }

    /// <summary>
    /// Subtracts when more than count is held. Otherwise it removes the entry, so using 2 of 2, or
    /// 5 of 2, both delete it. An absent id does nothing.
    /// </summary>
    public void UseItem(int id, int count = 1)
    {
        if (ItemDic.ContainsKey(id))
        {
            if (ItemDic[id].Count > count)
            {
                ItemDic[id].Count -= count;
            }
            else
                ItemDic.Remove(id);
        }
    }

    /// <summary>
    /// Gathers every mercenary's FC into an array. HelpUtil.Bubble reorders it in place, and the
    /// first five entries (or fewer) are summed. The sum is scaled by func parameter 47, then the
    /// MonsterPara of the helicopter config matching plane 1's Level is added. With no mercenaries
    /// the sum is 0 and only MonsterPara remains.
    /// </summary>
    public float FCfactor()
    {
        int sum = 0;
        int[] FCArr = new int[MercenaryDic.Count];
        int i = 0;
        foreach (MercenaryData data in MercenaryDic.Values)
        {
            FCArr[i] = data.FC;
            i++;
        }
        HelpUtil.Bubble(ref FCArr);
        // The break covers teams with fewer than five mercenaries.
        for (int j = 0; j < 5; j++)
        {
            if (j >= FCArr.Length) break;
            sum += FCArr[j];
        }
        return sum * Globals.MDataTableManager.GetFuncPara(47) + Globals.MDataTableManager.GetConfig<ArmedHelicopterConfig>().GetConfigElementByID(AirportData.Planes[1].Level).MonsterPara;
    }
    public int TodayChatLimit = 10;

    public bool HasNewNotice;
    public long Chat_TimePre;
    public bool BattleWin;
}

public class AchivementData
{
    public Dictionary<byte, AchivementGroup> AchivementGroups = new Dictionary<byte, AchivementGroup>();
    public Dictionary<byte, List<Achivement>> AchivementInType = new Dictionary<byte, List<Achivement>>();
    public Dictionary<int, Achivement> AchivementInID = new Dictionary<int, Achivement>();
    public int Morale;
    public float AchivementCritical;

    public int CompelteNum;

    private AchievementConfig achievementCfg;
    private AchievementConfigConfig achievementConfigCfg;
    private AchievementGroupConfig achievementGroupCfg;
    /// <summary>
    /// Writes the same progress into every achievement of one requirement type. Those objects are
    /// shared with AchivementGroups and AchivementInID, so FreshData sees the change. Unknown types
    /// are ignored, and before InitData the dictionary is empty.
    /// </summary>
    public void SetAchiveTypeState(byte type, int numerator)
    {
        if (AchivementInType.ContainsKey(type))
        {
            foreach (Achivement a in AchivementInType[type])
            {
                a.Numerator = numerator;
            }
        }
    }
    private bool hasInit;
    /// <summary>
    /// Runs once, guarded by hasInit. It builds each Achivement once and puts the same object into
    /// three indexes: by group type and level, by RequireType, and by ID.
    /// </summary>
    public void InitData()
    {
        if (hasInit)
        {
            return;
        }
        hasInit = true;
        achievementCfg = Globals.MDataTableManager.GetConfig<AchievementConfig>();
        achievementGroupCfg = Globals.MDataTableManager.GetConfig<AchievementGroupConfig>();
        achievementConfigCfg = Globals.MDataTableManager.GetConfig<AchievementConfigConfig>();
        foreach (AchievementConfig.AchievementObject temp in achievementCfg._dictAchievementObject.Values)
        {
            Achivement item = new Achivement();
            item.ID = temp.ID;
            item.Morale = temp.Morale;
            if (string.IsNullOrEmpty(temp.RequirePara))
            {
                item.Denominator = 1;
            }
            else
            {
                // Takes the first comma-separated field of RequirePara as the target. "5,2" gives
                // 5, and an empty value gives 1. A field that is not numeric makes int.Parse
                // throw.
                item.Denominator = int.Parse(temp.RequirePara.Split(',')[0]);
            }
            item.Desc = temp.Desc;
            item.Name = temp.Name;
            //初始化组

            if (!AchivementGroups.ContainsKey(temp.Type))
            {
                // Group Name and Icon come from the group config for this type. A missing config
                // entry would throw on the dereference.
                AchivementGroups[temp.Type] = new AchivementGroup();
                AchivementGroups[temp.Type].Level = 0;
                AchivementGroups[temp.Type].Type = temp.Type;
                AchivementGroups[temp.Type].Name = achievementGroupCfg.GetConfigElementByID(temp.Type).Name;
                AchivementGroups[temp.Type].Icon = achievementGroupCfg.GetConfigElementByID(temp.Type).Icon;
            }
            if (!AchivementGroups[temp.Type].AchivementLevelGroups.ContainsKey(temp.Level))
            {
                AchivementGroups[temp.Type].AchivementLevelGroups[temp.Level] = new AchivementLevelGroup();
                // BonusMorale is indexed by level minus 1, so achievement levels start at 1 and
                // must fit inside that array.
                AchivementGroups[temp.Type].AchivementLevelGroups[temp.Level].ExtraMorale = achievementGroupCfg.GetConfigElementByID(temp.Type).BonusMorale[temp.Level - 1];
                AchivementGroups[temp.Type].AchivementLevelGroups[temp.Level].Level = temp.Level;
                int preSum = AchivementGroups[temp.Type].AchivementLevelGroups[temp.Level].ExtraMorale;
                for (int count = AchivementGroups[temp.Type].AchivementLevelGroups[temp.Level].Achivements.Count, i = 0; i < count; ++i)
                {
                    preSum += AchivementGroups[temp.Type].AchivementLevelGroups[temp.Level].Achivements[i].Morale;
                }
                // The level group was just created and its list is still empty, so preSum equals
                // ExtraMorale. isLimit becomes true when that bonus is 0 or less. Each new level
                // group overwrites it, so the last one created decides.
                AchivementGroups[temp.Type].isLimit = preSum <= 0;
            }
            AchivementGroups[temp.Type].AchivementLevelGroups[temp.Level].Achivements.Add(item);



            if (!AchivementInType.ContainsKey(temp.RequireType))
            {
                AchivementInType[temp.RequireType] = new List<Achivement>();
            }
            AchivementInType[temp.RequireType].Add(item);
            // If two config entries share an ID, the later one takes this key, while both stay in
            // the group and type lists.
            AchivementInID[temp.ID] = item;

        }
    }
    /// <summary>
    /// Rebuilds all totals from the HasGet flags and progress. It needs InitData to have set the
    /// configs first.
    /// </summary>
    public void FreshData()
    {
        Morale = 0;
        CompelteNum = 0;
        foreach (AchivementGroup temp in AchivementGroups.Values)
        {
            temp.GroupMorale = 0;
            temp.CompeleteCount = 0;
            temp.AllCount = 0;
            temp.hasNew = false;
            foreach (AchivementLevelGroup level in temp.AchivementLevelGroups.Values)
            {
                level.Compelete = true;
                level.hasNew = false;
                level.AchivedCount = 0;
                temp.AllCount += level.Achivements.Count;
                foreach (Achivement item in level.Achivements)
                {

                    // Only claimed achievements count toward morale and completion counts.
                    if (item.HasGet)
                    {
                        Morale += item.Morale;
                        temp.GroupMorale += item.Morale;
                        level.AchivedCount++;
                        CompelteNum++;
                        temp.CompeleteCount++;
                    }
                    else
                    {
                        // Needs exact equality. Progress above Denominator does not set hasNew,
                        // and any unclaimed item marks its level as not complete.
                        if (item.Numerator == item.Denominator)
                        {
                            if (!level.hasNew)
                            {
                                level.hasNew = true;
                            }
                            if (!temp.hasNew)
                            {
                                temp.hasNew = true;
                            }
                        }
                        level.Compelete = false;
                    }
                }
                // A complete level adds its bonus morale and raises the group Level to the highest
                // complete level number. If levels 1 and 3 are complete but 2 is not, Level
                // becomes 3. Group Level is never reset here, so it cannot go down across calls.
                if (level.Compelete)
                {
                    Morale += level.ExtraMorale;
                    temp.GroupMorale += level.ExtraMorale;
                    if (temp.Level < level.Level)
                    {
                        temp.Level = level.Level;
                    }
                }
            }

        }
        // An achievement opens when it has no prerequisite (Front 0), when that prerequisite is
        // claimed, or when the prerequisite id is unknown. Otherwise isOpen keeps its earlier
        // value; it is never set back to false.
        foreach (Achivement ach in AchivementInID.Values)
        {
            if (achievementCfg.GetConfigElementByID(ach.ID).Front == 0)
            {
                ach.isOpen = true;
            }
            else
            {
                if (AchivementInID.ContainsKey(achievementCfg.GetConfigElementByID(ach.ID).Front))
                {
                    if (AchivementInID[achievementCfg.GetConfigElementByID(ach.ID).Front].HasGet)
                    {
                        ach.isOpen = true;
                    }
                }
                else
                    ach.isOpen = true;
            }


        }

        // Keeps the Critical of the last entry reached before one whose Morale is above the
        // player's. If the tiers come in ascending order 0, 100, 300 and Morale is 150, the value
        // from the 100 tier is kept. If the first entry is already above, the old value stays.
        foreach (AchievementConfigConfig.AchievementConfigObject temp in achievementConfigCfg._dictAchievementConfigObject.Values)
        {
            if (temp.Morale > Morale)
            {
                break;
            }
            AchivementCritical = temp.Critical;
        }
    }
}
public class AchivementGroup
{
    public byte Level;
    public string Name;
    public string Icon;
    public int GroupMorale;
    /// <summary>
    /// Recomputed by FreshData as the total number of achievements across all of the group's
    /// levels.
    /// </summary>
    public int AllCount;//组出所有成就的计数
    public int CompeleteCount;//总完成计数
    public byte Type;
    public bool hasNew;
    public bool isLimit;
    public Dictionary<byte, AchivementLevelGroup> AchivementLevelGroups = new Dictionary<byte, AchivementLevelGroup>();
}



public class AchivementLevelGroup
{
    public bool Compelete;//是否完成
    public byte Level;
    public int ExtraMorale;
    public bool hasNew;
    public int Morale;
    public int AchivedCount;
    public List<Achivement> Achivements = new List<Achivement>();
}

public class Achivement
{
    public bool isOpen;
    public bool HasGet;
    public int ID;
    public string Desc;
    public string Name;
    public int Morale;
    public int Numerator;
    public int Denominator;
}

public class Ranking
{
    /// <summary>
    /// The constructor creates an empty list for every key in RankingConfig, so any configured
    /// ranking id can be indexed at once.
    /// </summary>
    public Dictionary<int, List<RankingItem>> RankingData = new Dictionary<int, List<RankingItem>>();
    /// <summary>
    /// Keyed by player id.
    /// </summary>
    public Dictionary<ulong, RankingItem> RankItemsData = new Dictionary<ulong, RankingItem>();
    public Ranking()
    {
        Dictionary<int, RankingConfig.RankingObject> temp = Globals.MDataTableManager.GetConfig<RankingConfig>()._dictRankingObject;
        foreach (int key in temp.Keys)
        {
            RankingData[key] = new List<RankingItem>();
        }
    }
}
public class RankingItem
{
    public int rank;
    public ulong id;
    public string name;
    public int count;
    public string res;
}

public class ZombieAlt
{
    //图鉴
    public bool HasNewZombie;
    public List<int> ZombiesIdData = new List<int>();
}

public class MilitaryActionData
{
    public class MilitaryGroupItem
    {
        public ulong id;
        public string name;
        public int killNum;
        public long tmSignTime;
    }

    /// <summary>
    /// Not allocated here, so it stays null until assigned.
    /// </summary>
    public MilitaryGroupItem[] GroupItems;
    public enum MILITARY_ACTION_STATUS
    {
        MILITARY_ACTION_STATUS_UNKNOWN = 0,
        MILITARY_ACTION_STATUS_WAITING = 1,
        MILITARY_ACTION_STATUS_SIGNING = 2,
        MILITARY_ACTION_STATUS_STARTED = 3,
    }
    public bool isApply;
    public int remainSecond;
    public long stateChangeTime;
    public bool canGetAward;
    public MILITARY_ACTION_STATUS militaryActstatus;
}

public class DiscountData
{
    public class DisItem
    {
        public int id;
        public int num;
    }
    public string name;
    public long StartTime;
    public int StartRestTime;
    public int id;
    public List<DisItem> Items = new List<DisItem>();
    public int pirceId;
    public byte dataType;
}

public class SystemNoticeItem
{
    public string Title;
    public string Content;
    public long Time;
    public int ID;
}

public class SignUpData
{
    public long restTime;
    public int currentDay;
    public int sigingDay;
    /// <summary>
    /// Eight entries, all zero at construction.
    /// </summary>
    public byte[] Signed = new byte[8];
}
