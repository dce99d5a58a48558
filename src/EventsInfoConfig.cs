/*
 * Loads event records from an "Items" element into a dictionary keyed by ID, and looks them up by
 * ID. Each record keeps a numeric Tpye and a BattleField string. IsBatleEvent derives from that
 * string whether it holds a positive number.
 */
using System.Collections.Generic;
using System.Security;

/// <summary>
/// Config
/// </summary>
public class EventsInfoConfig : ConfigBase
{
    /// <summary>
    /// Keyed by ID. Later duplicates replace earlier ones, and Load never clears the dictionary.
    /// </summary>
    public Dictionary<int, EventsInfoObject> _dictEventsInfoObject = new Dictionary<int, EventsInfoObject>();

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
                EventsInfoObject tmpObject = new EventsInfoObject();
                tmpObject.ID = int.Parse(node.Attribute("ID"));
                tmpObject.Tpye = int.Parse(node.Attribute("Tpye"));
                // Stored unparsed, so empty or non-numeric values still load. IsBatleEvent
                // interprets the string.
                tmpObject.BattleField = node.Attribute("BattleField");
                _dictEventsInfoObject[tmpObject.ID] = tmpObject;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    #region Functions

    /// <summary>
    /// Returns null for an ID not in the table.
    /// </summary>
    public EventsInfoObject GetConfigElementByID(int id)
    {
        EventsInfoObject rst = null;
        _dictEventsInfoObject.TryGetValue(id, out rst);
        return rst;
    }
    #endregion

    #region Object 
    public class EventsInfoObject
    {
        private int _id;
        private int _tpye;
        private int _location;
        private string _battleField;
        /// <summary>
        /// 事件ID
        /// </summary>
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public int Tpye
        {
            get { return _tpye; }
            set { _tpye = value; }
        }
        public int Location
        {
            get { return _location; }
            set { _location = value; }
        }
        /// <summary>
        /// 战斗的话，map的id
        /// </summary>
        public string BattleField
        {
            get { return _battleField; }
            set { _battleField = value; }
        }

        /// <summary>
        /// 属否是战斗事件
        /// </summary>
        public bool IsBatleEvent
        {
            get
            {
                // True only when BattleField parses as a positive integer. "12" gives true, while
                // "0", "-3", "abc", an empty string or null give false.
                if (!string.IsNullOrEmpty(_battleField))
                {
                    int bId = 0;
                    if (int.TryParse(_battleField, out bId) && bId > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
        #endregion
}
