/*
 * Loads location-area rows from an XML "Items" element into two collections: a dictionary keyed by
 * AreaID for lookup and a list that keeps every row in document order. GetConfigElementByID
 * returns null for an unknown AreaID.
 */
using System.Collections.Generic;
using System.Security;
using System;

public class LocationAreaConfig : ConfigBase
{
    public Dictionary<int, LocationAreaObject> _dictLocationAreaObject = new Dictionary<int, LocationAreaObject>();
    public List<LocationAreaObject> _listLocationAreaObject = new List<LocationAreaObject>();

	public LocationAreaConfig() 
	{
	}

    /// <summary>
    /// Returns false for a wrong root tag or a root without children. A node lacking AreaID,
    /// LocationID or Belong makes int.Parse throw partway through the loop.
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
                LocationAreaObject o = new LocationAreaObject();
                o.AreaID = int.Parse(node.Attribute("AreaID"));
                o.LocationID = int.Parse(node.Attribute("LocationID"));
                o.Belong = int.Parse(node.Attribute("Belong"));
                // The two collections can differ: a repeated AreaID replaces the dictionary entry,
                // but the list still receives both rows, so iterating the list can show an area
                // twice.
                _dictLocationAreaObject[o.AreaID] = o;
                _listLocationAreaObject.Add(o);
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    public LocationAreaObject GetConfigElementByID(int id)
    {
        LocationAreaObject value = null;
        _dictLocationAreaObject.TryGetValue(id, out value);
        return value;
    }

    public class LocationAreaObject
    {
        private int _areaid;
        private int _locationid;
        private int _belong;

        public LocationAreaObject() { }

        public int AreaID
        {
            get { return _areaid; }
            set { _areaid = value; }
        }

        public int LocationID
        {
            get { return _locationid; }
            set { _locationid = value; }
        }

        public int Belong
        {
            get { return _belong; }
            set { _belong = value; }
        }
    }
}
