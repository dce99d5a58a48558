/*
 * Loads population rows keyed by ID, each with a Hunger value, and records the last row's Hunger
 * and ID as MaxHunger and MaxLevel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security;

public class PopulationConfig : ConfigBase
{

    public class PopulationObject
    {
        private int _id;
        private string _state;
        private float _hunger;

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

        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        public float Hunger
        {
            get
            {
                return _hunger;
            }
            set
            {
                _hunger = value;
            }
        }

    }

    public Dictionary<int, PopulationObject> _dictPopulationObject = new Dictionary<int, PopulationObject>();
    /// <summary>
    /// Every row overwrites both values, so they hold the last row in document order and equal the
    /// highest values only if rows are listed in ascending order. Both stay 0 until Load runs.
    /// </summary>
    public float MaxHunger = 0;
    public int MaxLevel = 0;
    public PopulationConfig()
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
                PopulationObject po = new PopulationObject();
                po.ID = int.Parse(e.Attribute("ID"));
                // Parsed with the invariant culture, so "0.5" reads the same under every locale;
                // State is never read from XML and stays null.
                po.Hunger = float.Parse(e.Attribute("Hunger"), System.Globalization.CultureInfo.InvariantCulture);
                MaxHunger = po.Hunger;
                MaxLevel = po.ID;
                _dictPopulationObject[po.ID] = po;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns null for an ID that was not loaded.
    /// </summary>
    public PopulationObject GetConfigElementByID(int id)
    {
        PopulationObject _go = null;
        _dictPopulationObject.TryGetValue(id, out _go);
        return _go;
    }

}
