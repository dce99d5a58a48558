/*
 * Builds a table of achievement groups from the children of an "Items" element, keyed by ID, and
 * serves lookups from it. Load must run before GetConfigElementByID. Names come from the Language
 * table rather than from the node, and BonusMorale holds one parsed value per level.
 */
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;


/// <summary>
/// Config
/// </summary>
public class AchievementGroupConfig : ConfigBase
{
    /// <summary>
    /// Filled by Load and keyed by ID. A later node with the same ID replaces the earlier one, and
    /// entries are never removed, so a second Load merges into the first.
    /// </summary>
    public Dictionary<int, AchievementGroupObject> _dictAchievementGroupObject = new Dictionary<int, AchievementGroupObject>();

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
                AchievementGroupObject tmpObject = new AchievementGroupObject();
                tmpObject.ID = int.Parse( node.Attribute( "ID"));
                // The name is fetched from Language using this config's type name, the field
                // "Name" and the parsed ID, so ID must be set first.
                tmpObject.Name = Language.Instance.GetWord(this.GetType().ToString(), "Name", tmpObject.ID);
                tmpObject.Icon = node.Attribute( "Icon");
                tmpObject.MaxLevel = int.Parse( node.Attribute( "MaxLevel"));
                // The array is sized before parsing so that each comma-separated value lands at
                // its level index. With MaxLevel 3 and "5,10" the result is {5, 10, 0}, and the
                // list may not hold more values than MaxLevel.
                tmpObject.BonusMorale = new int[tmpObject.MaxLevel];
                string[] splitData = node.Attribute( "BonusMorale").Split(',');
                for (int i = 0; i < splitData.Length; i++  )
                {
                    tmpObject.BonusMorale[i] = int.Parse(splitData[i]);
                }
                _dictAchievementGroupObject[tmpObject.ID] = tmpObject;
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
    /// Returns null when the ID was not loaded.
    /// </summary>
    public AchievementGroupObject GetConfigElementByID(int id)
    {
        AchievementGroupObject rst = null;
        _dictAchievementGroupObject.TryGetValue(id, out rst);
        return rst;
    }
    #endregion

    #region Object 
    public class AchievementGroupObject
    {
        private int _id;
        private string _name;
        private string _icon;
        private int _maxlevel;
        private int[] _bonusmorale;

        #region Set&Get
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }
        public int MaxLevel
        {
            get { return _maxlevel; }
            set { _maxlevel = value; }
        }
        public int[] BonusMorale
        {
            get { return _bonusmorale; }
            set { _bonusmorale = value; }
        }
        #endregion
    }
        #endregion
}
