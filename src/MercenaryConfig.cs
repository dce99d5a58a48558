/*
 * Loads the mercenary table: each child of an "Items" element becomes a MercenaryObject stored
 * under its ID. Combat numbers come from attributes, integers through int.Parse and fractional
 * stats through float.Parse with the invariant culture. The display texts (Name, Desc, Clue1 to
 * Clue3, Words, UniqueSkillName and UniqueSkillDesc) come from Language.Instance, keyed by type
 * name, field and ID. UniqueSkillPara and Emotion are kept as raw attribute strings, and
 * GetConfigElementByID returns the stored object or null.
 */
using System.Collections.Generic;
using System.Security;
using System;
using System.Globalization;

public class MercenaryConfig : ConfigBase
{
    public Dictionary<int, MercenaryObject> _dictMercenaryObject = new Dictionary<int, MercenaryObject>();

	public MercenaryConfig() 
	{
	}

    /// <summary>
    /// Returns false for a root that is not "Items" or has no children. Every attribute read with
    /// Parse is required: a missing one yields null, the parse throws, and that node and all nodes
    /// after it are abandoned, while mercenaries already parsed stay in the dictionary.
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
                MercenaryObject o = new MercenaryObject();
                o.ID = int.Parse(node.Attribute("ID"));
                // Each text lookup passes o.ID, so this call and the GetWord calls further down
                // must come after the ID is parsed. GetType() returns the runtime type, so a
                // subclass would use its own name as the text table key.
                o.Name = Language.Instance.GetWord(GetType().ToString(), "Name", o.ID);
                // MercenaryRes, ClueId, Trace and BodyType are plain integers taken from
                // attributes of the same names.
                o.MercenaryRes = int.Parse(node.Attribute("MercenaryRes"));
                o.ClueId = int.Parse(node.Attribute("ClueId"));
                o.Trace = int.Parse(node.Attribute("Trace"));
                o.BodyType = int.Parse(node.Attribute("BodyType"));
                // HP and HPInc are integers while HPFix beside them is a float. A value such as
                // 1.5 in an integer column makes int.Parse throw a FormatException.
                o.HP = int.Parse(node.Attribute("HP"));
                o.HPInc = int.Parse(node.Attribute("HPInc"));
                // Float attributes use float.Parse with the invariant culture, so a file written
                // with "." reads the same under a locale that uses ",".
                o.HPFix = float.Parse(node.Attribute("HPFix"), CultureInfo.InvariantCulture);
                // Dodge and DodgeInc are integers and DodgeFix is a float, the same pattern as the
                // HP trio.
                o.Dodge = int.Parse(node.Attribute("Dodge"));
                o.DodgeInc = int.Parse(node.Attribute("DodgeInc"));
                o.DodgeFix = float.Parse(node.Attribute("DodgeFix"), CultureInfo.InvariantCulture);
                o.BonusAttack = int.Parse(node.Attribute("BonusAttack"));
                o.BonusAttackInc = int.Parse(node.Attribute("BonusAttackInc"));
                o.BonusMelee = int.Parse(node.Attribute("BonusMelee"));
                o.BonusMeleeInc = int.Parse(node.Attribute("BonusMeleeInc"));
                // Attack and AttackSpd accept fractional values, while MeleeAttackHit, read
                // between them, is integral, so each column's format must match its parse call
                // exactly.
                o.Attack = float.Parse(node.Attribute("Attack"), CultureInfo.InvariantCulture);
                o.AttackInc = float.Parse(node.Attribute("AttackInc"), CultureInfo.InvariantCulture);
                o.AttackSpd = float.Parse(node.Attribute("AttackSpd"), CultureInfo.InvariantCulture);
                o.MeleeAttackHit = int.Parse(node.Attribute("MeleeAttackHit"));
                o.AttackSpdInc = float.Parse(node.Attribute("AttackSpdInc"), CultureInfo.InvariantCulture);
                // MultiAtkMode is stored as a raw integer, and nothing limits it to particular
                // values.
                o.MultiAtkMode = int.Parse(node.Attribute("MultiAtkMode"));
                o.Critical = float.Parse(node.Attribute("Critical"), CultureInfo.InvariantCulture);
                o.CriticalInc = float.Parse(node.Attribute("CriticalInc"), CultureInfo.InvariantCulture);
                // Hit, HitInc, HeadShot, HeadShotInc and SurvivalSkill are whole numbers; in this
                // group only SurvivalSkillInc is parsed as a float.
                o.Hit = int.Parse(node.Attribute("Hit"));
                o.HitInc = int.Parse(node.Attribute("HitInc"));
                o.HeadShot = int.Parse(node.Attribute("HeadShot"));
                o.HeadShotInc = int.Parse(node.Attribute("HeadShotInc"));
                o.SurvivalSkill = int.Parse(node.Attribute("SurvivalSkill"));
                o.SurvivalSkillInc = float.Parse(node.Attribute("SurvivalSkillInc"), CultureInfo.InvariantCulture);
                // Desc is looked up after the stats but still by o.ID, so its place in the loop
                // does not change the result.
                o.Desc = Language.Instance.GetWord(GetType().ToString(), "Desc", o.ID);
                o.Clue1 = Language.Instance.GetWord(GetType().ToString(), "Clue1", o.ID);
                o.Clue2 = Language.Instance.GetWord(GetType().ToString(), "Clue2", o.ID);
                o.Clue3 = Language.Instance.GetWord(GetType().ToString(), "Clue3", o.ID);
                o.Words = Language.Instance.GetWord(GetType().ToString(), "Words", o.ID);
                o.UniqueSkillDesc = Language.Instance.GetWord(GetType().ToString(), "UniqueSkillDesc", o.ID);
                o.UniqueSkillName = Language.Instance.GetWord(GetType().ToString(), "UniqueSkillName", o.ID);
                o.InitialWeapon = int.Parse(node.Attribute("InitialWeapon"));
                // UniqueSkillPara is stored unparsed and is null when the attribute is absent,
                // because only the Parse calls reject a missing attribute.
                o.UniqueSkillPara = node.Attribute("UniqueSkillPara");
                // MeleeAttackSpd is an int even though AttackSpd above is a float, so the two
                // columns use different number formats.
                o.MeleeAttackSpd = int.Parse(node.Attribute("MeleeAttackSpd"));
                // The remaining numeric columns, UniqueSkillValue through Reload, are all floats
                // parsed with the invariant culture.
                o.UniqueSkillValue = float.Parse(node.Attribute("UniqueSkillValue"), CultureInfo.InvariantCulture);
                o.AttackValue = float.Parse(node.Attribute("AttackValue"), CultureInfo.InvariantCulture);
                o.AttackRatio = float.Parse(node.Attribute("AttackRatio"), CultureInfo.InvariantCulture);
                o.AfterReload = float.Parse(node.Attribute("AfterReload"), CultureInfo.InvariantCulture);
                o.Reload = float.Parse(node.Attribute("Reload"), CultureInfo.InvariantCulture);
                o.Emotion = node.Attribute("Emotion");
                // Assigning through the indexer lets a later node with the same ID replace an
                // earlier one without an exception.
                _dictMercenaryObject[o.ID] = o;
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns null rather than throwing for an unknown ID, so callers must check the result.
    /// </summary>
    public MercenaryObject GetConfigElementByID(int id)
    {
        MercenaryObject value = null;
        _dictMercenaryObject.TryGetValue(id, out value);
        return value;
    }

