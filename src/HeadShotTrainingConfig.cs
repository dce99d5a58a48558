/*
 * Reads an XML table of training rows into a dictionary keyed by each row's ID and looks rows up
 * by that key. Load must run before GetConfigElementByID, which returns null for any ID that Load
 * has not stored.
 */
using System.Collections.Generic;
using System.Security;
using System;

public class HeadShotTrainingConfig : ConfigBase
{
    public Dictionary<int, HeadShotTrainingObject> _dictHeadShotTrainingObject = new Dictionary<int, HeadShotTrainingObject>();

	public HeadShotTrainingConfig() 
	{
	}

    /// <summary>
    /// Returns false when the root tag is not "Items" or the root has no child nodes; otherwise it
    /// parses every child. A child missing any of the four attributes makes int.Parse throw, and
    /// rows parsed before it stay in the dictionary.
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
                HeadShotTrainingObject o = new HeadShotTrainingObject();
                o.ID = int.Parse(node.Attribute("ID"));
                o.ItemID = int.Parse(node.Attribute("ItemID"));
                o.Amount = int.Parse(node.Attribute("Amount"));
                o.Time = int.Parse(node.Attribute("Time"));
                // Uses indexer assignment rather than Add, so a repeated ID replaces the earlier
                // row instead of throwing.
                _dictHeadShotTrainingObject[o.ID] = o;
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    public HeadShotTrainingObject GetConfigElementByID(int id)
    {
        HeadShotTrainingObject value = null;
        _dictHeadShotTrainingObject.TryGetValue(id, out value);
        return value;
    }

    public class HeadShotTrainingObject
    {
        private int _id;
        private int _itemid;
        private int _amount;
        private int _time;

        public HeadShotTrainingObject() { }


        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public int ItemID
        {
            get { return _itemid; }
            set { _itemid = value; }
        }

        public int Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        public int Time
        {
            get { return _time; }
            set { _time = value; }
        }
    }
}
