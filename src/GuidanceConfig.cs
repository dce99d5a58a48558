/*
 * Loads guidance steps from an "Items" element into a dictionary keyed by Step, and tracks MinID
 * and MaxID as the range of step numbers. Each step carries a NextStep, a TeachType, an integer
 * Text key and several raw string attributes. GetConfigElementByID returns a step by its number.
 */
using System.Collections.Generic;
using System.Security;

/// <summary>
/// Config
/// </summary>
public class GuidanceConfig : ConfigBase
{
    public Dictionary<int, GuidanceObject> _dictGuidanceObject = new Dictionary<int, GuidanceObject>();

    /// <summary>
    /// 最小ID
    /// </summary>
    public int MinID = 100100;
    /// <summary>
    /// 最大ID
    /// </summary>
    public int MaxID = 108500;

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
                GuidanceObject tmpObject = new GuidanceObject();
                tmpObject.Step = int.Parse(node.Attribute("Step"));
                // The MinID == 0 test lets a table whose MinID was set to 0 take its first step as
                // the minimum. With the preset 100100, only a smaller step replaces it.
                if (MinID == 0 || MinID > tmpObject.Step)
                {
                    MinID = tmpObject.Step;
                }
                if (MaxID < tmpObject.Step)
                {
                    MaxID = tmpObject.Step;
                }
                tmpObject.NextStep = int.Parse(node.Attribute("NextStep"));
                // Record goes through byte.Parse, so values outside 0 to 255 throw
                // OverflowException.
                tmpObject.Record = byte.Parse(node.Attribute("Record"));
                tmpObject.TeachType = int.Parse(node.Attribute("TeachType"));
                int textLangKey = 0;
                // Text is optional. A missing or non-numeric attribute leaves Text at 0 instead of
                // throwing.
                if (int.TryParse(node.Attribute("Text"), out textLangKey))
                {
                    tmpObject.Text = textLangKey;
                }
                tmpObject.Texture = node.Attribute("Texture");
                tmpObject.HighLightArea = node.Attribute("HighLightArea");
                tmpObject.TipPos = node.Attribute("TipPos");
                // AddHero is parsed only when the attribute is present and non-empty. Otherwise it
                // stays 0.
                if (!string.IsNullOrEmpty(node.Attribute("AddHero")))
                {
                    tmpObject.AddHero = int.Parse(node.Attribute("AddHero"));
                }
                tmpObject.Back = node.Attribute("Back");
                tmpObject.CamPos = node.Attribute("CamPos");
                // Keyed by Step, so GetConfigElementByID takes a step number. Duplicate steps keep
                // the last node.
                _dictGuidanceObject[tmpObject.Step] = tmpObject;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    #region Functions

    public GuidanceObject GetConfigElementByID(int id)
    {
        GuidanceObject rst = null;
        _dictGuidanceObject.TryGetValue(id, out rst);
        // Returns null for a step number that was not loaded.
        return rst;
    }
    #endregion

    #region Object 
    public class GuidanceObject
    {
        private int _step;
        private int _nextstep;
        private byte _record;
        private int _teachtype;
        private int _text;
        private string _highlightarea;
        private string _tipPos;
        private int _addhero;
        private string _back;
        private string _camPos;
        private string _texture;
        #region Set&Get
        public int Step
        {
            get { return _step; }
            set { _step = value; }
        }
        public int NextStep
        {
            get { return _nextstep; }
            set { _nextstep = value; }
        }
        public byte Record
        {
            get { return _record; }
            set { _record = value; }
        }
        public int TeachType
        {
            get { return _teachtype; }
            set { _teachtype = value; }
        }
        public int Text
        {
            get { return _text; }
            set { _text = value; }
        }
        public string HighLightArea
        {
            get { return _highlightarea; }
            set { _highlightarea = value; }
        }
        public string TipPos
        {
            get { return _tipPos; }
            set { _tipPos = value; }
        }
        public int AddHero
        {
            get { return _addhero; }
            set { _addhero = value; }
        }
        public string Back
        {
            get { return _back; }
            set { _back = value; }
        }
        public string CamPos
        {
            get { return _camPos; }
            set { _camPos = value; }
        }
        public string Texture
        {
            get { return _texture; }
            set { _texture = value; }
        }
        #endregion
    }
        #endregion
}
