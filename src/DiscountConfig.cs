/*
 * Reads discount offers from the children of an "Items" element into a dictionary keyed by ID, and
 * looks them up by ID. Only ID and Price are parsed as integers. ItemID, ItemNumber, LilimitTime
 * and RealReward stay as raw strings for callers to interpret, and Name comes from the Language
 * table.
 */
using System.Collections.Generic;
using System.Security;

/// <summary>
/// Config
/// </summary>
public class DiscountConfig : ConfigBase
{
    /// <summary>
    /// Filled by Load. Duplicate IDs keep the last node, and nothing is removed between loads.
    /// </summary>
    public Dictionary<int, DiscountObject> _dictDiscountObject = new Dictionary<int, DiscountObject>();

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
                DiscountObject tmpObject = new DiscountObject();
                tmpObject.ID = int.Parse(node.Attribute("ID"));
                tmpObject.Name = Language.Instance.GetWord(this.GetType().ToString(), "Name", tmpObject.ID);
                tmpObject.Icon = node.Attribute("Icon");
                // Stored unparsed, so a malformed value here does not stop Load. It surfaces only
                // where the string is later read.
                tmpObject.ItemID = node.Attribute("ItemID");
                tmpObject.ItemNumber = node.Attribute("ItemNumber");
                tmpObject.LilimitTime = node.Attribute("LilimitTime");
                tmpObject.RealReward = node.Attribute("RealReward");
                // Price is parsed last. A bad Price throws after the other fields were read, and
                // that node is not stored.
                tmpObject.Price = int.Parse(node.Attribute("Price"));
                _dictDiscountObject[tmpObject.ID] = tmpObject;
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
    /// Returns null when no offer has this ID.
    /// </summary>
    public DiscountObject GetConfigElementByID(int id)
    {
        DiscountObject rst = null;
        _dictDiscountObject.TryGetValue(id, out rst);
        return rst;
    }
    #endregion

    #region Object 
    public class DiscountObject
    {
        private int _id;
        private string _name;
        private string _icon;
        private string _itemid;
        private string _itemnumber;
        private string _lilimittime;
        private int _price;
        /// <summary>
        /// Public field that Load sets alongside the properties.
        /// </summary>
        public string RealReward;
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
        public string ItemID
        {
            get { return _itemid; }
            set { _itemid = value; }
        }
        public string ItemNumber
        {
            get { return _itemnumber; }
            set { _itemnumber = value; }
        }
        public string LilimitTime
        {
            get { return _lilimittime; }
            set { _lilimittime = value; }
        }
        public int Price
        {
            get { return _price; }
            set { _price = value; }
        }
        #endregion
    }
        #endregion
}
