/*
 * Builds the item table from an XML element whose children each describe one item, storing each
 * under its Id. Numeric and icon fields come from the node's attributes, while Name and Desc come
 * from Language.Instance, looked up by this class's type name, the field key and the item Id.
 * Callers fetch entries with GetConfigElementByID once Load has returned true, and get null for an
 * unknown Id.
 */
using System.Collections.Generic;
using System.Security;
using System;

public class ItemConfig : ConfigBase
{
    public Dictionary<int, ItemObject> _dictItemObject = new Dictionary<int, ItemObject>();

	public ItemConfig() 
	{
	}

    /// <summary>
    /// Returns false for any root other than "Items" and for a root with no children. The
    /// dictionary is never cleared here, so a second Load merges into the first and keeps its
    /// entries.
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
                ItemObject o = new ItemObject();
                o.Id = int.Parse(node.Attribute("Id"));
                // The text lookup passes o.Id, so it must stay after the Id is parsed. GetType()
                // returns the runtime type, so a subclass would look up its words under its own
                // name.
                o.Name = Language.Instance.GetWord(GetType().ToString(), "Name", o.Id);
                o.Icon = node.Attribute("Icon");
                o.Desc = Language.Instance.GetWord(GetType().ToString(), "Desc", o.Id);
                o.Type = int.Parse(node.Attribute("Type"));
                o.FuncType = int.Parse(node.Attribute("FuncType"));
                o.Function = node.Attribute("Function");
                o.Price = int.Parse(node.Attribute("Price"));
                o.StoreLimit = int.Parse(node.Attribute("StoreLimit"));
                o.Rank = int.Parse(node.Attribute("Rank"));
                // A later node with the same Id overwrites the earlier one instead of throwing.
                _dictItemObject[o.Id] = o;
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    public ItemObject GetConfigElementByID(int id)
    {
        ItemObject value = null;
        _dictItemObject.TryGetValue(id, out value);
        return value;
    }

    public class ItemObject
    {
        private int _id;
        private string _name;
        private string _icon;
        private string _desc;
        private int _type;
        private int _functype;
        private string _function;
        private int _price;
        private int _storelimit;

        public int Rank;

        public ItemObject() { }

        public int Id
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

        public string Desc
        {
            get { return _desc; }
            set { _desc = value; }
        }

        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public int FuncType
        {
            get { return _functype; }
            set { _functype = value; }
        }

        public string Function
        {
            get { return _function; }
            set { _function = value; }
        }

        public int Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public int StoreLimit
        {
            get { return _storelimit; }
            set { _storelimit = value; }
        }
    }
}
