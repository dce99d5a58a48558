/*
 * On enable, loads the stage, monster group, monster and monster effect tables from
 * Globals.MDataTableManager and runs checks that parse their spawn strings. Each bad value or
 * missing cross-reference is logged as an error: stage spawns must name existing groups, group
 * entries must name existing monsters, each monster's MonsterRes must have an effect entry, map
 * areas must name stages, and events must name location areas that in turn name event locations.
 * The checks only log, but a malformed string makes int.Parse or Substring throw, which stops the
 * remaining checks. OnEnable does not run MonsterRageTest or TestNormalStateRage, which report
 * rage statistics.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 配置检测，所有配置改变后在此检测;
///  依赖的配置： normalStage.csv, MonsterGroup.csv
/// </summary>
public class TestConfig : MonoBehaviour
{

    /// <summary>
    /// 依赖怪物配置
    /// </summary>
    Dictionary<int, MonsterConfig.MonsterObject> monsterDic;
    /// <summary>
    /// 依赖'普通模式的stage'配
    /// </summary>
    Dictionary<int, NormalStageConfig.NormalStageObject> stageCfgDic;
    /// <summary>
    /// 依赖'怪物组'配置
    /// </summary>
    Dictionary<int, MonsterGroupConfig.MonsterGroupObject> groupCfgDic;

    /// <summary>
    /// Keyed by a monster's MonsterRes value rather than its id, as the lookup in
    /// CheckRandomMonster shows.
    /// </summary>
    Dictionary<int, MonsterEffectConfig.MonsterEffectObject> monsterEftCfgDic;
    void OnEnable()
    {
        // All four tables must be loaded before any check runs, because the checks look each
        // other's keys up in them.
        stageCfgDic = Globals.MDataTableManager.GetConfig<NormalStageConfig>()._dictMonsterObject;
        groupCfgDic = Globals.MDataTableManager.GetConfig<MonsterGroupConfig>()._dicMonsterGroupObj;
        monsterDic = Globals.MDataTableManager.GetConfig<MonsterConfig>()._dictMonsterObject;
        monsterEftCfgDic = Globals.MDataTableManager.GetConfig<MonsterEffectConfig>()._dictMonsterEffectObject;

        ConfigNormalStageTest();
        ConfigsMonsterGroupTest();
        ConfigsMapAreaTest();
        TestEventLocation();
    }

    #region normalStage.csv

    public void ConfigNormalStageTest()
    {
        foreach (NormalStageConfig.NormalStageObject item in stageCfgDic.Values)
        {
            // spawn初始配置
            GetInitMonsterGroup(item.SpawnInitial);
            // spawnbattle配置
            TestSpawnBattle(item.SpawnBattle);
        }
    }

    // normalStage.csv表的spawn初始怪的配置
    public void GetInitMonsterGroup(string str)
    {
        // Entries are separated by '|', and each is "(x:path)_(id:weight_id:weight...)"; splitting
        // on the first '_' only keeps the whole monster list in temp[1]. For example,
        // "(1.5:3)_(1001:50_1002:50)" gives x 1.5, path 3 and the list "1001:50_1002:50".
        if (!string.IsNullOrEmpty(str))
        {
            string[] goups = str.Split('|');
            foreach (string st in goups)
            {
                MonsterGoropItem item = new MonsterGoropItem();
                string[] temp = st.Split(new char[] { '_' }, 2);
                //初始化表SpawnInitial第一位Wsfghw{位置：怪物组ID}
                temp[0] = temp[0].Replace("(", string.Empty);
                temp[0] = temp[0].Replace(")", string.Empty);
                string[] temps = temp[0].Split(':');
                // InvariantCulture makes '.' the decimal separator on any device locale.
                item.x = float.Parse(temps[0], System.Globalization.CultureInfo.InvariantCulture);
                item.path = int.Parse(temps[1]);
                // Valid paths run from 1 to 7.
                if (item.path < 1 || item.path > 7)
                {
                    Debug.LogError("Path Error");
                }
                temp[1] = temp[1].Replace("(", string.Empty);
                temp[1] = temp[1].Replace(")", string.Empty);
                //初始化表SpawnInitial 第二位{怪物ID：随机权重}

                CheckRandomMonster(temp[1]);
            }
        }
        else
        {
            Debug.LogError("无初始怪");
        }
    }
    // 'spawnbattle表的monstergroup的配置
    public void TestSpawnBattle(string SpawnBattle)
    {
        // Entries are separated by '|', and each is "time_(groupId:weight_groupId:weight...)"; for
        // example, "30_(31002:10_31003:5)" checks time 30 and groups 31002 and 31003. Here a
        // weight must be above 0, while CheckRandomMonster also accepts 0.
        if (string.IsNullOrEmpty(SpawnBattle))
        {
            Debug.LogError("Empty");
            return;
        }
        string[] goups = SpawnBattle.Split('|');
        foreach (string st in goups)
        {
            if (new MonsterGoropItem() { time = int.Parse(st.Substring(0, st.IndexOf("_"))) }.time < 0)
            {
                Debug.LogError("Time Error");
            }
            // Only the text between the first '(' and the first ')' is checked.
            string str = st.Substring(st.IndexOf("(") + 1, st.IndexOf(")") - st.IndexOf("(") - 1);
            string[] tempStr = str.Split('_');
            foreach (string item in tempStr)
            {
                string[] theTEs = item.Split(':');
                if (!groupCfgDic.ContainsKey(int.Parse(theTEs[0])))
                {
                    Debug.LogError("did not found monterGroup id " + int.Parse(theTEs[0]) + " in MonsterGroup Config");
                }
                if (int.Parse(theTEs[1]) <= 0)
                {
                    Debug.LogError("Weight Error");
                }
            }
        }
    }
    #endregion

    #region MapGroup.csv

    public void ConfigsMonsterGroupTest()
    {
        foreach (MonsterGroupConfig.MonsterGroupObject item  in groupCfgDic.Values )
        {
            // 怪物组中具体怪物配置
            GetMonsterGroup(item.Spwan);
        }
    }
    
    // 'MapGroup.csv的monstergroup的配置
    public void GetMonsterGroup(string str)
    {
        // Each '|' entry is "time_(monsterId:weight...)_path", and path is the single character
        // after the last '_'; for example, "5_(1001:1)_3" gives time 5, path 3 and the list
        // "1001:1". An empty string is skipped silently here.
        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        string[] goups = str.Split('|');
        foreach (string st in goups)
        {
            MonsterGoropItem item = new MonsterGoropItem();
            item.time = int.Parse(st.Substring(0, st.IndexOf("_")));
            item.path = int.Parse(st.Substring(st.LastIndexOf("_") + 1, 1));
            if (item.time < 0)
            {
                Debug.LogError("Time Error");
            }
            if (item.path < 1 || item.path > 7)
            {
                Debug.LogError("Path Error");
            }
            string test = st.Substring(st.IndexOf("(")+1, st.IndexOf(")")-st.IndexOf("(")-1);

            CheckRandomMonster(test);
        }
    }

    #endregion

    /// <summary>
    /// 依赖'怪物'预配置
    /// </summary>
    /// <param name="str"></param>
    public void CheckRandomMonster(string str)
    {
        // Takes '_'-separated "id:weight" pairs. A weight may be 0 but not negative, the id must
        // be in monsterDic, a repeated id is logged only at info level, and the effect lookup runs
        // only for monsters that exist.
        string[] tempStr = str.Split('_');
        // Only its keys are used, as a set of the ids already seen in this string.
        Dictionary<int, int> mdics = new Dictionary<int, int>();

        foreach (string item in tempStr)
        {
            string[] theTEs = item.Split(':');
            RandomItem theRandomItem = new RandomItem();
            theRandomItem.wight = int.Parse(theTEs[1]);
            if (theRandomItem.wight < 0)
            {
                Debug.LogError("Weight Error");
            }
            theRandomItem.id = int.Parse(theTEs[0]);
            
            if (!monsterDic.ContainsKey(theRandomItem.id))
            {
                Debug.LogError("Monster ID Error");
            }
            if (mdics.ContainsKey(theRandomItem.id))
            {
                
                Debug.Log("yiyangdde  str"+ str);
            }
            else
            {
                mdics[theRandomItem.id] = 0;
            }
            if (monsterDic.ContainsKey(theRandomItem.id) && !monsterEftCfgDic.ContainsKey(monsterDic[theRandomItem.id].MonsterRes))
            {
                Debug.LogError("Monster EFT ID Error");
            }
        }
    }

    #region mapareaconfig
    /// <summary>
    /// 依赖normalStage.csv
    /// </summary>
    public void ConfigsMapAreaTest()
    {
        Dictionary<int, MapAreaConfig.MapAreaObject> mapAreaCfg = Globals.MDataTableManager.GetConfig<MapAreaConfig>()._dictMapAreaObject;
        
        foreach (MapAreaConfig.MapAreaObject mapAreaItem in mapAreaCfg.Values)
        {
            TestMapAreaItme(mapAreaItem.FirstStage);
            TestMapAreaItme(mapAreaItem.DailyStageTown);
            TestMapAreaItme(mapAreaItem.DailyStagePrison);
            TestMapAreaItme(mapAreaItem.DailyStage);
        }
    }
    // spawnbattle表的monstergroup的配置
    public void TestMapAreaItme(string SpawnBattle)
    {
        // Each of the four fields is a ';'-separated list of "weight,stageId", such as
        // "10,1001;5,1002"; the stage id is checked only when the weight is positive.
        if (string.IsNullOrEmpty(SpawnBattle))
        {
            Debug.LogError("Empty");
            return;
        }
        string[] goups = SpawnBattle.Split(';');
        foreach (string st in goups)
        {
            string[] temp = st.Split(',');

            if (int.Parse(temp[0]) <= 0)
            {
                Debug.LogError("Weight Error");
            }
            else if (!stageCfgDic.ContainsKey(int.Parse(temp[1])))
            {
                Debug.LogError("Can not Find Stage");
            }
        }
    }
    #endregion

    void LogGroup31002Monsters()
    {
        // Indexing throws KeyNotFoundException when group 31002 is missing.
        List<RandomHelper.MonsterGoropItem> groupItems = RandomHelper.GetMonsterGroup(groupCfgDic[31002].Spwan);

        foreach (RandomHelper.MonsterGoropItem item in groupItems)
        {
            Debug.Log(item.monterID);
        }
    }

    #region 地点
    /// <summary>
    /// Checks a two-step chain: each event's Location must be a key in the LocationArea table, and
    /// each location area's LocationID must be a key in the EventLocation table.
    /// </summary>
    void TestEventLocation()
    {

        Dictionary<int, EventsInfoConfig.EventsInfoObject> _dictEventsInfoObject = Globals.MDataTableManager.GetConfig<EventsInfoConfig>()._dictEventsInfoObject;
        Dictionary<int, LocationAreaConfig.LocationAreaObject> _dictLocationAreaObject = Globals.MDataTableManager.GetConfig<LocationAreaConfig>()._dictLocationAreaObject;
        List<LocationAreaConfig.LocationAreaObject> _listLocationAreaObject = Globals.MDataTableManager.GetConfig<LocationAreaConfig>()._listLocationAreaObject;
        Dictionary<int, EventLocationConfig.EventLocationObject> _dictEventLocationObject = Globals.MDataTableManager.GetConfig<EventLocationConfig>()._dictEventLocationObject;

        foreach (EventsInfoConfig.EventsInfoObject item in _dictEventsInfoObject.Values)
        {
            if (!_dictLocationAreaObject.ContainsKey(item.Location))
            {
                Debug.LogError(string.Format("did not found  {0} in LocationArea Config", item.Location));
            }
        }
        foreach (LocationAreaConfig.LocationAreaObject item in _listLocationAreaObject)
        {
            if (!_dictEventLocationObject.ContainsKey(item.LocationID))
            {
                Debug.LogError(string.Format("did not found  {0} in EventLocation Config", item.LocationID));
            }

        }
    }

    #endregion

    /// <summary>
    /// 测试conscience  每个怪物的配置是否存在问题
    /// </summary>
    public void MonsterRageTest()
    {
        foreach (MonsterConfig.MonsterObject item in monsterDic.Values)
        {
            Debug.Log("temp.Rage=" + item.Rage);
        }
    }

    #region 测试为normalstage.csv的spawnbattle表配置触发的情况
    /// <summary>
    /// Expands every stage's SpawnBattle groups into monsters with RandomHelper.GetMonsterGroup,
    /// counts the monsters (sLruSum) and the rage rolls that succeed (rlSum), and logs stages with
    /// more than 4 rages. randomDic maps each rage count to the number of stages with that count;
    /// for example, 20 of 100 stages with 2 rages becomes a line with count 20, times 2 and share
    /// 0.2. Counts change from run to run because CheckRage is random.
    /// </summary>
    private void TestNormalStateRage()
    {
        int sum = 0;
        int rageCount = 0;
        int maxNum = 0;

        Dictionary<int, int> randomDic = new Dictionary<int, int>();

        foreach (NormalStageConfig.NormalStageObject item in stageCfgDic.Values)
        {
            int rlSum = 0;
            int sLruSum = 0;
            string[] ss = item.SpawnBattle.Split('|');
            foreach (string st in ss)
            {
                MonsterGoropItem temp = new MonsterGoropItem();
                temp.time = int.Parse(st.Substring(0, st.IndexOf("_")));
                string str = st.Substring(st.IndexOf("(") + 1, st.IndexOf(")") - st.IndexOf("(") - 1);
                string[] strs = str.Split('_');
                foreach (string str1 in strs)
                {
                    string[] str2 = str1.Split(':');
                    int groupid = int.Parse(str2[0]);
                    // Group ids missing from the table are skipped silently here instead of being
                    // logged.
                    if (groupCfgDic.ContainsKey(groupid))
                    {
                        List<RandomHelper.MonsterGoropItem> groupItems = RandomHelper.GetMonsterGroup(groupCfgDic[groupid].Spwan);
                        foreach (RandomHelper.MonsterGoropItem groupItem in groupItems)
                        {
                            sLruSum++;
                            if (CheckRage(groupItem.monterID))
                            {
                                rlSum++;
                            }
                        }
                    }
                }
            }
            sum += sLruSum;
            rageCount += rlSum;
            if (randomDic.ContainsKey(rlSum))
            {
                randomDic[rlSum]++;
            }
            else
            {
                randomDic[rlSum] = 1;
            }

            if (maxNum < rlSum)
            {
                maxNum = rlSum;
            }
            if (rlSum > 4)
            {
                Debug.LogFormat("StageID={0}; AllCount={1}; RangeCount={2}", item.ID, sLruSum, rlSum);
            }
        }
        string report = string.Format("总共出现 {0} 只僵尸\n总共触发 {1} 次狂暴\n平均每只僵尸狂暴的概率是 {2} ;\n平均每个stage触发狂暴的次数为 {3};\n\n", sum, rageCount, (float)rageCount / (float)sum, (float)rageCount / (float)stageCfgDic.Count);
        List<MITEM> mitems = new List<MITEM>();
        foreach (KeyValuePair<int, int> item in randomDic)
        {
            MITEM mitem = new MITEM();
            mitem.count = item.Value;
            mitem.times = item.Key;
            mitem.precent = (float)mitem.count / (float)stageCfgDic.Count;

            mitems.Add(mitem);
        }
        // Sorting by rage count in ascending order puts the report lines in order.
        mitems.Sort((MITEM a,MITEM b) =>
        {
            return a.times.CompareTo(b.times);
        });
        foreach (MITEM item in mitems)
        {
            report += string.Format("共有\t{0}个stage触发\t{1}次狂暴，所占比例为\t{2}\n", item.count, item.times, item.precent);
        }
        Debug.Log(report);
    }
    #endregion
    /// <summary>
    /// 检测触发依赖
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    bool CheckRage(int id)
    {
        // Rage is a chance in ten-thousandths: the roll is 0 to 9999, so Rage 2500 succeeds 25% of
        // the time, 0 never succeeds and 10000 or more always succeeds; an unknown id throws.
        int rangeID = monsterDic[id].Rage;
        int rage = UnityEngine.Random.Range(0, 10000);
        if (rage < rangeID)
        {
            return true;
        }
        return false;
    }

    #region 检测场景怪物生成是否出错
    public void TestSpawnBattle2(string SpawnBattle)
    {
    }

    #endregion
    /// <summary>
    /// Holds one parsed "id:weight" pair from CheckRandomMonster.
    /// </summary>
    public struct RandomItem
    {
        /// <summary>
        /// 配置文件名
        /// </summary>
        public string configName;
        /// <summary>
        /// 随机出的ID
        /// </summary>
        public int id;
        /// <summary>
        /// 权重
        /// </summary>
        public int wight;
    }
    /// <summary>
    /// npc item
    /// </summary>
    public class MonsterItem
    {
        public float timef;

        /// <summary>
		/// 怪物出现的时间 
		/// </summary>
		public int time;

        /// <summary>
		/// 怪物的ID号 怪物id就直接是表格的怪物id 比如 1001
		/// </summary>
		public int monterID;

        /// <summary>
        /// 怪物出现的路线 
        /// </summary>
        public int path;

        /// <summary>
        /// 怪物出现的初始位置
        /// </summary>
        public Vector3 postion;


    }
    /// <summary>
    /// 场景怪item
    /// </summary>
    public  class SpawnBattleItem
    {
        /// <summary>
		/// 在该时间时间出生 
		/// </summary>
		public int time;

        /// <summary>
		/// 怪物组
		/// </summary>
		public int groupID;

        /// <summary>
		/// 怪物组信息
		/// </summary>
		public string groupConfig;
    }
    /// <summary>
    /// 测试MonsterRage使用
    /// </summary>
    class MITEM
    {
        /// <summary>
        /// times is a number of rage triggers in one stage, count is how many stages had that many,
        /// and precent is count divided by the number of stages.
        /// </summary>
        public int times;
        public int count;
        public float precent;
    }
    /// <summary>
    /// A scratch holder for values parsed during the checks; x is filled only from the first number
    /// of an initial spawn entry.
    /// </summary>
    public class MonsterGoropItem
    {
        /// <summary>
		/// 在该时间时间出生 
		/// </summary>
		public int time;

        /// <summary>
        /// 怪物的ID号 
        /// </summary>
        public int monterID;

        /// <summary>
        /// The checks expect a value from 1 to 7.
        /// </summary>
        public int path;

        public float x;
    }
}
