/*
 * Loads diary entries from an "Items" element into a dictionary keyed by ID. MainWord and Sign
 * come from the Language table by ID, while Date and Image are stored as the raw attribute
 * strings.
 */
using System.Collections.Generic;
using System.Security;

/// <summary>
/// Config
/// </summary>
public class DiaryConfig : ConfigBase
{
    /// <summary>
    /// Later nodes with the same ID replace earlier ones, and Load never clears the dictionary.
    /// </summary>
    public Dictionary<int, DiaryObject> _dictDiaryObject = new Dictionary<int, DiaryObject>();

    /// <summary>
    /// Returns false when the root tag is not "Items" or the root has no children.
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
                DiaryObject tmpObject = new DiaryObject();
                tmpObject.ID = int.Parse(node.Attribute("ID"));
                tmpObject.MainWord = Language.Instance.GetWord(this.GetType().ToString(), "MainWord", tmpObject.ID);
                // Only ID is parsed, so a node with a missing or malformed Date or Image still
                // loads and stores null for a missing attribute.
                tmpObject.Date = node.Attribute("Date");
                tmpObject.Image = node.Attribute("Image");
                // Sign is a public field rather than a property, but it is filled the same way as
                // MainWord.
                tmpObject.Sign = Language.Instance.GetWord(this.GetType().ToString(), "Sign", tmpObject.ID);
                _dictDiaryObject[tmpObject.ID] = tmpObject;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    #region Functions

    /// <summary>
    /// Returns null when the ID was never loaded.
    /// </summary>
    public DiaryObject GetConfigElementByID(int id)
    {
        DiaryObject rst = null;
        _dictDiaryObject.TryGetValue(id, out rst);
        return rst;
    }
    #endregion

    #region Object 
    public class DiaryObject
    {
        private int _id;
        private string _date;
        private string _mainWord;
        private string _image;
        public string Sign;
        #region Set&Get
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Date
        {
            get { return _date; }
            set { _date = value; }
        }
        public string MainWord
        {
            get { return _mainWord; }
            set { _mainWord = value; }
        }
        public string Image
        {
            get { return _image; }
            set { _image = value; }
        }
        #endregion
    }
        #endregion
}
