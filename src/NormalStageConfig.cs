/*
 * Load needs an "Items" element and stores each child row by Id, replacing earlier rows that have
 * the same Id; GetConfigElementByID returns null for unknown ids. Fields that Load leaves unset
 * keep their defaults: null strings, zero numbers, empty position lists and an NSStageType of 0.
 * Resource is the only member that derives a value, by handing the stored drop-list string to
 * RandomHelper.GetDropList each time it is read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security;

/// <summary>
/// Loads stage rows; Id, FightAbilityFix and the spawn strings are read from XML, all other fields
/// stay at their defaults.
/// </summary>
public class NormalStageConfig : ConfigBase
{
    public class NormalStageObject
    {
        /// <summary>
        /// Numbering starts at 1, so ELimit is 2, EDefense is 3 and EAppoint is 4; a field of this
        /// type at its default value 0 matches no named member.
        /// </summary>
        public enum EStageType
        {
            ENormal = 1,
            ELimit,
            EDefense,
            EAppoint,
        }
        private int _id;
        private string _name;
        private string _spawnInitial;
        private string _spawnBattle;
        private int _initialnumber;
        private string _winCondition;
        private string _loseCondition;
        private string _mercenaryPosition;
        private string _spawnposition;
        private int _dropamount;
        /// <summary>
        /// _EstageType and _stageType are separate fields, so setting one through its property does
        /// not change the other.
        /// </summary>
        private EStageType _EstageType;
        private int _stageType;
        private string _droplist;
        private int _resourcerequire;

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

        public int StageType
        {
            get
            {
                return this._stageType;
            }
            set
            {
                this._stageType = value;
            }
        }

        public EStageType NSStageType
        {
            get
            {
                return this._EstageType;
            }
            set
            {
                this._EstageType = value;
            }
        }

        public string SpawnInitial
        {
            get
            {
                return _spawnInitial;
            }
            set
            {
                _spawnInitial = value;
            }
        }

        public int InitialNumber
        {
            get
            {
                return _initialnumber;
            }
            set
            {
                _initialnumber = value;
            }
        }
        public string SpawnBattle
        {
            get
            {
                return _spawnBattle;
            }
            set
            {
                _spawnBattle = value;
            }
        }

        public string WinConditionStr
        {
            get
            {
                return _winCondition;
            }
            set
            {
                _winCondition = value;
            }
        }

        public string LoseConditionStr
        {
            get
            {
                return _loseCondition;
            }
            set
            {
                _loseCondition = value;
            }
        }
        public string MercenaryPosition
        {
            get
            {
                return _mercenaryPosition;
            }
            set
            {
                _mercenaryPosition = value;
            }
        }
        /// <summary>
        /// Starts empty and Load does not fill it; Load also leaves the MercenaryPosition string
        /// null.
        /// </summary>
        public List<Vector3> MercenaryPositionList = new List<Vector3>();

        public string Spawnposition
        {
            get
            {
                return _spawnposition;
            }
            set
            {
                _spawnposition = value;
            }
        }
        /// <summary>
        /// Also empty after Load, and nothing in this class converts Spawnposition into vectors.
        /// </summary>
        public List<Vector3> SpawnPositionList = new List<Vector3>();

        public string DropListStr
        {
            get
            {
                return _droplist;
            }
            set
            {
                _droplist = value;
            }
        }
        public int ResourceAmount
        {
            get
            {
                return _dropamount;
            }
            set
            {
                _dropamount = value;
            }
        }
        public int ResourceRequire
        {
            get
            {
                return _resourcerequire;
            }
            set
            {
                _resourcerequire = value;
            }
        }

        /// <summary>
        /// Has no backing field and no cache: each read calls RandomHelper.GetDropList again with
        /// _droplist. Load never sets _droplist, so the call receives null unless DropListStr has
        /// been assigned.
        /// </summary>
        public Dictionary<int, int> Resource
        {
            get
            {
                return RandomHelper.GetDropList(_droplist);
            }
        }

        /// <summary>
        /// A public field parsed with the invariant culture, so "1.2" reads as 1.2 under any system
        /// locale.
        /// </summary>
        public float FightAbilityFix;

    }

    /// <summary>
    /// Holds NormalStageObject rows keyed by stage Id; it is not cleared between Load calls.
    /// </summary>
    public Dictionary<int, NormalStageObject> _dictMonsterObject = new Dictionary<int, NormalStageObject>();

    public NormalStageConfig()
    {

    }

    /// <summary>
    /// Returns false for a wrong tag or for no children, and true once every child is stored.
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
                NormalStageObject mo = new NormalStageObject();
                mo.ID = int.Parse(e.Attribute("Id"));
                // FightAbilityFix is required, because an absent attribute passes null to
                // float.Parse, which throws.
                mo.FightAbilityFix = float.Parse(e.Attribute("FightAbilityFix"), System.Globalization.CultureInfo.InvariantCulture);
                // The spawn strings are kept raw; nothing in this class splits them.
                mo.SpawnInitial = e.Attribute("SpawnInitial");
                mo.SpawnBattle = e.Attribute("SpawnBattle");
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
    /// Returns null when no row has that Id.
    /// </summary>
    public NormalStageObject GetConfigElementByID(int id)
    {
        NormalStageObject _go = null;
        _dictMonsterObject.TryGetValue(id, out _go);
        return _go;
    }

}
