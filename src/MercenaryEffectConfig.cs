/*
 * Loads presentation data for mercenaries, one entry per Id, from an XML "Items" element: resource
 * and effect names, an integer shape and death position, four float delays and a multi-attack
 * parameter string. Each row is stored in a dictionary under its Id and returned by
 * GetConfigElementByID, which gives null for an unknown Id. Nothing here reads Language.Instance,
 * so every string is the attribute text as written.
 */
using System.Collections.Generic;
using System.Security;
using System;
using System.Globalization;

public class MercenaryEffectConfig : ConfigBase
{
    public Dictionary<int, MercenaryEffectObject> _dictMercenaryEffectObject = new Dictionary<int, MercenaryEffectObject>();

	public MercenaryEffectConfig() 
	{
	}

    /// <summary>
    /// Returns false for a root other than "Items" or one without children. Id, Shape, DeadPos and
    /// the four delays must be present and numeric or the parse throws; the string columns may be
    /// absent and are then stored as null.
    /// </summary>
    public override bool Load(SecurityElement element)
    {
        if (element.Tag != "Items")
        {
            return false;
        }

        if (element.Children != null)
        {
            foreach (SecurityElement node in element.Children)
            {
                MercenaryEffectObject o = new MercenaryEffectObject();
                o.Id = int.Parse(node.Attribute("Id"));
                // ResName, UniqueSkillEffect, UniqueSkillEffectExtra, UniqueSkillIcon and
                // MultiAtkPara are copied unchecked: an empty attribute gives an empty string and
                // a missing one gives null.
                o.ResName = node.Attribute("ResName");
                o.Shape = int.Parse(node.Attribute("Shape"));
                // The four delay values are parsed as floats with the invariant culture, so the
                // file uses a dot as decimal separator regardless of the device locale.
                o.Attack2Fire = float.Parse(node.Attribute("Attack2Fire"), CultureInfo.InvariantCulture);
                o.Melee2Fire = float.Parse(node.Attribute("Melee2Fire"), CultureInfo.InvariantCulture);
                o.SkillDelay = float.Parse(node.Attribute("SkillDelay"), CultureInfo.InvariantCulture);
                o.SkillEffectDelay = float.Parse(node.Attribute("SkillEffectDelay"), CultureInfo.InvariantCulture);
                o.UniqueSkillEffect = node.Attribute("UniqueSkillEffect");
                o.UniqueSkillEffectExtra = node.Attribute("UniqueSkillEffectExtra");
                o.UniqueSkillIcon = node.Attribute("UniqueSkillIcon");
                // DeadPos is parsed as an integer, so a fractional value in the file throws.
                o.DeadPos = int.Parse(node.Attribute("DeadPos"));
                o.MultiAtkPara = node.Attribute("MultiAtkPara");
                // A later node with an existing Id replaces the earlier entry without error.
                _dictMercenaryEffectObject[o.Id] = o;
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    public MercenaryEffectObject GetConfigElementByID(int id)
    {
        MercenaryEffectObject value = null;
        _dictMercenaryEffectObject.TryGetValue(id, out value);
        return value;
    }

    /// <summary>
    /// Plain holder with one private field behind each get/set property. Nothing is validated on
    /// assignment, so negative delays are stored as given.
    /// </summary>
    public class MercenaryEffectObject
    {
        private int _id;
        private string _resname;
        private int _shape;
        private float _attack2fire;
        private float _melee2fire;
        private float _skilldelay;
        private float _skilleffectdelay;
        private string _uniqueskilleffect;
        private string _uniqueskilleffectextra;
        private string _uniqueskillicon;
        private int _deadpos;
        private string _multiatkpara;

        public MercenaryEffectObject() { }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string ResName
        {
            get { return _resname; }
            set { _resname = value; }
        }

        public int Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        public float Attack2Fire
        {
            get { return _attack2fire; }
            set { _attack2fire = value; }
        }

        public float Melee2Fire
        {
            get { return _melee2fire; }
            set { _melee2fire = value; }
        }

        public float SkillDelay
        {
            get { return _skilldelay; }
            set { _skilldelay = value; }
        }

        public float SkillEffectDelay
        {
            get { return _skilleffectdelay; }
            set { _skilleffectdelay = value; }
        }

        public string UniqueSkillEffect
        {
            get { return _uniqueskilleffect; }
            set { _uniqueskilleffect = value; }
        }

        public string UniqueSkillEffectExtra
        {
            get { return _uniqueskilleffectextra; }
            set { _uniqueskilleffectextra = value; }
        }

        public string UniqueSkillIcon
        {
            get { return _uniqueskillicon; }
            set { _uniqueskillicon = value; }
        }

        public int DeadPos
        {
            get { return _deadpos; }
            set { _deadpos = value; }
        }

        /// <summary>
        /// MultiAtkPara is kept unparsed; Load does not interpret its contents.
        /// </summary>
        public string MultiAtkPara
        {
            get { return _multiatkpara; }
            set { _multiatkpara = value; }
        }
    }
}
