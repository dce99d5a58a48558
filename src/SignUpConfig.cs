/*
 * Loads sign-up reward entries from the children of an "Items" config element into a dictionary
 * keyed by ID. ID, RealPrize, Icon and Num come from attributes. Name is looked up from Language
 * by this class's type name, "Name" and the ID. Load returns false for any other tag or when there
 * are no children, and a repeated ID replaces the earlier entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;

public class SignUpConfig : ConfigBase 
{
    public class SignUpObject
    {
        private int _id;
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _realPrize;
        public string RealPrize
        {
            get { return _realPrize; }
            set { _realPrize = value; }
        }
        private string _icon;
        public string Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private int _num;
        public int Num
        {
            get { return _num; }
            set { _num = value; }
        }
    }
    public Dictionary<int, SignUpObject> _dictSignUpObject = new Dictionary<int, SignUpObject>();
	public SignUpConfig()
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
			 SignUpObject obj1 = new SignUpObject();
        	obj1.ID = int.Parse(item1.Attribute(@"ID"));
        	obj1.RealPrize = item1.Attribute(@"RealPrize");
        	obj1.Icon = item1.Attribute(@"Icon");
        	// The Name lookup needs the parsed ID, so it must come after ID is set.
        	obj1.Name = Language.Instance.GetWord(this.GetType().ToString(), "Name", obj1.ID);
        	obj1.Num = int.Parse(item1.Attribute(@"Num"));
             _dictSignUpObject[obj1.ID] = obj1;}
		}
		else
		{
			return false;
		}
        return true;
    }
    /// <summary>
    /// Returns null when no entry has that ID.
    /// </summary>
    public SignUpObject GetConfigElementByID(int id)
    {
        SignUpObject obj1 = null;
        _dictSignUpObject.TryGetValue(id, out obj1);
        return obj1;
    }
}
