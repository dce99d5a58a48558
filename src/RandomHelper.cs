/*
 * Parses the game's compact config strings and makes weighted random picks from them with Unity's
 * random generator. Each weighted pick sums the weights and rolls an integer in [0, total) with
 * Random.Range. It then walks the list with a running sum until the roll falls below it, so each
 * entry wins with chance weight/total. GetMonsterGroup and GetInitMonsterGroup split monster lists
 * on '|' and pass the option list of each entry to GetRandomItem to choose the monster id.
 * GetDropList uses the same cumulative walk on ';'-separated drop tables and adds the results into
 * a per-item count dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomHelper
{
    /// <summary>
    /// One id with its integer weight, parsed by GetWightItem from an "id,weight" pair.
    /// </summary>
    public class RItem
    {
        public int id;
        public int wight;
    }

    /// <summary>
    /// One candidate parsed by GetRandomItem; that parser sets only id and wight, and id stays a
    /// string until the chosen entry is returned.
    /// </summary>
    public struct RandomItem
    {
        public string configName;
        public string id;
        public int wight;
    }

    /// <summary>
    /// Result of GetRandomItem: the chosen id parsed to int, plus configName copied from the chosen
    /// RandomItem.
    /// </summary>
    public struct ItemObj
    {
        public string configName;
        public int id;
    }

    /// <summary>
    /// One parsed monster spawn entry; GetMonsterGroup fills time, path and monterID, while
    /// GetInitMonsterGroup fills x, path and monterID.
    /// </summary>
    public class MonsterGoropItem
    {
        public int time;
        public int monterID;
        public int path;

        public float x;
    }

    private static int GetRandomSeed()
    {
        return Time.frameCount;
    }

    /// <summary>
    /// Parses '|'-separated entries such as "30_(101:2_102:1)_3", which gives time 30, path 3 and a
    /// monster picked from 101 (weight 2) and 102 (weight 1). Null or empty input returns an empty
    /// list.
    /// </summary>
    public static List<MonsterGoropItem> GetMonsterGroup(string str)
    {
        List<MonsterGoropItem> group = new List<MonsterGoropItem>();
        if(string.IsNullOrEmpty(str))
        {
            return group;
        }
        string[] strings = str.Split('|');
        foreach (string str2 in strings)
        {
            MonsterGoropItem item = new MonsterGoropItem();
            // Time is the integer before the first '_'.
            item.time = int.Parse(str2.Substring(0, str2.IndexOf("_")));
            // Only the single character after the last '_' is read, so path must be one digit, 0
            // to 9.
            item.path = int.Parse(str2.Substring(str2.LastIndexOf("_") + 1, 1));
            // The text between the first '(' and the first ')' is the option list for
            // GetRandomItem. It can contain '_' itself, which is why time and path are read at the
            // first and last '_'.
            string m_reward = str2.Substring(str2.IndexOf("(") + 1, str2.IndexOf(")") - str2.IndexOf("(") - 1);
            item.monterID = GetRandomItem(m_reward).id;
            group.Add(item);
        }

        return group;
    }

    /// <summary>
    /// Integer overload: Unity's int Range excludes 'to', so Random(1, 4) returns 1, 2 or 3.
    /// </summary>
    public static int Random(int from,int to)
    {
       return UnityEngine.Random.Range(from, to);
    }

    /// <summary>
    /// Float overload: Unity's float Range can return either end of the range.
    /// </summary>
    public static float Random(float from,float to)
    {
        return UnityEngine.Random.Range(from, to);
    }

    /// <summary>
    /// Parses '|'-separated entries shaped like "(1.5:2)_101:3_102:1", which gives x 1.5, path 2
    /// and a monster picked from 101 (weight 3) and 102 (weight 1). Brackets are stripped from both
    /// halves before parsing, and null or empty input returns an empty list.
    /// </summary>
    public static List<MonsterGoropItem> GetInitMonsterGroup(string str)
    {
        List<MonsterGoropItem> monsters = new List<MonsterGoropItem>();
        if (!string.IsNullOrEmpty(str))
        {
            string[] strings = str.Split('|');
            foreach (string str2 in strings)
            {
                MonsterGoropItem item = new MonsterGoropItem();
                // Split only at the first "_", so a weight list with several "_"-joined options
                // stays whole in parts[1] and reaches GetRandomItem.
                string[] parts=str2.Split(new char[] { '_' }, 2);
                parts[0] = parts[0].Replace("(", string.Empty);
                parts[0] = parts[0].Replace(")", string.Empty);
                string[] xAndPath = parts[0].Split(':');

                // The invariant culture keeps '.' as the decimal point whatever the device locale.
                item.x = float.Parse(xAndPath[0], System.Globalization.CultureInfo.InvariantCulture);
                item.path = int.Parse(xAndPath[1]);

                parts[1] = parts[1].Replace("(", string.Empty);
                parts[1] = parts[1].Replace(")", string.Empty);
                item.monterID = GetRandomItem(parts[1]).id;
                monsters.Add(item);
            }
        }
        return monsters;
    }

    /// <summary>
    /// Each '|'-separated group has the form "list_rate_count". The list is made of ';'-separated
    /// "itemId,amount,weight" triples, rate is out of 10000, and count is how many picks to make
    /// when the group triggers. Example: "5,1,3;6,2,1_5000_2" triggers when Range(0,10000) &lt;
    /// 5000. It then makes two picks, each giving item 5 (amount 1) with chance 3/4 or item 6
    /// (amount 2) with chance 1/4, and sums the amounts per id.
    /// </summary>
    public static Dictionary<int, int> GetDropList(string str)
    {
        Dictionary<int, int> dicItemNumber = new Dictionary<int, int>();
        string[] group = str.Split('|');
        for (int i = 0; i < group.GetLength(0); i++)
        {
            string drop = group[i];
            string[] dropFields = drop.Split('_');
            string dropList = dropFields[0];
            int dropRate = int.Parse(dropFields[1]);
            int dropNum = int.Parse(dropFields[2]);
            // Total weight of the group, used as the exclusive upper bound for each pick.
            int maxDropRate = 0;
            string[] dropEntries = dropList.Split(';');
            for (int j = 0; j < dropEntries.GetLength(0); j++)
            {
                maxDropRate += int.Parse(dropEntries[j].Split(',')[2]);
            }
            // Range(0, 10000) returns 0 to 9999, so a rate of 10000 or more always drops and a
            // rate of 0 or less never does.
            if (UnityEngine.Random.Range(0, 10000) < dropRate)
            {
                for (int j = 0; j < dropNum; j++)
                {
                    int randomValue = UnityEngine.Random.Range(0, maxDropRate);
                    int currentRate = 0;
                    int dropIndex = -1;
                    for (int z = 0; z < dropEntries.GetLength(0); z++)
                    {
                        currentRate += int.Parse(dropEntries[z].Split(',')[2]);
                        if (currentRate > randomValue)
                        {
                            dropIndex = z;
                            break;
                        }
                    }
                    int newItemID = int.Parse(dropEntries[dropIndex].Split(',')[0]);
                    int newItemNum = int.Parse(dropEntries[dropIndex].Split(',')[1]);
                    // Amounts for the same item id add up across picks and groups; an id of 0 or
                    // below is never inserted, so such an entry yields no item.
                    if (dicItemNumber.ContainsKey(newItemID))
                    {
                        dicItemNumber[newItemID] += newItemNum;
                    }
                    else if (newItemID > 0)
                    {
                        dicItemNumber[newItemID] = newItemNum;
                    }
                }
            }
        }
        return dicItemNumber;
    }

    /// <summary>
    /// Parses '_'-separated "id:weight" pairs and returns one of them chosen by weight. Example:
    /// "101:2_102:1" has total 3; a roll of 0 or 1 picks 101 and a roll of 2 picks 102.
    /// </summary>
    public static ItemObj GetRandomItem(string str)
    {
        int maxWight = 0;
        string[] strings = str.Split('_');
        List<RandomItem> items = new List<RandomItem>();
        foreach (string str2 in strings)
        {
            string[] idAndWeight = str2.Split(':');
            RandomItem it;
            it = new RandomItem();
            it.id = idAndWeight[0];
            it.wight = int.Parse(idAndWeight[1]);
            items.Add(it);
            maxWight += it.wight;
        }
        int currentWight = 0;
        int randomIndex = -1;
        // The roll lies in 0 to maxWight-1, so when every weight is non-negative and the total is
        // above zero, the check roll < currentWight is met by some entry.
        int roll = UnityEngine.Random.Range(0, maxWight);
        for (int varI = 0; varI < items.Count; varI++)
        {
            currentWight += items[varI].wight;
            if (roll < currentWight)
            {
                randomIndex = varI;
                break;
            }
        }
        return new ItemObj() { configName = items[randomIndex].configName, id = int.Parse(items[randomIndex].id) };
    }

    /// <summary>
    /// The same weighted pick as GetRandomItem, but over ';'-separated "id,weight" pairs, and it
    /// returns the int id. For example, "7,1;8,3" returns 8 three times out of four.
    /// </summary>
    public static int GetWightItem(string str)
    {
        int maxWight = 0;
        string[] strings = str.Split(';');
        List<RItem> items = new List<RItem>();
        foreach (string str2 in strings)
        {
            string[] idAndWeight = str2.Split(',');
            RItem it = new RItem();
            it.id = int.Parse(idAndWeight[0]);
            it.wight = int.Parse(idAndWeight[1]);
            items.Add(it);
            maxWight += it.wight;
        }
        int currentWight = 0;
        int randomIndex = -1;
        int roll = UnityEngine.Random.Range(0, maxWight);
        for (int varI = 0; varI < items.Count; varI++)
        {
            currentWight += items[varI].wight;
            if (roll < currentWight)
            {
                randomIndex = varI;
                break;
            }
        }
        return items[randomIndex].id;
    }

    /// <summary>
    /// Takes "rolls,max,base" and returns base plus the sum of 'rolls' random values from 1 to
    /// max-1, because Range excludes max. Example: "2,4,5" adds two values from 1 to 3 to 5, giving
    /// 7 to 11.
    /// </summary>
    public static int FormatDropAmount(string _dropamount)
    {
        string[] s = _dropamount.Split(',');
        int count = 0;
        for (int varI = 0; varI < int.Parse(s[0]); varI++)
        {
            count += UnityEngine.Random.Range(1, int.Parse(s[1]));
        }
        return count + int.Parse(s[2]);
    }
}
