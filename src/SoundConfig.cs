/*
 * Loads sound settings from the children of an "Items" config element into a dictionary keyed by
 * the Name attribute, so lookups use the exact name string. Each entry records whether the sound
 * loops and a volume parsed with the invariant culture. Load returns false for any other tag or
 * when there are no children, and a repeated Name replaces the earlier entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;
using System.Globalization;

public class SoundConfig : ConfigBase
{
    public class SoundObject
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        private bool _loop;
        public bool Loop
        {
            get { return _loop; }
            set { _loop = value; }
        }
            private float _volume;
        public float Volume
        {
            get { return _volume; }
            set { _volume = value; }
        }
    }
    public Dictionary<string, SoundObject> _dictSoundObject = new Dictionary<string, SoundObject>();
    public SoundConfig()
    {
    }
    public override bool Load(SecurityElement element)
    {
        if (element.Tag != @"Items")
            return false;
        if (element.Children != null)
        {
            foreach (SecurityElement item1 in element.Children)
            {
                SoundObject obj1 = new SoundObject();
                obj1.Name = item1.Attribute(@"Name");
                // Loop is true exactly when the Loop attribute is 1.
                obj1.Loop = item1.Attribute(@"Loop") == "1";
                obj1.Volume = float.Parse(item1.Attribute(@"Volume"), CultureInfo.InvariantCulture);
                // A child without a Name attribute makes the key null, and Dictionary throws on a
                // null key.
                _dictSoundObject[obj1.Name] = obj1;
            }
        }
        else
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// The parameter is the sound name; returns null when no sound has that name.
    /// </summary>
    public SoundObject GetConfigElementByName(string id)
    {
        SoundObject obj1 = null;
        _dictSoundObject.TryGetValue(id, out obj1);
        return obj1;
    }
}
