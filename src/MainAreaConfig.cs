/*
 * Loads rows for each area and level, storing them under a combined key of ID times 1000 plus
 * Level. GetConfigElementByID expects that combined key rather than the bare ID, while
 * GetConfigElement builds the key from an area and a level.
 */
using System.Collections.Generic;
using System.Security;
using System;

public class MainAreaConfig : ConfigBase
{
    public Dictionary<int, MainAreaObject> _dictMainAreaObject = new Dictionary<int, MainAreaObject>();

	public MainAreaConfig() 
	{
	}

    /// <summary>
    /// A parse exception leaves the loop without clearing the dictionary, so rows parsed before a
    /// malformed node stay stored.
    /// </summary>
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
                MainAreaObject o = new MainAreaObject();
                o.ID = int.Parse(node.Attribute("ID"));
                o.Level = int.Parse(node.Attribute("Level"));
                o.Food = int.Parse(node.Attribute("Food"));
                o.Exp = int.Parse(node.Attribute("Exp"));
                o.HP = int.Parse(node.Attribute("HP"));
                // Time uses float.Parse with the invariant culture, so the decimal separator is a
                // point whatever the device locale.
                o.Time = float.Parse(node.Attribute("Time"), System.Globalization.CultureInfo.InvariantCulture);
                // The key stays unique only while Level is between 0 and 999: ID 3 with Level 5
                // gives 3005, but ID 1 with Level 1000 gives 2000, the same as ID 2 with Level 0.
                _dictMainAreaObject[o.ID * 1000 + o.Level] = o;
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    public MainAreaObject GetConfigElementByID(int id)
    {
        MainAreaObject value = null;
        _dictMainAreaObject.TryGetValue(id, out value);
        return value;
    }

    /// <summary>
    /// Uses the dictionary indexer, so a missing area and level pair throws KeyNotFoundException,
    /// whereas GetConfigElementByID returns null.
    /// </summary>
    public MainAreaObject GetConfigElement(int area, int level)
    {
        return _dictMainAreaObject[area * 1000 + level];
    }

    public class MainAreaObject
    {
        private int _id;
        private int _level;
        private int _food;
        private int _exp;
        private int _hp;
        private float _time;

        public MainAreaObject() { }


        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        public int Food
        {
            get { return _food; }
            set { _food = value; }
        }

        public int Exp
        {
            get { return _exp; }
            set { _exp = value; }
        }

        public int HP
        {
            get { return _hp; }
            set { _hp = value; }
        }

        public float Time
        {
            get { return _time; }
            set { _time = value; }
        }
    }
}
