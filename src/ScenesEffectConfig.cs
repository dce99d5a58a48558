/*
 * Loads per-scene fog and material settings from the children of an "Items" config element into a
 * dictionary keyed by Id. Each child supplies Id, SceneName, FogColor, fog start and end distances
 * and MatColor as attributes, and the name and MatColor strings are kept as given. Load returns
 * false for any other tag or when there are no children, and a repeated Id replaces the earlier
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;
using System.Globalization;

public class ScenesEffectConfig : ConfigBase 
{
    public class ScenesEffectObject
    {
        private int _id;
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _scenename;
        public string SceneName
        {
            get { return _scenename; }
            set { _scenename = value; }
        }
        private ulong _fogcolor;
        public ulong FogColor
        {
            get { return _fogcolor; }
            set { _fogcolor = value; }
        }
        private float _fogstartdis;
        public float FogStartDis
        {
            get { return _fogstartdis; }
            set { _fogstartdis = value; }
        }
        private float _fogenddis;
        public float FogEndDis
        {
            get { return _fogenddis; }
            set { _fogenddis = value; }
        }
        private string _matcolor;
        public string MatColor
        {
            get { return _matcolor; }
            set { _matcolor = value; }
        }
    }
    public Dictionary<int, ScenesEffectObject> _dictScenesEffectObject = new Dictionary<int, ScenesEffectObject>();
	public ScenesEffectConfig()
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
			 ScenesEffectObject obj1 = new ScenesEffectObject();
        	obj1.Id = int.Parse(item1.Attribute(@"Id"));
        	obj1.SceneName = item1.Attribute(@"SceneName");
        	// FogColor is read as hexadecimal with no prefix, so "FF8800FF" parses but
        	// "0xFF8800FF" or "#FF8800FF" throws; a ulong holds up to 16 hex digits.
        	obj1.FogColor = ulong.Parse(item1.Attribute(@"FogColor"),System.Globalization.NumberStyles.HexNumber);
        	// The invariant culture keeps '.' as the decimal point for both distances on any
        	// locale.
        	obj1.FogStartDis = float.Parse(item1.Attribute(@"FogStartDis"), CultureInfo.InvariantCulture);
        	obj1.FogEndDis = float.Parse(item1.Attribute(@"FogEndDis"), CultureInfo.InvariantCulture);
        	obj1.MatColor = item1.Attribute(@"MatColor");
             _dictScenesEffectObject[obj1.Id] = obj1;}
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
    public ScenesEffectObject GetConfigElementByID(int id)
    {
        ScenesEffectObject obj1 = null;
        _dictScenesEffectObject.TryGetValue(id, out obj1);
        return obj1;
    }
}
