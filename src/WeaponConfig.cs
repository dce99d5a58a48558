/*
 * Loads weapon stats from the children of an "Items" config element into a dictionary keyed by Id.
 * Numeric attributes go through int.Parse or invariant-culture float.Parse, so a missing or
 * malformed attribute throws and stops the load part-way. Name alone comes from Language, looked
 * up by type name, "Name" and Id. StrRatio is kept as text and also split into the five-entry
 * StrengthenRatio array. Load returns false for a tag other than "Items" or when there are no
 * children, and a repeated Id replaces the earlier entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;
using System.Globalization;

public class WeaponConfig : ConfigBase 
{
    public class WeaponObject
    {
        private int _id;
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private int _type;
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }
        private int _weaponres;
        public int WeaponRes
        {
            get { return _weaponres; }
            set { _weaponres = value; }
        }
        private int _attack;
        public int Attack
        {
            get { return _attack; }
            set { _attack = value; }
        }
        private int _attackinc;
        public int AttackInc
        {
            get { return _attackinc; }
            set { _attackinc = value; }
        }
        public float AtkFix;
        private int _attackspeed;
        public int AttackSpeed
        {
            get { return _attackspeed; }
            set { _attackspeed = value; }
        }
        private int _attackspdinc;
        public int AttackSpdInc
        {
            get { return _attackspdinc; }
            set { _attackspdinc = value; }
        }
        private int _critical;
        public int Critical
        {
            get { return _critical; }
            set { _critical = value; }
        }
        private int _criticalinc;
        public int CriticalInc
        {
            get { return _criticalinc; }
            set { _criticalinc = value; }
        }
        private float _attackrange;
        public float AttackRange
        {
            get { return _attackrange; }
            set { _attackrange = value; }
        }
        private int _cartridge;
        public int Cartridge
        {
            get { return _cartridge; }
            set { _cartridge = value; }
        }
        private int _reloadtime;
        public int ReloadTime
        {
            get { return _reloadtime; }
            set { _reloadtime = value; }
        }
        private int _ammocost;
        public int AmmoCost
        {
            get { return _ammocost; }
            set { _ammocost = value; }
        }
        public float AmmoFix;
        private int _proitytype;
        public int ProityType
        {
            get { return _proitytype; }
            set { _proitytype = value; }
        }
        private float _explotionradius;
        public float ExplotionRadius
        {
            get { return _explotionradius; }
            set { _explotionradius = value; }
        }
        private float _averageamount;
        public float AverageAmount
        {
            get { return _averageamount; }
            set { _averageamount = value; }
        }
        private int _penetration;
        public int Penetration
        {
            get { return _penetration; }
            set { _penetration = value; }
        }
        /// <summary>
        /// Kept as the raw attribute string and not parsed; it is null when the attribute is
        /// absent.
        /// </summary>
        private string _nextweapon;
        public string NextWeapon
        {
            get { return _nextweapon; }
            set { _nextweapon = value; }
        }
        private int _stritem;
        public int StrItem
        {
            get { return _stritem; }
            set { _stritem = value; }
        }
        private int _reformitem;
        public int ReformItem
        {
            get { return _reformitem; }
            set { _reformitem = value; }
        }

        /// <summary>
        /// The comma-separated text as read from the attribute; StrengthenRatio holds its parsed
        /// form.
        /// </summary>
        private string _strRatio;
        public string StrRatio
        {
            get { return _strRatio; }
            set { _strRatio = value; }
        }

        /// <summary>
        /// Always five entries. Load fills each one from the matching comma-separated value of
        /// StrRatio, so "1,2,3,4,5" gives {1,2,3,4,5}. Values after the fifth are ignored, and
        /// fewer than five values make the indexing throw IndexOutOfRangeException.
        /// </summary>
        public int[] StrengthenRatio = new int[5];
    }
    public Dictionary<int, WeaponObject> _dictWeaponObject = new Dictionary<int, WeaponObject>();
	public WeaponConfig()
    {
    }
	public override bool Load(SecurityElement element)
	{
		if (element.Tag != @"Items")
             return false;
        if(element.Children != null)
        {
        foreach (SecurityElement item1 in element.Children)
        {
			 // A new object is made for each child, so every weapon gets its own StrengthenRatio
			 // array.
			 WeaponObject obj1 = new WeaponObject();
        	obj1.Id = int.Parse(item1.Attribute(@"Id"));
        	// Name is not read from the XML; Language supplies it from this class's type name, the
        	// "Name" field and the Id parsed on the line before.
        	obj1.Name = Language.Instance.GetWord(this.GetType().ToString(), "Name", obj1.Id);
        	obj1.Type = int.Parse(item1.Attribute(@"Type"));
        	obj1.WeaponRes = int.Parse(item1.Attribute(@"WeaponRes"));
        	obj1.Attack = int.Parse(item1.Attribute(@"Attack"));
        	obj1.AttackInc = int.Parse(item1.Attribute(@"AttackInc"));
        	// Float attributes use the invariant culture, so '.' is the decimal separator whatever
        	// the device locale.
        	obj1.AtkFix = float.Parse(item1.Attribute(@"AtkFix"), CultureInfo.InvariantCulture);
        	obj1.AttackSpeed = int.Parse(item1.Attribute(@"AttackSpeed"));
        	obj1.AttackSpdInc = int.Parse(item1.Attribute(@"AttackSpdInc"));
        	obj1.Critical = int.Parse(item1.Attribute(@"Critical"));
        	obj1.CriticalInc = int.Parse(item1.Attribute(@"CriticalInc"));
        	obj1.AttackRange = float.Parse(item1.Attribute(@"AttackRange"), CultureInfo.InvariantCulture);
        	obj1.Cartridge = int.Parse(item1.Attribute(@"Cartridge"));
        	obj1.ReloadTime = int.Parse(item1.Attribute(@"ReloadTime"));
        	obj1.AmmoCost = int.Parse(item1.Attribute(@"AmmoCost"));
        	obj1.AmmoFix = float.Parse(item1.Attribute(@"AmmoFix"), CultureInfo.InvariantCulture);
        	obj1.ProityType = int.Parse(item1.Attribute(@"ProityType"));
        	obj1.ExplotionRadius = float.Parse(item1.Attribute(@"ExplotionRadius"), CultureInfo.InvariantCulture);
        	obj1.AverageAmount = float.Parse(item1.Attribute(@"AverageAmount"), CultureInfo.InvariantCulture);
        	obj1.Penetration = int.Parse(item1.Attribute(@"Penetration"));
        	obj1.NextWeapon = item1.Attribute(@"NextWeapon");
        	obj1.StrItem = int.Parse(item1.Attribute(@"StrItem"));
        	obj1.ReformItem = int.Parse(item1.Attribute(@"ReformItem"));
        	obj1.StrRatio = item1.Attribute(@"StrRatio");
            // StrRatio must be present: a missing attribute leaves it null, and Split then throws.
            string[] rate = obj1.StrRatio.Split(',');
            // The loop bound is the array length, not the number of values in StrRatio.
            for(int tIndex = 0; tIndex < obj1.StrengthenRatio.Length; tIndex ++)
            {
                obj1.StrengthenRatio[tIndex] = int.Parse(rate[tIndex]);
            }
            _dictWeaponObject[obj1.Id] = obj1;}
		}
		else
		{
			return false;
		}
        return true;
    }
    /// <summary>
    /// Returns null for an unknown Id.
    /// </summary>
    public WeaponObject GetConfigElementByID(int id)
    {
        WeaponObject obj1 = null;
        _dictWeaponObject.TryGetValue(id, out obj1);
        return obj1;
    }
}
