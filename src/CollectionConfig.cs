/*
 * Turns each child of an "Items" element into a collection entry keyed by ID. Name and Desc are
 * taken from the Language table, and the numeric fields are parsed from attributes.
 * GetConfigElementByID reads the filled dictionary and returns null for IDs it lacks.
 */
using System.Collections.Generic;
using System.Security;

/// <summary>
/// Config
/// </summary>
public class CollectionConfig : ConfigBase
{
    /// <summary>
    /// Filled only by Load. Later nodes overwrite earlier ones with the same ID.
    /// </summary>
    public Dictionary<int, CollectionObject> _dictCollectionObject = new Dictionary<int, CollectionObject>();

    /// <summary>
    /// Returns false for a wrong root tag or a root with no children.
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
                CollectionObject tmpObject = new CollectionObject();
                tmpObject.ID = int.Parse(node.Attribute("ID"));
                // Name and Desc are looked up by this type's name, the field name and the ID, so a
                // node needs no Name or Desc attribute.
                tmpObject.Name = Language.Instance.GetWord(this.GetType().ToString(), "Name", tmpObject.ID);
                tmpObject.Icon = node.Attribute("Icon");
                tmpObject.Type = int.Parse(node.Attribute("Type"));
                tmpObject.Desc = Language.Instance.GetWord(this.GetType().ToString(), "Desc", tmpObject.ID);
                tmpObject.Rare = int.Parse(node.Attribute("Rare"));
                // Rare, RareInt and Value each need a parseable integer attribute. A missing one
                // makes Attribute return null and int.Parse throw, which ends Load part-way with
                // the earlier nodes already stored.
                tmpObject.RareInt = int.Parse(node.Attribute("RareInt"));
                // The attribute is "Value", while the property is the lower-case value.
                tmpObject.value = int.Parse(node.Attribute("Value"));
                _dictCollectionObject[tmpObject.ID] = tmpObject;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    #region Functions

    public CollectionObject GetConfigElementByID(int id)
    {
        CollectionObject rst = null;
        _dictCollectionObject.TryGetValue(id, out rst);
        return rst;
    }
    #endregion

    #region Object 
    public class CollectionObject
    {
        private int _id;
        private string _name;
        private string _icon;
        private int _type;
        private string _desc;
        private int _rare;
        private int _rareint;
        private int _value;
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
        public string Desc
        {
            get { return _desc; }
            set { _desc = value; }
        }
        public int Rare
        {
            get { return _rare; }
            set { _rare = value; }
        }
        public int RareInt
        {
            get { return _rareint; }
            set { _rareint = value; }
        }
        public int value
        {
            get { return _value; }
            set { _value = value; }
        }
        #endregion
    }
        #endregion
}
