/*
 * Reads armed helicopter stats from the children of an "Items" element into a dictionary keyed by
 * ID, and hands entries out by ID. Each integer attribute goes through int.Parse, so a missing or
 * malformed value throws out of Load instead of returning false.
 */
using System.Collections.Generic;
using System.Security;

/// <summary>
/// Config
/// </summary>
public class ArmedHelicopterConfig : ConfigBase
{
    /// <summary>
    /// Keyed by ID. Duplicate IDs keep the last node read, and Load adds to whatever is already
    /// here.
    /// </summary>
    public Dictionary<int, ArmedHelicopterObject> _dictArmedHelicopterObject = new Dictionary<int, ArmedHelicopterObject>();

    /// <summary>
    /// Returns false without touching the dictionary when the root tag is not "Items" or the root
    /// has no children.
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
                ArmedHelicopterObject tmpObject = new ArmedHelicopterObject();
                tmpObject.ID = int.Parse(node.Attribute("ID"));
                tmpObject.Atk = int.Parse(node.Attribute("Atk"));
                tmpObject.MaxOil = int.Parse(node.Attribute("MaxOil"));
                tmpObject.ReadyTime = int.Parse(node.Attribute("ReadyTime"));
                // float.Parse uses the invariant culture, so "1.5" reads the same where the
                // separator is a comma.
                tmpObject.MonsterPara = float.Parse(node.Attribute("MonsterPara"), System.Globalization.CultureInfo.InvariantCulture);
                // The node is stored only after all five attributes parse, so a node with a bad
                // value is never partly stored.
                _dictArmedHelicopterObject[tmpObject.ID] = tmpObject;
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
    /// Returns null for an unknown ID, so callers check the result before use.
    /// </summary>
    public ArmedHelicopterObject GetConfigElementByID(int id)
    {
        ArmedHelicopterObject rst = null;
        _dictArmedHelicopterObject.TryGetValue(id, out rst);
        return rst;
    }
    #endregion

    #region Object 
    public class ArmedHelicopterObject
    {
        private int _id;
        private int _atk;
        private int _maxoil;
        private int _readytime;
        private float _monsterpara;

        #region Set&Get
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public int Atk
        {
            get { return _atk; }
            set { _atk = value; }
        }
        public int MaxOil
        {
            get { return _maxoil; }
            set { _maxoil = value; }
        }
        public int ReadyTime
        {
            get { return _readytime; }
            set { _readytime = value; }
        }
        public float MonsterPara
        {
            get { return _monsterpara; }
            set { _monsterpara = value; }
        }
        #endregion
    }
        #endregion
}
