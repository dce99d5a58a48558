/*
 * Loads zone entries from an Items SecurityElement into a dictionary keyed by ID, and looks
 * entries up by ID. Each name comes from Language, using this class's type name, the Name field
 * and the ID.
 */
using System.Collections.Generic;
using System.Security;
/// <summary>
/// Zone config.
/// </summary>
public class ZoneConfig : ConfigBase
{
    public class ZoneObject
    {
        private int _id;
        private string _name;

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
    
    }

    public Dictionary<int, ZoneObject> _dictZoneObject = new Dictionary<int, ZoneObject>();
	public ZoneConfig(){}

    public override bool Load(SecurityElement element)
    {
        if (element.Tag != "Items") return false;
        if (element.Children != null)
        {
            foreach (SecurityElement item in element.Children)
            {
                ZoneObject zoneObject = new ZoneObject();

                // int.Parse throws on a missing or non-numeric ID attribute, and a repeated ID
                // overwrites the earlier entry.
                zoneObject.ID = int.Parse(item.Attribute("ID"));
                zoneObject.Name = Language.Instance.GetWord(GetType().ToString(), "Name", zoneObject.ID);

                _dictZoneObject[zoneObject.ID] = zoneObject;
            }
        }
        else return false;
        return true;
    }


    public ZoneObject GetConfigElementByID(int id)
    {
        ZoneObject result = null;
        // An unknown ID returns null instead of throwing.
        _dictZoneObject.TryGetValue(id, out result);
        return result;
    }

}
