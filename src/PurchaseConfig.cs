/*
 * Loads shop purchase rows into a table keyed by ID and looks them up by ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security;


public class PurchaseConfig : ConfigBase
{
    /// <summary>
    /// Plain public fields, each filled from the XML attribute of the same name.
    /// </summary>
    public class PurchaseObject
    {
        public int ID;
        public float Price;
        public float OriPrice;
        public int Oil;
        public string Icon;
        public int Limit;
        public int Pos;
        public int Priority;
        public int Switch;

    }
    public Dictionary<int, PurchaseObject> _dictPurchaseObject = new Dictionary<int, PurchaseObject>();

    public PurchaseConfig()
    {
    }

    /// <summary>
    /// Returns false for a tag other than "Items" or for no children. Every attribute except Icon
    /// is required, since a missing numeric attribute makes its Parse call throw.
    /// </summary>
    public override bool Load(SecurityElement element)
    {
        if (element.Tag != "Items")
        {
            return false;
        }

        if (null != element.Children)
        {
            foreach (SecurityElement e in element.Children)
            {
                PurchaseObject po = new PurchaseObject();
                po.ID = int.Parse(e.Attribute("ID"));
                // No format provider is passed, so the prices are read with the current culture's
                // decimal separator.
                po.Price = float.Parse(e.Attribute("Price"));
                po.OriPrice = float.Parse(e.Attribute("OriPrice"));
                po.Oil = int.Parse(e.Attribute("Oil"));
                po.Icon = e.Attribute("Icon");
                po.Limit = int.Parse(e.Attribute("Limit"));
                po.Pos = int.Parse(e.Attribute("Pos"));
                po.Priority = int.Parse(e.Attribute("Priority"));
                po.Switch = int.Parse(e.Attribute("Switch"));
                // A repeated ID replaces the earlier row.
                _dictPurchaseObject[po.ID] = po;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns null when the ID was not loaded.
    /// </summary>
    public PurchaseObject GetConfigElementByID(int id)
    {
        PurchaseObject _go = null;
        _dictPurchaseObject.TryGetValue(id, out _go);
        return _go;
    }

}