    /// <summary>
    /// Holds one mercenary's values. Most are private fields behind plain get/set properties, while
    /// HPFix, DodgeFix, MultiAtkMode and MeleeAttackHit are public fields read and written
    /// directly.
    /// </summary>
    public class MercenaryObject
    {
        private int _id;
        private string _name;
        private int _mercenaryres;
        private int _clueid;
        private int _trace;
        private int _bodytype;
        private int _hp;
        private int _hpinc;
        /// <summary>
        /// Public field that Load fills from the HPFix attribute with an invariant-culture float
        /// parse.
        /// </summary>
        public float HPFix;
        private int _dodge;
        private int _dodgeinc;
        public float DodgeFix;
        private int _bonusattack;
        private int _bonusattackinc;
        private int _bonusmelee;
        private int _bonusmeleeinc;
        private float _attack;
        private float _attackinc;
        private float _attackspd;
        private float _attackspdinc;
        public int MultiAtkMode;
        public int MeleeAttackHit;
        private float _critical;
        private float _criticalinc;
        private int _hit;
        private int _hitinc;
        private int _headshot;
        private int _headshotinc;
        private int _survivalskill;
        private float _survivalskillinc;
        private string _desc;
        private string _clue1;
        private string _clue2;
        private string _clue3;
        private string _words;
        private int _initialweapon;
        private string _uniqueskillpara;
        private string _uniqueskillname;
        private string _uniqueskilldesc;
        private int _meleeattackspd;
        private float _uniqueskillvalue;
        private float _attackvalue;
        private float _attackratio;
        private float _afterreload;
        private float _reload;
        private string _emotion;
        /// <summary>
        /// Money is a long, the only 64-bit value in the class, and Load does not set it, so it
        /// reads 0 after loading.
        /// </summary>
        private long _money;

        public MercenaryObject() { }

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Filled from Language.Instance, not from any node attribute.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int MercenaryRes
        {
            get { return _mercenaryres; }
            set { _mercenaryres = value; }
        }

        public int ClueId
        {
            get { return _clueid; }
            set { _clueid = value; }
        }

        public int Trace
        {
            get { return _trace; }
            set { _trace = value; }
        }

