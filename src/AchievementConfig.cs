/*
 * Loads achievement definitions from an XML-style element tree into a dictionary keyed by ID and
 * serves lookups from it. Load reads each child of an Items element into an AchievementObject.
 * Numbers come from the child's attributes. Name and Desc come from Language, looked up by this
 * class's type name, the field name and the ID. GetConfigElementByID reads only what Load stored,
 * so it finds nothing before a successful Load.
 */
using System.Security;

public class AchievementConfig : ConfigBase

{
    /// <summary>
    /// One achievement row. Load sets every property: Name and Desc from Language, the rest from
    /// the element's attributes.
    /// </summary>
    public class AchievementObject
    {
        public string Name;

        

        private int _id;

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _desc;

        public string Desc
        {
            get { return _desc; }
            set { _desc = value; }
        }

        private byte _type;

        public byte Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private byte _level;

        public byte Level
        {
            get { return _level; }
            set { _level = value; }
        }

        private byte _requiretype;

        public byte RequireType
        {
            get { return _requiretype; }
            set { _requiretype = value; }
        }

        private string _requirepara;

        public string RequirePara
        {
            get { return _requirepara; }
            set { _requirepara = value; }
        }

        private int _front;

        public int Front
        {
            get { return _front; }
            set { _front = value; }
        }

        private int _morale;

        public int Morale
        {
            get { return _morale; }
            set { _morale = value; }
        }
    }

    /// <summary>
    /// Load fills this and GetConfigElementByID reads it. Load never clears it, so a repeated ID,
    /// within one load or across loads, overwrites the earlier entry.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, AchievementObject> _dictAchievementObject = new System.Collections.Generic.Dictionary<int, AchievementObject>();

    /// <summary>
    /// Loads nothing and returns false when the root tag is not Items or the root has no children.
    /// Otherwise it returns true.
    /// </summary>
    public override bool Load(SecurityElement element)
    {
        if (element.Tag != "Items")
        {
            return false;
        }

        if (element.Children == null)
        {
            return false;
        }

        foreach (SecurityElement childEle in element.Children)
        {
            var _achievementObj = new AchievementObject();

            // A missing or non-numeric ID, Type, Level, RequireType, Front or Morale attribute
            // makes Parse throw. Rows stored before it stay in the dictionary.
            _achievementObj.ID = int.Parse(childEle.Attribute("ID"));
            _achievementObj.Desc = Language.Instance.GetWord(this.GetType().ToString(), "Desc", _achievementObj.ID);
            _achievementObj.Name = Language.Instance.GetWord(this.GetType().ToString(), "Name", _achievementObj.ID);
            _achievementObj.Type = byte.Parse(childEle.Attribute("Type"));
            _achievementObj.Level= byte.Parse(childEle.Attribute("Level"));
            _achievementObj.RequireType = byte.Parse(childEle.Attribute("RequireType"));
            _achievementObj.RequirePara = childEle.Attribute("RequirePara");
            // A missing or empty RequirePara is logged and stored as an empty string, so rows from
            // this load never hold null here.
            if (string.IsNullOrEmpty(_achievementObj.RequirePara))
            {
                UnityEngine.Debug.Log("_achievementObj.RequirePara=null");
                _achievementObj.RequirePara = string.Empty;
            }
            _achievementObj.Front = int.Parse(childEle.Attribute("Front"));
            _achievementObj.Morale = int.Parse(childEle.Attribute("Morale"));
            _dictAchievementObject[_achievementObj.ID] = _achievementObj;
        }

        return true;
    }

    /// <summary>
    /// Returns null for an unknown ID instead of throwing.
    /// </summary>
    public AchievementObject GetConfigElementByID(int id)
    {
        AchievementObject obj = null;
        _dictAchievementObject.TryGetValue(id, out obj);
        return obj;
    }

}
