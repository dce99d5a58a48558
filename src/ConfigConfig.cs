/*
 * Holds general parameters as raw strings keyed by Id, read from an "Items" element. Callers parse
 * the strings themselves, and ValueData substitutes a fixed fallback for missing ids.
 */
using System.Collections.Generic;
using System.Security;

/// <summary>
/// Config
/// </summary>
public class ConfigConfig : ConfigBase
{
    /// <summary>
    /// Keyed by the "Id" attribute (not "ID"). Later duplicates win.
    /// </summary>
    public Dictionary<int, ConfigObject> _dictConfigObject = new Dictionary<int, ConfigObject>();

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
                ConfigObject tmpObject = new ConfigObject();
                tmpObject.Id = int.Parse(node.Attribute("Id"));
                // Kept as text so the caller decides how to read it. A missing attribute stores
                // null.
                tmpObject.ParamValue = node.Attribute("ParamValue");
                _dictConfigObject[tmpObject.Id] = tmpObject;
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
    /// Returns null for an unknown id, unlike ValueData.
    /// </summary>
    public ConfigObject GetElemetByID(int id)
    {
        ConfigObject rst = null;
        _dictConfigObject.TryGetValue(id, out rst);
        return rst;
    }

    /// <summary>
    /// 获取参数，获取失败时返回默认值0.01
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string ValueData(int id)
    {
        ConfigObject rst = null;
        if (_dictConfigObject.TryGetValue(id, out rst))
        {
            // A stored null ParamValue comes back as null. Only an absent id yields the fallback.
            return rst.ParamValue;
        }
        return "0.01";
    }

    #endregion

    #region Object 
    public class ConfigObject
    {
        private int _id;
        private string _paramvalue;

        #region Set&Get
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string ParamValue
        {
            get { return _paramvalue; }
            set { _paramvalue = value; }
        }
        #endregion
    }
        #endregion
}