        public int BodyType
        {
            get { return _bodytype; }
            set { _bodytype = value; }
        }

        public int HP
        {
            get { return _hp; }
            set { _hp = value; }
        }

        public int HPInc
        {
            get { return _hpinc; }
            set { _hpinc = value; }
        }

        public int Dodge
        {
            get { return _dodge; }
            set { _dodge = value; }
        }

        public int DodgeInc
        {
            get { return _dodgeinc; }
            set { _dodgeinc = value; }
        }

        /// <summary>
        /// BonusAttack, BonusMelee and their Inc values are all integers, unlike Attack and
        /// AttackInc below.
        /// </summary>
        public int BonusAttack
        {
            get { return _bonusattack; }
            set { _bonusattack = value; }
        }

        public int BonusAttackInc
        {
            get { return _bonusattackinc; }
            set { _bonusattackinc = value; }
        }

        public int BonusMelee
        {
            get { return _bonusmelee; }
            set { _bonusmelee = value; }
        }

        public int BonusMeleeInc
        {
            get { return _bonusmeleeinc; }
            set { _bonusmeleeinc = value; }
        }

        /// <summary>
        /// Stored as a float, so fractional attack values from the file survive loading.
        /// </summary>
        public float Attack
        {
            get { return _attack; }
            set { _attack = value; }
        }

        public float AttackInc
        {
            get { return _attackinc; }
            set { _attackinc = value; }
        }

        public float AttackSpd
        {
            get { return _attackspd; }
            set { _attackspd = value; }
        }

        public float AttackSpdInc
        {
            get { return _attackspdinc; }
            set { _attackspdinc = value; }
        }

        public float Critical
        {
            get { return _critical; }
            set { _critical = value; }
        }

        public float CriticalInc
        {
            get { return _criticalinc; }
            set { _criticalinc = value; }
        }

        public int Hit
        {
            get { return _hit; }
            set { _hit = value; }
        }

        public int HitInc
        {
            get { return _hitinc; }
            set { _hitinc = value; }
        }

        public int HeadShot
        {
            get { return _headshot; }
            set { _headshot = value; }
        }

        public int HeadShotInc
        {
            get { return _headshotinc; }
            set { _headshotinc = value; }
        }

        public int SurvivalSkill
        {
            get { return _survivalskill; }
            set { _survivalskill = value; }
        }

        /// <summary>
        /// A float even though SurvivalSkill itself is an int, matching the parse calls in Load.
        /// </summary>
        public float SurvivalSkillInc
        {
            get { return _survivalskillinc; }
            set { _survivalskillinc = value; }
        }

        /// <summary>
        /// This property and the text properties after it, through Words, are filled from
        /// Language.Instance by ID.
        /// </summary>
        public string Desc
        {
            get { return _desc; }
            set { _desc = value; }
        }

        public string Clue1
        {
            get { return _clue1; }
            set { _clue1 = value; }
        }

        public string Clue2
        {
            get { return _clue2; }
            set { _clue2 = value; }
        }

        public string Clue3
        {
            get { return _clue3; }
            set { _clue3 = value; }
        }

        public string Words
        {
            get { return _words; }
            set { _words = value; }
        }

        /// <summary>
        /// Integer read from the InitialWeapon attribute; no check ties it to any other table.
        /// </summary>
        public int InitialWeapon
        {
            get { return _initialweapon; }
            set { _initialweapon = value; }
        }

        /// <summary>
        /// Kept as the raw attribute string; Load does not split or validate it.
        /// </summary>
        public string UniqueSkillPara
        {
            get { return _uniqueskillpara; }
            set { _uniqueskillpara = value; }
        }

        public string UniqueSkillName
        {
            get { return _uniqueskillname; }
            set { _uniqueskillname = value; }
        }

        public string UniqueSkillDesc
        {
            get { return _uniqueskilldesc; }
            set { _uniqueskilldesc = value; }
        }

        public int MeleeAttackSpd
        {
            get { return _meleeattackspd; }
            set { _meleeattackspd = value; }
        }

        public float UniqueSkillValue
        {
            get { return _uniqueskillvalue; }
            set { _uniqueskillvalue = value; }
        }

        public float AttackValue
        {
            get { return _attackvalue; }
            set { _attackvalue = value; }
        }

        public float AttackRatio
        {
            get { return _attackratio; }
            set { _attackratio = value; }
        }

        public float AfterReload
        {
            get { return _afterreload; }
            set { _afterreload = value; }
        }

        public float Reload
        {
            get { return _reload; }
            set { _reload = value; }
        }

        /// <summary>
        /// Raw attribute string, null when the node has no Emotion attribute.
        /// </summary>
        public string Emotion
        {
            get { return _emotion; }
            set { _emotion = value; }
        }

        public long Money
        {
            get { return _money; }
            set { _money = value; }
        }
    }
}
