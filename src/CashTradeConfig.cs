/*
 * Loads per-day trade rates from an "Items" element into a dictionary keyed by Day, and looks them
 * up by that day number.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Security;

/// <summary>
/// Config
/// </summary>
public class CashTradeConfig : ConfigBase
{
    /// <summary>
    /// Keyed by Day, not by an ID attribute. Two nodes with the same Day leave only the last one.
    /// </summary>
    public Dictionary<int, CashTradeObject> _dictCashTradeObject = new Dictionary<int, CashTradeObject>();

    /// <summary>
    /// Returns false for a root tag other than "Items" or for a root without children. Parse
    /// failures inside a node throw instead.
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
                CashTradeObject tmpObject = new CashTradeObject();
                tmpObject.Day = int.Parse(node.Attribute("Day"));
                // double.Parse uses the invariant culture and throws on a missing or malformed rate.
                tmpObject.TradeRate = double.Parse(node.Attribute("TradeRate"), CultureInfo.InvariantCulture);
                _dictCashTradeObject[tmpObject.Day] = tmpObject;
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
    /// The id parameter is a Day value. An unloaded day returns null.
    /// </summary>
    public CashTradeObject GetConfigElementByID(int id)
    {
        CashTradeObject rst = null;
        _dictCashTradeObject.TryGetValue(id, out rst);
        return rst;
    }
    #endregion

    #region Object 
    public class CashTradeObject
    {
        private int _day;
        private double _traderate;

        #region Set&Get
        public int Day
        {
            get { return _day; }
            set { _day = value; }
        }
        public double TradeRate
        {
            get { return _traderate; }
            set { _traderate = value; }
        }
        #endregion
    }
        #endregion
}
