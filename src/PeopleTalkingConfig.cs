/*
 * Loads dialogue rows, sorts their IDs into pools by mentality, and hands out a random ID from a
 * chosen pool. Rows whose Mentality is 5 go into driveAll under each digit from 1 to 4 found in
 * banishMentality; every other row goes into listAll under its Mentality value. GetWord picks the
 * kind of pool from its remove flag. Both pickers draw with UnityEngine.Random, so repeated calls
 * can return the same ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security;


public class PeopleTalkingConfig : ConfigBase
{


    public class PeopleTalkingObject
    {
        private int _id;
        private int _mentality;
        private string _banishmentality;
        private string _movement;
        private string _content;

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

        public int Mentality
        {
            get
            {
                return _mentality;
            }
            set
            {
                _mentality = value;
            }
        }

        public string banishMentality
        {
            get
            {
                return this._banishmentality;
            }
            set
            {
                this._banishmentality = value;
            }
        }

        public string movement
        {
            get
            {
                return this._movement;
            }
            set
            {
                this._movement = value;
            }
        }

        public string content
        {
            get
            {
                return this._content;
            }
            set
            {
                this._content = value;
            }
        }

    }

    public Dictionary<int, PeopleTalkingObject> _dictPeopleTalkingObject = new Dictionary<int, PeopleTalkingObject>();
    /// <summary>
    /// Maps a Mentality value to its row IDs, for every mentality except 5. Lists are created on
    /// first use and are not cleared on reload.
    /// </summary>
    public Dictionary<int, List<int>> listAll = new Dictionary<int, List<int>>();
    /// <summary>
    /// Maps a banishMentality digit to the IDs of Mentality 5 rows. Keys 0 to 4 are recreated empty
    /// at the start of each Load, and Load never adds IDs under key 0.
    /// </summary>
    public Dictionary<int, List<int>> driveAll = new Dictionary<int, List<int>>();
    public PeopleTalkingConfig()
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
            for (int i = 0; i < 5; i++)
            {
                driveAll[i] = new List<int>();
            }
            foreach (SecurityElement e in element.Children)
            {
                PeopleTalkingObject pto = new PeopleTalkingObject();
                pto.ID = int.Parse(e.Attribute("ID"));
                pto.Mentality = int.Parse(e.Attribute("Mentality"));
                pto.banishMentality = e.Attribute("banishMentality");
                pto.movement = e.Attribute("movement");
                // The text comes from Language.Instance.GetWord, keyed by the class type name,
                // "content" and the row ID, not from an XML attribute; ID must therefore be parsed
                // before this line.
                pto.content = Language.Instance.GetWord(this.GetType().ToString(), "content", pto.ID);
                _dictPeopleTalkingObject[pto.ID] = pto;
                if (pto.Mentality == 5)
                {
                    // Contains tests for substrings, so "13" puts the ID in buckets 1 and 3, and
                    // digits outside 1 to 4 add nothing. A Mentality 5 row must have
                    // banishMentality, since calling Contains on null throws.
                    if (pto.banishMentality.Contains("1"))
                    {
                        driveAll[1].Add(pto.ID);
                    }
                    if (pto.banishMentality.Contains("3"))
                    {
                        driveAll[3].Add(pto.ID);
                    }
                    if (pto.banishMentality.Contains("4"))
                    {
                        driveAll[4].Add(pto.ID);
                    }
                    if (pto.banishMentality.Contains("2"))
                    {
                        driveAll[2].Add(pto.ID);
                    }
                }
                else if (listAll.ContainsKey(pto.Mentality))
                {
                    listAll[pto.Mentality].Add(pto.ID);
                }
                else
                {
                    List<int> list = new List<int>();
                    listAll[pto.Mentality] = list;
                    listAll[pto.Mentality].Add(pto.ID);
                }
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    public PeopleTalkingObject GetConfigElementByID(int id)
    {
        PeopleTalkingObject _go = null;
        _dictPeopleTalkingObject.TryGetValue(id, out _go);
        return _go;
    }

    /// <summary>
    /// When remove is true the ID is drawn from driveAll, otherwise from listAll; either way 0
    /// comes back when no pool exists for _case.
    /// </summary>
    public int GetWord(int _case, bool remove = false)
    {
        if (remove)
        {
            return GetDriveInt(_case);
        }
        return GetInt(_case);
    }

    private int GetInt(int _case)
    {
        try
        {
            int count = listAll[_case].Count;
            // Random.Range with int bounds excludes the maximum, giving an index from 0 to
            // count-1. A missing key throws inside the try; the exception is caught, the case
            // number is logged as an error, and 0 is returned.
            return listAll[_case][UnityEngine.Random.Range(0, count)];
        }
        catch
        {
            Debug.LogError(_case + "======");
            return 0;
        }
    }
    private int GetDriveInt(int _case)
    {
        // Unlike GetInt, this checks the key instead of catching an exception, and it returns 0
        // without logging.
        if (driveAll.ContainsKey(_case))
        {
            int count = driveAll[_case].Count;
            return driveAll[_case][UnityEngine.Random.Range(0, count)];
        }
        else
        {
            return 0;
        }

    }
}
