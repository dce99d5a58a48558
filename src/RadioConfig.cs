/*
 * Loads radio message rows keyed by their byte Type and returns rows by that key. Each row's title
 * and content come from Language lookups rather than from the XML.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security;

public class RadioConfig : ConfigBase
{

    public class RadioObject
    {
        private byte _type;
        private string _title;
        private string _content;
        private int _caningnore;
        private byte _showframe;

        /// <summary>
        /// Type serves as both the table key and the Language lookup ID.
        /// </summary>
        public byte Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
            }
        }

        public int CanIngnore
        {
            get
            {
                return _caningnore;
            }
            set
            {
                _caningnore = value;
            }
        }

        public byte ShowFrame
        {
            get
            {
                return _showframe;
            }
            set
            {
                _showframe = value;
            }
        }

    }

    public Dictionary<int, RadioObject> _dictRadioObject = new Dictionary<int, RadioObject>();

    public RadioConfig()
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
                RadioObject ro = new RadioObject();
                // byte.Parse accepts 0 to 255, so a value such as "300" throws OverflowException.
                // Type must be set before the two lookups below, which use it.
                ro.Type = byte.Parse(e.Attribute("Type"));
                // Both words are looked up with the runtime type name and the keys "Title" and
                // "Content"; the XML does not supply them.
                ro.Title = Language.Instance.GetWord(this.GetType().ToString(), "Title", (int)ro.Type);
                ro.Content = Language.Instance.GetWord(this.GetType().ToString(), "Content", (int)ro.Type);
                ro.CanIngnore = int.Parse(e.Attribute("CanIngnore"));
                ro.ShowFrame = byte.Parse(e.Attribute("ShowFrame"));
                // Rows are keyed by Type cast to int, so when two rows share a Type only the later
                // one remains.
                _dictRadioObject[(int)ro.Type] = ro;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Takes an int, but only keys from 0 to 255 can be present, so any other id returns null.
    /// </summary>
    public RadioObject GetConfigElementByID(int id)
    {
        RadioObject _go = null;
        _dictRadioObject.TryGetValue(id, out _go);
        return _go;
    }

}
