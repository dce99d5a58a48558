/*
 * Loads ID and ResPrefer integer pairs from the children of an "Items" config element into a
 * dictionary keyed by ID. Load returns false for any other tag or when there are no children, and
 * a repeated ID replaces the earlier entry. GetConfigElementByID returns null for an unknown ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;

public class ResourceConfig : ConfigBase 
{
    public class ResourceObject
    {
        public int ID;
        public int ResPrefer;
    }
    public Dictionary<int, ResourceObject> _dictAchievementObject = new Dictionary<int, ResourceObject>();
	public ResourceConfig()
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
			 ResourceObject obj1 = new ResourceObject();
        	obj1.ID = int.Parse(item1.Attribute(@"ID"));
        	obj1.ResPrefer = int.Parse(item1.Attribute(@"ResPrefer"));
             _dictAchievementObject[obj1.ID] = obj1;}
		}
		else
		{
			return false;
		}
        return true;
    }
    public ResourceObject GetConfigElementByID(int id)
    {
        ResourceObject obj1 = null;
        _dictAchievementObject.TryGetValue(id, out obj1);
        return obj1;
    }
}
