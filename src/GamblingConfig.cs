/*
 * Loads gambling entries from an "Items" element into a dictionary keyed by ID. Content and
 * ResultContent are localized through the Language table, and Para is parsed as an
 * invariant-culture float. GetElemetByID returns null for unknown IDs, while ValueData and
 * ValueResultContent read through the lookup result directly.
 */
using System.Collections.Generic;
using System.Security;

/// <summary>
/// Config
/// </summary>
public class GamblingConfig : ConfigBase
{
    /// <summary>
    /// Keyed by ID despite the field name. Duplicates keep the last node.
    /// </summary>
    public Dictionary<int, GamblingObject> _dictConfigObject = new Dictionary<int, GamblingObject>();

    public GamblingObject GetElemetByID(int id)
    {
        GamblingObject rst = null;
        _dictConfigObject.TryGetValue(id, out rst);
        return rst;
    }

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
                GamblingObject tmpObject = new GamblingObject();
                tmpObject.ID = int.Parse(node.Attribute("ID"));
                // Both texts come from Language, keyed by this type's name, the field name and the
                // ID. The node supplies only ID and Para.
                tmpObject.Content = Language.Instance.GetWord(this.GetType().ToString(), "Content", tmpObject.ID);
                tmpObject.ResultContent = Language.Instance.GetWord(this.GetType().ToString(), "ResultContent", tmpObject.ID);
                tmpObject.Para = float.Parse(node.Attribute("Para"), System.Globalization.CultureInfo.InvariantCulture);
                _dictConfigObject[tmpObject.ID] = tmpObject;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获取内容
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string ValueData(int id)
    {
        // Expects a loaded id. For an unknown id, rst stays null and reading Content throws
        // NullReferenceException.
        GamblingObject rst = null;
        _dictConfigObject.TryGetValue(id, out rst);
        return rst.Content;
    }

    public string ValueResultContent(int id)
    {
        // Same lookup as ValueData, but returns the result text. The id must be loaded.
        GamblingObject rst = null;
        _dictConfigObject.TryGetValue(id, out rst);
        return rst.ResultContent;
    }

    #region Object 
    public class GamblingObject
    {
        private int _id;
        private string _content;
        private string _resultcontent;
        private float _para;
        #region Set&Get
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }
        public string ResultContent
        {
            get { return _resultcontent; }
            set { _resultcontent = value; }
        }
        public float Para
        {
            get { return _para; }
            set { _para = value; }
        }
        #endregion
    }
        #endregion
}
