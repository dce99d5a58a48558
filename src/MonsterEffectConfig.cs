/*
 * Reads monster effect rows from an "Items" XML element into a table keyed by each row's Id, and
 * looks rows up by that Id. Load builds one MonsterEffectObject per child, copies string
 * attributes as they are and parses numeric ones with int.Parse. Desc alone is not read from XML;
 * it is fetched through Language.Instance.GetWord using the class's type name, the key "Desc" and
 * the row's Id. GetConfigElementByID only reads the table that Load filled, so it returns null for
 * every id until Load has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security;

public class MonsterEffectConfig : ConfigBase
{
    /// <summary>
    /// One effect row. Every numeric stat here is a whole number, and Sound is a public field while
    /// the other values are properties.
    /// </summary>
    public class MonsterEffectObject
    {
        private int _id;
        private string _name;
        public string Sound;
        private string _resname;
        private string _normalattackeffect;
        private string _heavyattackeffect;
        private string _attacktargeteffect;
        private string _heavyattacktargeteffect;
        private int _gender;
        private int _hp;
        private int _attack;
        private int _speed;
        private int _armor;
        private int _dodge;
        private int _recover;
        private string _desc;
        private int _rank;

        public int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        public string ResName
        {
            get
            {
                return _resname;
            }
            set
            {
                _resname = value;
            }
        }

        public string NormalAttackEffect
        {
            get
            {
                return _normalattackeffect;
            }
            set
            {
                _normalattackeffect = value;
            }
        }

        public string HeavyAttackEffect
        {
            get
            {
                return _heavyattackeffect;
            }
            set
            {
                _heavyattackeffect = value;
            }
        }

        public string AttackTargetEffect
        {
            get
            {
                return _attacktargeteffect;
            }
            set
            {
                _attacktargeteffect = value;
            }
        }

        public string HeavyAttackTargetEffect
        {
            get
            {
                return _heavyattacktargeteffect;
            }
            set
            {
                _heavyattacktargeteffect = value;
            }
        }

        public int Gender
        {
            get
            {
                return this._gender;
            }
            set
            {
                this._gender = value;
            }
        }

        public int HP
        {
            get
            {
                return this._hp;
            }
            set
            {
                this._hp = value;
            }
        }

        public int Attack
        {
            get
            {
                return this._attack;
            }
            set
            {
                this._attack = value;
            }
        }

        public int Speed
        {
            get
            {
                return this._speed;
            }
            set
            {
                this._speed = value;
            }
        }

        public int Armor
        {
            get
            {
                return this._armor;
            }
            set
            {
                this._armor = value;
            }
        }

        public int Dodge
        {
            get
            {
                return this._dodge;
            }
            set
            {
                this._dodge = value;
            }
        }

        public int Recover
        {
            get
            {
                return this._recover;
            }
            set
            {
                this._recover = value;
            }
        }

        public string Desc
        {
            get
            {
                return this._desc;
            }
            set
            {
                this._desc = value;
            }
        }

        public int Rank
        {
            get
            {
                return this._rank;
            }
            set
            {
                this._rank = value;
            }
        }

    }

    /// <summary>
    /// Loaded rows keyed by Id. Nothing here clears it, so a second Load merges with the first.
    /// </summary>
    public Dictionary<int, MonsterEffectObject> _dictMonsterEffectObject = new Dictionary<int, MonsterEffectObject>();

    public MonsterEffectConfig()
    {

    }

    /// <summary>
    /// Returns false for a tag other than "Items" or for no children. Otherwise every child becomes
    /// a row and true is returned, unless a parse throws first.
    /// </summary>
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
                MonsterEffectObject meo = new MonsterEffectObject();
                // The attribute is spelled "Id" here, not "ID"; SecurityElement matches attribute
                // names case-sensitively, so the XML must use this spelling.
                meo.Id = int.Parse(e.Attribute("Id"));
                meo.Name = e.Attribute("Name");
                // String attributes are stored without checks, so an absent one leaves its field
                // null rather than failing the load.
                meo.Sound = e.Attribute("Sound");
                meo.ResName = e.Attribute("ResName");
                meo.NormalAttackEffect = e.Attribute("NormalAttackEffect");
                meo.HeavyAttackEffect = e.Attribute("HeavyAttackEffect");
                meo.AttackTargetEffect = e.Attribute("AttackTargetEffect");
                meo.HeavyAttackTargetEffect = e.Attribute("HeavyAttackTargetEffect");
                // Gender and the stats below must be plain integers; a value such as "1.5" makes
                // int.Parse throw FormatException.
                meo.Gender = int.Parse(e.Attribute("Gender"));
                meo.HP = int.Parse(e.Attribute("HP"));
                meo.Attack = int.Parse(e.Attribute("Attack"));
                meo.Speed = int.Parse(e.Attribute("Speed"));
                meo.Armor = int.Parse(e.Attribute("Armor"));
                meo.Dodge = int.Parse(e.Attribute("Dodge"));
                meo.Recover = int.Parse(e.Attribute("Recover"));
                // This depends on meo.Id being set above, because the Id is the lookup key.
                // GetType() returns the runtime type, so a subclass would look its words up under
                // its own name.
                meo.Desc = Language.Instance.GetWord(this.GetType().ToString(), "Desc", meo.Id);
                meo.Rank = int.Parse(e.Attribute("Rank"));
                // When the same Id appears twice, the later row overwrites the earlier one.
                _dictMonsterEffectObject[meo.Id] = meo;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns null when the Id is absent.
    /// </summary>
    public MonsterEffectObject GetConfigElementByID(int id)
    {
        MonsterEffectObject _go = null;
        _dictMonsterEffectObject.TryGetValue(id, out _go);
        return _go;
    }
}
