/*
 * Reads monster group rows keyed by Id and keeps each row's raw Spawn string. It also expands that
 * string into a list of timed spawns, each listing weighted monster IDs. Load stores the raw text
 * first, then FormatMonsterList parses the same attribute into SpawnList before the row enters the
 * table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security;

public class MonsterGroupConfig : ConfigBase
{
    public class MonsterGroupObject
    {
        private int _ID;
        private string _name;
        /// <summary>
        /// Starts empty for each new group and is filled by FormatMonsterList during Load.
        /// </summary>
        public List<Spawn> _spawnList = new List<Spawn>();
        private string _spwan;

        public int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        public string Spwan
        {
            get
            {
                return _spwan;
            }
            set
            {
                _spwan = value;
            }
        }

        public List<Spawn> SpawnList
        {
            get
            {
                return _spawnList;
            }
            set
            {
                _spawnList = value;
            }
        }

        public class Spawn
        {
            public int Time;
            public int Path;
            public List<Monster> MonsterList = new List<Monster>();
        }

        public class Monster
        {
            public int MonsterID;
            public float MonsterWeight;
        }

    }

    public Dictionary<int, MonsterGroupObject> _dicMonsterGroupObj = new Dictionary<int, MonsterGroupObject>();

    public MonsterGroupConfig()
    {

    }

    public override bool Load(SecurityElement element)
    {
        if (element.Tag != "Items")
        {
            return false;
        }

        if (null != element.Children)
        {
            foreach (SecurityElement e in element.Children)
            {
                MonsterGroupObject mgo = new MonsterGroupObject();
                mgo.ID = int.Parse(e.Attribute("Id"));
                mgo.Name = e.Attribute("Name");
                mgo.Spwan = e.Attribute("Spawn");
                FormatMonsterList(ref mgo, e.Attribute("Spawn"));
                _dicMonsterGroupObj[mgo.ID] = mgo;
            }

        }
        else
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Splits the string on '|' into spawn entries. In each entry, Time is the text before the
    /// first '_', Path is the single character after the last '_', and the text between '(' and ')'
    /// is split on '_' into "id:weight" pairs. For example, "10_(1001:0.5_1002:1.5)_2" gives Time
    /// 10, Path 2, and monsters 1001 (weight 0.5) and 1002 (weight 1.5).
    /// </summary>
    private void FormatMonsterList(ref MonsterGroupObject obj, string str)
    {
        // A null or empty string leaves SpawnList empty instead of failing.
        if(string.IsNullOrEmpty(str))
            return;
        string[] strpoint = str.Split('|');
        foreach(string p in strpoint)
        {
            MonsterGroupObject.Spawn spwan = new MonsterGroupObject.Spawn();
            spwan.Time = int.Parse(p.Substring(0,p.IndexOf("_")));
            // Only one character is read, so Path runs from 0 to 9, and the last '_' must come
            // after any '_' inside the parentheses.
            spwan.Path = int.Parse(p.Substring(p.LastIndexOf("_") + 1,1));
            string substr = p.Substring(p.IndexOf("(") + 1,p.IndexOf(")") - p.IndexOf("(") - 1);
            string[] monsters = substr.Split('_');
            foreach(string o in monsters)
            {
                MonsterGroupObject.Monster monster = new MonsterGroupObject.Monster();
                string[] temp = o.Split(':');
                monster.MonsterID = int.Parse(temp[0]);
                // Weights are read with the invariant culture, so '.' is always the decimal point.
                monster.MonsterWeight = float.Parse(temp[1], System.Globalization.CultureInfo.InvariantCulture);
                spwan.MonsterList.Add(monster);
            }
            obj.SpawnList.Add(spwan);
        }
    }

    public MonsterGroupObject GetConfigElementByID(int id)
    {
        MonsterGroupObject _go = null;
        _dicMonsterGroupObj.TryGetValue(id, out _go);
        return _go;
    }

}
