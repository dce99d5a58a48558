/*
 * Collects localized tip strings: for each child of an "Items" element, it reads the ID and
 * appends the Language text for that ID, in document order. Load returns false for any other tag
 * or when there are no children.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;

public class TipsConfig : ConfigBase 
{
    int ID;
    public List<string> Tips = new List<string>();

	public TipsConfig()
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
        	ID = int.Parse(item1.Attribute(@"ID"));
            Tips.Add(Language.Instance.GetWord(this.GetType().ToString(), "Tips", ID));

             }
		}
		else
		{
			return false;
		}
        return true;
    }
}
