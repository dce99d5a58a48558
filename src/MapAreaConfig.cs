/*
 * Reads map areas from an XML "Items" element into a dictionary keyed by Id. Load sets Id, Type,
 * Location, Number, Desc, Pic1, Pic2 and Wild from attributes and Name from Language.Instance;
 * Load assigns no other property of MapAreaObject. Lookups go through GetConfigElementByID, which
 * returns null for an unknown Id.
 */
using System.Collections.Generic;
using System.Security;
using System;

public class MapAreaConfig : ConfigBase
{
    public Dictionary<int, MapAreaObject> _dictMapAreaObject = new Dictionary<int, MapAreaObject>();

    public MapAreaConfig()
    {
    }

    /// <summary>
    /// Returns false for a wrong root tag or a root without children. Otherwise a repeated Id
    /// replaces the earlier area without error.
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
                MapAreaObject o = new MapAreaObject();
                o.Id = int.Parse(node.Attribute("Id"));
                // Name needs o.Id, so this line must follow the Id parse. It is looked up under
                // this object's runtime type name.
                o.Name = Language.Instance.GetWord(GetType().ToString(), "Name", o.Id);
                o.Type = int.Parse(node.Attribute("Type"));
                o.Location = int.Parse(node.Attribute("Location"));
                o.Number = int.Parse(node.Attribute("Number"));
                // Unlike Name, Desc is the raw attribute string and does not go through
                // Language.Instance. It is null when the attribute is absent.
                o.Desc = node.Attribute("Desc");
                o.Pic1 = node.Attribute("Pic1");
                o.Pic2 = node.Attribute("Pic2");
                // Wild is true for any positive integer; 0 or a negative value gives false, and a
                // non-numeric value throws.
                o.Wild = int.Parse(node.Attribute("Wild")) > 0;
                _dictMapAreaObject[o.Id] = o;
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    public MapAreaObject GetConfigElementByID(int id)
    {
        MapAreaObject value = null;
        _dictMapAreaObject.TryGetValue(id, out value);
        return value;
    }

    /// <summary>
    /// Plain data holder whose string properties stay null and numeric ones zero until something
    /// assigns them.
    /// </summary>
    public class MapAreaObject
    {
        private int _id;
        private string _name;
        private int _type;
        private int _location;
        private int _number;
        private string _firststage;
        private string _dailystage;
        private string _dailystageprison;
        private string _dailystagetown;
        private string _refreshtime;
        private string _desc;
        private string _pic1;
        private string _pic2;
        private int _resamount;
        private float _initialfc;
        public bool Wild;

        public MapAreaObject() { }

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

        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public int Location
        {
            get { return _location; }
            set { _location = value; }
        }

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public string FirstStage
        {
            get { return _firststage; }
            set { _firststage = value; }
        }

        public string DailyStage
        {
            get { return _dailystage; }
            set { _dailystage = value; }
        }

        public string DailyStagePrison
        {
            get { return _dailystageprison; }
            set { _dailystageprison = value; }
        }

        public string DailyStageTown
        {
            get { return _dailystagetown; }
            set { _dailystagetown = value; }
        }

        public string RefreshTime
        {
            get { return _refreshtime; }
            set { _refreshtime = value; }
        }

        public string Desc
        {
            get { return _desc; }
            set { _desc = value; }
        }

        public string Pic1
        {
            get { return _pic1; }
            set { _pic1 = value; }
        }

        public string Pic2
        {
            get { return _pic2; }
            set { _pic2 = value; }
        }

        public int ResAmount
        {
            get { return _resamount; }
            set { _resamount = value; }
        }

        public float InitialFC
        {
            get { return _initialfc; }
            set { _initialfc = value; }
        }
    }
}
