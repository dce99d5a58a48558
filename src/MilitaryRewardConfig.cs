/*
 * Loads reward rows from an XML "Items" element into a dictionary keyed by Id, which is read from
 * the "ID" attribute, and looks them up through GetElementByID, which returns null when the Id is
 * absent. Desc is localized through Language.Instance, while Reward stays the raw attribute
 * string.
 */
using System.Collections.Generic;
using System.Security;
using System;

public class MilitaryRewardConfig : ConfigBase
{
    public Dictionary<int, MilitaryRewardObject> _dictMilitaryObject = new Dictionary<int, MilitaryRewardObject>();

	public MilitaryRewardConfig() 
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
                MilitaryRewardObject o = new MilitaryRewardObject();
                // The attribute is spelled "ID" while the property is Id. Renaming either side
                // alone breaks the parse, since a missing attribute makes int.Parse throw.
                o.Id = int.Parse(node.Attribute("ID"));
                o.MaxRank = int.Parse(node.Attribute("MaxRank"));
                // Depends on o.Id being set on the line above, and uses this object's runtime type
                // name as the text table key.
                o.Desc = Language.Instance.GetWord(GetType().ToString(), "Desc", o.Id);
                o.Reward = node.Attribute("Reward");
                _dictMilitaryObject[o.Id] = o;
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    public MilitaryRewardObject GetElementByID(int id)
    {
        MilitaryRewardObject value = null;
        _dictMilitaryObject.TryGetValue(id, out value);
        return value;
    }

    public class MilitaryRewardObject
    {
        private int _id;
        private int _maxRank;
        private string _desc;
        private string _reward;

        public MilitaryRewardObject() { }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int MaxRank
        {
            get { return _maxRank; }
            set { _maxRank = value; }
        }

        public string Desc
        {
            get { return _desc; }
            set { _desc = value; }
        }

        public string Reward
        {
            get { return _reward; }
            set { _reward = value; }
        }
    }
}
