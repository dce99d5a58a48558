/*
 * Loads per-ID Critical and Morale values from the children of an Items element into a dictionary
 * and looks them up by ID. Load returns false on a wrong root tag or no children. Later duplicate
 * IDs overwrite earlier ones, and an unknown ID returns null.
 */
using System.Security;

public class AchievementConfigConfig : ConfigBase

{
    public class AchievementConfigObject
    {
        private int _id;
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

      

        private float _critical;

        public float Critical
        {
            get { return _critical; }
            set { _critical = value; }
        }

        private int _morale;

        public int Morale
        {
            get { return _morale; }
            set { _morale = value; }
        }

    }

    public System.Collections.Generic.Dictionary<int, AchievementConfigObject> _dictAchievementConfigObject = new System.Collections.Generic.Dictionary<int, AchievementConfigObject>();

    public override bool Load(SecurityElement element)
    {
        if (element.Tag != "Items")
        {
            return false;
        }

        if (element.Children == null)
        {
            return false;
        }

        foreach (SecurityElement childEle in element.Children)
        {
            var _achievementConfigObj = new AchievementConfigObject();

            // A missing or non-numeric attribute makes Parse throw, while rows already stored
            // remain.
            _achievementConfigObj.ID = int.Parse(childEle.Attribute("ID"));
          // The invariant culture makes a value such as 1.5 parse the same on devices whose locale
          // uses a comma as the decimal separator.
          _achievementConfigObj.Critical = float.Parse(childEle.Attribute("Critical"), System.Globalization.CultureInfo.InvariantCulture);
          _achievementConfigObj.Morale = int.Parse(childEle.Attribute("Morale"));
            _dictAchievementConfigObject[_achievementConfigObj.ID] = _achievementConfigObj;
        }

        return true;
    }

    public AchievementConfigObject GetConfigElementByID(int id)
    {
        AchievementConfigObject obj = null;
        _dictAchievementConfigObject.TryGetValue(id, out obj);
        return obj;
    }

}
