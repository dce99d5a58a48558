/*
 * Loads emotion entries from an "Items" element into a dictionary keyed by ID. Name is localized
 * through the Language table, Type and P are parsed, and Function and Last stay as attribute
 * strings.
 */
using System.Collections.Generic;
using System.Security;

/// <summary>
/// Config
/// </summary>
public class EmotionConfig : ConfigBase
{
    /// <summary>
    /// Keyed by ID. A later node with the same ID wins, and Load only adds entries.
    /// </summary>
    public Dictionary<int, EmotionObject> _dictEmotionObject = new Dictionary<int, EmotionObject>();

    /// <summary>
    /// Returns false for a root tag other than "Items" or for a childless root. A parse failure
    /// inside a node throws and leaves the nodes before it stored.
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
                EmotionObject tmpObject = new EmotionObject();
                tmpObject.ID = int.Parse(node.Attribute("ID"));
                tmpObject.Name = Language.Instance.GetWord(this.GetType().ToString(), "Name", tmpObject.ID);
                tmpObject.Icon = node.Attribute("Icon");
                // Type must be an integer attribute, and a missing one throws.
                tmpObject.Type = int.Parse(node.Attribute("Type"));
                // Function and Last are copied as text, so their format is checked only by the
                // code that reads them.
                tmpObject.Function = node.Attribute("Function");
                tmpObject.Last = node.Attribute("Last");
                // float.Parse uses the invariant culture's decimal separator, a point.
                tmpObject.P = float.Parse(node.Attribute("P"), System.Globalization.CultureInfo.InvariantCulture);
                _dictEmotionObject[tmpObject.ID] = tmpObject;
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
    /// Returns null for an ID that was not loaded.
    /// </summary>
    public EmotionObject GetConfigElementByID(int id)
    {
        EmotionObject rst = null;
        _dictEmotionObject.TryGetValue(id, out rst);
        return rst;
    }
    #endregion

    #region Object 
    public class EmotionObject
    {
        private int _id;
        private string _name;
        private string _icon;
        private int _type;
        private string _function;
        private string _last;
        private float _p;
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
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }
        public string Function
        {
            get { return _function; }
            set { _function = value; }
        }
        public string Last
        {
            get { return _last; }
            set { _last = value; }
        }
        public float P
        {
            get { return _p; }
            set { _p = value; }
        }
        #endregion
    }
        #endregion
}
