/*
 * Reads monster stat rows from an "Items" XML element into a table keyed by each row's ID, then
 * looks rows up by that ID. Load builds one MonsterObject per child element, parses every
 * attribute into a typed property, and stores the object in the public dictionary.
 * GetConfigElementByID only reads that dictionary, so Load must run first. Whole-number stats use
 * int.Parse and fractional ones float.Parse, so a missing or malformed attribute throws and stops
 * the load part-way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security;
using System.Globalization;

public class MonsterConfig : ConfigBase
{
    /// <summary>
    /// One monster row; each property holds the XML attribute of the same name and is filled by
    /// Load.
    /// </summary>
    public class MonsterObject
    {
        private int _id;
        private string _name;
        private int _monsterres;
        private int _monstertype;
        private int _attack;
        private float _attackspeed;
        private float _attackrange;
        private int _hp;
        private int _shield;
        private int _dodge;
        private float _recover;
        private float _heavyhit;
        private float _speed;
        private int _exp;
        private int _rage;

        public int ID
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

        public int MonsterRes
        {
            get
            {
                return this._monsterres;
            }
            set
            {
                this._monsterres = value;
            }
        }

        public int MonsterType
        {
            get
            {
                return this._monstertype;
            }
            set
            {
                this._monstertype = value;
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

        public float AttackSpeed
        {
            get
            {
                return this._attackspeed;
            }
            set
            {
                this._attackspeed = value;
            }
        }

        public float AttackRange
        {
            get
            {
                return this._attackrange;
            }
            set
            {
                this._attackrange = value;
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

        public int Shield
        {
            get
            {
                return this._shield;
            }
            set
            {
                this._shield = value;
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

        public float Recover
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

        public float HeavyHit
        {
            get
            {
                return this._heavyhit;
            }
            set
            {
                this._heavyhit = value;
            }
        }

        public float Speed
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

        public int EXP
        {
            get
            {
                return this._exp;
            }
            set
            {
                this._exp = value;
            }
        }

        public int Rage
        {
            get
            {
                return this._rage;
            }
            set
            {
                this._rage = value;
            }
        }

    }

    /// <summary>
    /// Loaded rows keyed by ID. Nothing here clears it, so each further Load call adds to the
    /// earlier entries or overwrites them.
    /// </summary>
    public Dictionary<int, MonsterObject> _dictMonsterObject = new Dictionary<int, MonsterObject>();

    public MonsterConfig()
    {

    }

    /// <summary>
    /// Returns false when the tag is not "Items" or the element has no children, and true once
    /// every child has been read. The children's own tags are not checked, so every child element
    /// becomes a row.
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
                MonsterObject mo = new MonsterObject();
                // SecurityElement.Attribute returns null for an absent attribute, and
                // int.Parse(null) throws ArgumentNullException, so each numeric attribute is
                // required; rows stored before the throw stay in the table.
                mo.ID = int.Parse(e.Attribute("ID"));
                // Name is copied as given and is null if the attribute is absent.
                mo.Name = e.Attribute("Name");
                mo.MonsterRes = int.Parse(e.Attribute("MonsterRes"));
                mo.MonsterType = int.Parse(e.Attribute("MonsterType"));
                mo.Attack = int.Parse(e.Attribute("Attack"));
                // float.Parse uses the invariant culture, so a value such as "1.5" reads the same
                // on every machine regardless of its decimal separator.
                mo.AttackSpeed = float.Parse(e.Attribute("AttackSpeed"), CultureInfo.InvariantCulture);
                mo.AttackRange = float.Parse(e.Attribute("AttackRange"), CultureInfo.InvariantCulture);
                mo.HP = int.Parse(e.Attribute("HP"));
                mo.Shield = int.Parse(e.Attribute("Shield"));
                mo.Dodge = int.Parse(e.Attribute("Dodge"));
                mo.Recover = float.Parse(e.Attribute("Recover"), CultureInfo.InvariantCulture);
                mo.HeavyHit = float.Parse(e.Attribute("HeavyHit"), CultureInfo.InvariantCulture);
                mo.Speed = float.Parse(e.Attribute("Speed"), CultureInfo.InvariantCulture);
                mo.EXP = int.Parse(e.Attribute("EXP"));
                mo.Rage = int.Parse(e.Attribute("Rage"));
                // This uses indexer assignment rather than Add, so a later row with the same ID
                // replaces the earlier one instead of throwing.
                _dictMonsterObject[mo.ID] = mo;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns null for an ID that was never loaded, because TryGetValue leaves the out value at
    /// its default.
    /// </summary>
    public MonsterObject GetConfigElementByID(int id)
    {
        MonsterObject _go = null;
        _dictMonsterObject.TryGetValue(id, out _go);
        return _go;
    }

}
