/*
 * Loads weapon mastery levels from an "Items" config element into a dictionary keyed by Type*1000
 * + level, and tracks the highest level seen for each weapon type. GetConfigElementByIndex looks
 * up a row by type and level. GetMaxWeaponMasterLv returns the tracked maximum. GetMasterLvByExp
 * climbs from level 0 for as long as the next level's Exp threshold is met.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;

public class WeaponMasterConfig : ConfigBase 
{
    public class WeaponMasterObject
    {
        private int _type;
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }
        private int _level;
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        private int _item;
        public int Item
        {
            get { return _item; }
            set { _item = value; }
        }
        private int _exp;
        public int Exp
        {
            get { return _exp; }
            set { _exp = value; }
        }
    }

    public class WeaponMasterIndex
    {
        public int weaponType;
        public int level;
    }
    /// <summary>
    /// Highest level seen for each weapon type, updated for every row as Load reads it.
    /// </summary>
    private Dictionary<int, int> maxLv = new Dictionary<int, int>();
    public Dictionary<int, WeaponMasterObject> _dictWeaponMasterObject = new Dictionary<int, WeaponMasterObject>();
	public WeaponMasterConfig()
    {
    }
	public override bool Load(SecurityElement element)
	{
		if (element.Tag != @"Items")
             return false;
        if(element.Children != null)
        {
        foreach (SecurityElement item1 in element.Children)
        {
			 WeaponMasterObject obj1 = new WeaponMasterObject();
        	obj1.Type = int.Parse(item1.Attribute(@"Type"));
        	obj1.level = int.Parse(item1.Attribute(@"level"));
        	obj1.Item = int.Parse(item1.Attribute(@"Item"));
        	obj1.Exp = int.Parse(item1.Attribute(@"Exp"));

            if(maxLv.ContainsKey(obj1.Type))
            {
                if (maxLv[obj1.Type] < obj1.level)
                {
                    maxLv[obj1.Type] = obj1.level;
                }
            }
            else
            {
                maxLv[obj1.Type] = obj1.level;
            }
             // Key example: Type 3, level 12 gives 3012. Keys stay unique only while level is
             // between 0 and 999.
             _dictWeaponMasterObject[obj1.Type*1000 + obj1.level] = obj1;}
		}
		else
		{
			return false;
		}
        
        return true;
    }

    public WeaponMasterObject GetConfigElementByIndex( int wpType,int level)
    {
        WeaponMasterObject obj1 = null;
        _dictWeaponMasterObject.TryGetValue(wpType*1000 + level, out obj1);
        return obj1;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a type with no loaded rows.
    /// </summary>
    public int GetMaxWeaponMasterLv(int weaponType)
    {
        return maxLv[weaponType];
    }

    /// <summary>
    /// Example: thresholds of 100 at level 1 and 250 at level 2 with exp 180 give level 1. The
    /// climb stops at the first missing level, so a gap in the levels ends it there, and it returns
    /// 0 when level 1 is absent.
    /// </summary>
    public int GetMasterLvByExp(int wpType ,int exp)
    {
        int level = 0;
        while (_dictWeaponMasterObject.ContainsKey(wpType *1000 + level + 1) && _dictWeaponMasterObject[wpType*1000 + level + 1].Exp <= exp)
        {
            level++;
        }
        return level;
    }
}
