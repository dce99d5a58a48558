/*
 * Loads per-weapon effect names from the children of an "Items" config element into a dictionary
 * keyed by Id. Id is parsed as an int; every other field is copied as the raw attribute string, so
 * an absent attribute leaves that field null and does not fail the load. The effects come in
 * ranged and melee pairs (critical, head shot, normal attack, fire and fire point), plus a trace
 * effect and an explosion effect. Load returns false for a tag other than "Items" or when there
 * are no children, and a repeated Id replaces the earlier entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;

public class WeaponEffectConfig : ConfigBase 
{
    /// <summary>
    /// One row of effect names; a null field means the attribute was absent from that row.
    /// </summary>
    public class WeaponEffectObject
    {
        private int _id;
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _resname;
        public string ResName
        {
            get { return _resname; }
            set { _resname = value; }
        }
        private string _criticaleffect;
        public string CriticalEffect
        {
            get { return _criticaleffect; }
            set { _criticaleffect = value; }
        }
        private string _headshoteffect;
        public string HeadShotEffect
        {
            get { return _headshoteffect; }
            set { _headshoteffect = value; }
        }
        private string _normalattackeffect;
        public string NormalAttackEffect
        {
            get { return _normalattackeffect; }
            set { _normalattackeffect = value; }
        }
        private string _meleecriticaleffect;
        public string MeleeCriticalEffect
        {
            get { return _meleecriticaleffect; }
            set { _meleecriticaleffect = value; }
        }
        private string _meleeheadshoteffect;
        public string MeleeHeadShotEffect
        {
            get { return _meleeheadshoteffect; }
            set { _meleeheadshoteffect = value; }
        }
        private string _meleenormalattackeffect;
        public string MeleeNormalAttackEffect
        {
            get { return _meleenormalattackeffect; }
            set { _meleenormalattackeffect = value; }
        }
        private string _fireeffect;
        public string FireEffect
        {
            get { return _fireeffect; }
            set { _fireeffect = value; }
        }
        private string _fireeffectpoint;
        public string FireEffectPoint
        {
            get { return _fireeffectpoint; }
            set { _fireeffectpoint = value; }
        }
        private string _meleefireeffect;
        public string MeleeFireEffect
        {
            get { return _meleefireeffect; }
            set { _meleefireeffect = value; }
        }
        private string _meleefireeffectpoint;
        public string MeleeFireEffectPoint
        {
            get { return _meleefireeffectpoint; }
            set { _meleefireeffectpoint = value; }
        }
        private string _traceeffect;
        public string TraceEffect
        {
            get { return _traceeffect; }
            set { _traceeffect = value; }
        }
        private string _explotioneffect;
        public string ExplotionEffect
        {
            get { return _explotioneffect; }
            set { _explotioneffect = value; }
        }
    }
    /// <summary>
    /// Filled by Load and read through GetConfigElementByID; it is public, so callers can also
    /// enumerate every row.
    /// </summary>
    public Dictionary<int, WeaponEffectObject> _dictWeaponEffectObject = new Dictionary<int, WeaponEffectObject>();
	public WeaponEffectConfig()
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
			 WeaponEffectObject obj1 = new WeaponEffectObject();
        	// Id is the only parsed attribute. A missing or non-numeric Id throws and ends the
        	// load part-way, leaving the rows read so far in the dictionary.
        	obj1.Id = int.Parse(item1.Attribute(@"Id"));
        	obj1.ResName = item1.Attribute(@"ResName");
        	obj1.CriticalEffect = item1.Attribute(@"CriticalEffect");
        	obj1.HeadShotEffect = item1.Attribute(@"HeadShotEffect");
        	obj1.NormalAttackEffect = item1.Attribute(@"NormalAttackEffect");
        	obj1.MeleeCriticalEffect = item1.Attribute(@"MeleeCriticalEffect");
        	obj1.MeleeHeadShotEffect = item1.Attribute(@"MeleeHeadShotEffect");
        	obj1.MeleeNormalAttackEffect = item1.Attribute(@"MeleeNormalAttackEffect");
        	obj1.FireEffect = item1.Attribute(@"FireEffect");
        	obj1.FireEffectPoint = item1.Attribute(@"FireEffectPoint");
        	obj1.MeleeFireEffect = item1.Attribute(@"MeleeFireEffect");
        	obj1.MeleeFireEffectPoint = item1.Attribute(@"MeleeFireEffectPoint");
        	obj1.TraceEffect = item1.Attribute(@"TraceEffect");
        	obj1.ExplotionEffect = item1.Attribute(@"ExplotionEffect");
             _dictWeaponEffectObject[obj1.Id] = obj1;}
		}
		else
		{
			return false;
		}
        return true;
    }
    /// <summary>
    /// Returns null when no row has that Id.
    /// </summary>
    public WeaponEffectObject GetConfigElementByID(int id)
    {
        WeaponEffectObject obj1 = null;
        _dictWeaponEffectObject.TryGetValue(id, out obj1);
        return obj1;
    }
}
