/*
 * Loads ranking entries from an "Items" config element into a dictionary keyed by ID and looks
 * them up by ID. Load reads ID and Rank from each child's attributes. It fetches the localized
 * Name, Desc and Unit from Language, using this class's type name, the field name and the ID. Load
 * returns false when the tag is not "Items" or there are no children, and a repeated ID replaces
 * the earlier entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;

public class RankingConfig : ConfigBase 
{
    public class RankingObject
    {
        public int Rank;
        private int _id;
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _desc;
        public string Desc
        {
            get { return _desc; }
            set { _desc = value; }
        }
        private string _unit;
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
    }
    public Dictionary<int, RankingObject> _dictRankingObject = new Dictionary<int, RankingObject>();
	public RankingConfig()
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
			 RankingObject obj1 = new RankingObject();
        	obj1.ID = int.Parse(item1.Attribute(@"ID"));
        	// The Language lookups need the ID, so they must come after it is parsed.
        	obj1.Name = Language.Instance.GetWord(this.GetType().ToString(), "Name", obj1.ID);
        	obj1.Desc = Language.Instance.GetWord(this.GetType().ToString(), "Desc", obj1.ID);
        	obj1.Unit = Language.Instance.GetWord(this.GetType().ToString(), "Unit", obj1.ID);
        	obj1.Rank = int.Parse(item1.Attribute(@"Rank"));
             _dictRankingObject[obj1.ID] = obj1;}
		}
		else
		{
			return false;
		}
        return true;
    }
    /// <summary>
    /// Returns null when no entry has that ID.
    /// </summary>
    public RankingObject GetConfigElementByID(int id)
    {
        RankingObject obj1 = null;
        _dictRankingObject.TryGetValue(id, out obj1);
        return obj1;
    }
}
