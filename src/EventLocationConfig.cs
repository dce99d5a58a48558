/*
 * Stores event locations keyed by ID, each a point (X, Y) with a Radius, read from an "Items"
 * element, and returns them by ID.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Security;

/// <summary>
/// Config
/// </summary>
public class EventLocationConfig : ConfigBase
{
    /// <summary>
    /// Keyed by ID. Duplicates keep the last node read, and repeated Load calls merge.
    /// </summary>
    public Dictionary<int, EventLocationObject> _dictEventLocationObject = new Dictionary<int, EventLocationObject>();

    /// <summary>
    /// Requires an "Items" root with children. X, Y and Radius are invariant-culture floats and
    /// throw when missing.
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
                EventLocationObject tmpObject = new EventLocationObject();
                tmpObject.ID = int.Parse(node.Attribute("ID"));
                // The invariant culture reads "3.5" as 3.5 whatever the device's locale.
                tmpObject.X = float.Parse(node.Attribute("X"), CultureInfo.InvariantCulture);
                tmpObject.Y = float.Parse(node.Attribute("Y"), CultureInfo.InvariantCulture);
                tmpObject.Radius = float.Parse(node.Attribute("Radius"), CultureInfo.InvariantCulture);
                // The entry is added after all four parses, so a node with a bad coordinate is
                // never partly stored.
                _dictEventLocationObject[tmpObject.ID] = tmpObject;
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
    /// Returns null for an ID with no location.
    /// </summary>
    public EventLocationObject GetConfigElementByID(int id)
    {
        EventLocationObject rst = null;
        _dictEventLocationObject.TryGetValue(id, out rst);
        return rst;
    }
    #endregion

    #region Object 
    public class EventLocationObject
    {
        private int _id;
        private float _x;
        private float _y;
        private float _radius;
        #region Set&Get
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public float X
        {
            get { return _x; }
            set { _x = value; }
        }
        public float Y
        {
            get { return _y; }
            set { _y = value; }
        }
        public float Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }
        #endregion
    }
        #endregion
}
