/*
 * Holds a level table that maps each level number to the experience threshold for reaching it, and
 * turns an experience total into a whole level or a fractional progress value. Load sets MaxLevel
 * to the highest Id seen and MaxExp to the EXP of the last node read, which is the top threshold
 * only when nodes run in ascending order. Both lookups walk up from level 1 and stop at the first
 * missing level number.
 */
using System.Collections.Generic;
using System.Security;
using System;

public class LevelUpConfig : ConfigBase
{
    public Dictionary<int, LevelUpObject> _dictLevelUpObject = new Dictionary<int, LevelUpObject>();

    public LevelUpConfig()
    {
    }

    public override bool Load(SecurityElement element)
    {
        if (element.Tag != "Items")
        {
            return false;
        }

        if (element.Children != null)
        {
            foreach (SecurityElement node in element.Children)
            {
                LevelUpObject o = new LevelUpObject();
                o.Id = int.Parse(node.Attribute("Id"));
                if (o.Id > MaxLevel)
                {
                    MaxLevel = o.Id;
                }
                o.EXP = int.Parse(node.Attribute("EXP"));
                MaxExp = o.EXP;

                _dictLevelUpObject[o.Id] = o;
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    public LevelUpObject GetConfigElementByID(int id)
    {
        LevelUpObject value = null;
        _dictLevelUpObject.TryGetValue(id, out value);
        return value;
    }

    public int GetExpByLevel(int level)
    {
        if (_dictLevelUpObject.ContainsKey(level))
        {
            return _dictLevelUpObject[level].EXP;
        }
        else
        {
            // For an unknown level it falls back to the entry whose key equals the entry count,
            // which is the last level when keys run from 1 to Count; with levels 1 to 10, asking
            // for 15 returns level 10's EXP. If that key is absent, as in an empty table, the
            // indexer throws KeyNotFoundException.
            return _dictLevelUpObject[_dictLevelUpObject.Count].EXP;
        }
    }

    /// <summary>
    /// Returns the level plus the fraction of the way to the next level. With thresholds 1:100,
    /// 2:300 and 3:600, exp 350 gives 2 + 50/300 ≈ 2.17 and exp 50 gives 0.5. Exp 700 reaches level
    /// 3; the next-level lookup then falls back to level 3, the span is zero, and the method
    /// returns 4.
    /// </summary>
    public float GetProgressByExp(int exp)
    {
        int ret = 0;
        while (_dictLevelUpObject.ContainsKey(ret + 1))
        {
            if (_dictLevelUpObject[ret + 1].EXP <= exp)
            {
                ret++;
            }
            else
            {
                break;
            }
        }

        int levelExp = 0;
        if (ret != 0)
        {
            levelExp = GetExpByLevel(ret);
        }
        int nextLevelExp = GetExpByLevel(ret + 1);
        if (nextLevelExp - levelExp == 0)
        {
            return ret + 1;
        }
        return (float)(exp - levelExp) / (nextLevelExp - levelExp) + ret;
    }

    public int MaxLevel { get; private set; }

    public int MaxExp { get; private set; }

    public int GetLevelByExp(int exp)
    {
        int ret = 0;
        while (_dictLevelUpObject.ContainsKey(ret + 1))
        {
            if (_dictLevelUpObject[ret + 1].EXP <= exp)
            {
                ret++;
            }
            else
            {
                break;
            }
        }

        return ret;
    }

    public class LevelUpObject
    {
        private int _id;
        private int _exp;

        public LevelUpObject() { }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int EXP
        {
            get { return _exp; }
            set { _exp = value; }
        }
    }
}
