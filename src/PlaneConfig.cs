/*
 * Loads plane rows keyed by ID and keeps their Config text; the row with ID 9 is also read into
 * the MinX and MaxX bounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security;

public class PlaneConfig : ConfigBase
{

    public class PlaneObject
    {
        private int _id;
        private string _desc;
        private string _config;

        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Desc
        {
            get
            {
                return _desc;
            }
            set
            {
                _desc = value;
            }
        }

        public string Config
        {
            get
            {
                return _config;
            }
            set
            {
                _config = value;
            }
        }

    }

    public Dictionary<int, PlaneObject> _dictPlaneObject = new Dictionary<int, PlaneObject>();
    /// <summary>
    /// Both bounds stay 1 until a row with ID 9 is loaded.
    /// </summary>
    public float MaxX = 1;
    public float MinX = 1;
    public PlaneConfig()
    {
    }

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
                PlaneObject po = new PlaneObject();
                po.ID = int.Parse(e.Attribute("ID"));
                po.Config = e.Attribute("Config");
                _dictPlaneObject[po.ID] = po;
                if (po.ID == 9)
                {
                    // The Config for ID 9 is "min,max" in whole numbers, so "-5,5" gives MinX -5
                    // and MaxX 5; a decimal such as "2.5" makes int.Parse throw.
                    string[] str = po.Config.Split(',');
                    MinX = int.Parse(str[0]);
                    MaxX = int.Parse(str[1]);
                }
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the Config string rather than the row. The id must already be loaded, because the
    /// TryGetValue result is used without a null check and an unknown id throws
    /// NullReferenceException.
    /// </summary>
    public string GetConfigElementByID(int id)
    {
        PlaneObject _go = null;
        _dictPlaneObject.TryGetValue(id, out _go);
        return _go.Config;
    }

}
