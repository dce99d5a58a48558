/*
 * Drives a chat panel: it finds its widgets once, fills a table with message bubbles cloned from a
 * ChatItem template, and keeps each bubble's relative-time label current. Callers set currentTime,
 * then rebuild the whole list with SetMsgRecord or add single messages with AddOneMsg or
 * AddOneMsgAtEnd. Each bubble's time label is stored in TimeCount with its send time. A one-second
 * repeating tick adds one to currentTime and rewrites all of those labels through SetTime. SetSkin
 * switches the background, input frame, trash button and description text between three looks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SPUI_Chat : SPUI_Panel
{
    public GameObject BT_Close { get; private set; }
    public GameObject BT_Trash { get; private set; }
    public GameObject BT_Send { get; private set; }
    public UIInput IP_Dialog { get; private set; }
    public UIScrollBar mSBar { get; private set; }
    public GameObject mDragMask { get; private set; }
    private UILabel LB_Des;
    private GameObject FR_Chat;
    private UITable MGrid;
    private UITexture ChatBg;
    private UISprite InputBg;

    /// <summary>
    /// Text shown once a message is 30 days old or more; filled from Language in InitializeSPUI.
    /// </summary>
    private string longlomgAgo;
    /// <summary>
    /// Maps each bubble's time label to its message's sendRecvTime, on the same scale as
    /// currentTime, and FreshTime walks it every tick. Only SetMsgRecord clears it, so labels from
    /// single-message adds pile up until the next full rebuild.
    /// </summary>
    private Dictionary<UILabel, long> TimeCount = new Dictionary<UILabel, long>();

    /// <summary>
    /// One chat message as handed to the panel: isMe picks the head sprite and bubble tint, and id
    /// is shown through HelpUtil.PlayerCode and becomes the bubble's GameObject name.
    /// </summary>
    public struct UIChatItem
    {
        public bool isMe;
        public string name;
        public ulong id;
        public string info;
        public long sendRecvTime;
    }

    /// <summary>
    /// Format strings with one {0} slot; InitializeSPUI replaces these defaults with words from
    /// Language.
    /// </summary>
    private string minAgo = "{0} Min Ago";
    private string hourAgo = "{0} Hour Ago";
    private string dayAgo = "{0} Day Ago";

    protected override void InitializeSPUI()
    {
        BT_Close = GetbyPath("Anchor_Center/BT_Close");
        BT_Send = GetbyPath("Anchor_Center/FR_Up/BT_Send");
        BT_Trash = GetbyPath("Anchor_Center/BT_Trash");
        
        ChatBg = GetbyPath("Anchor_Center/ChatBg").GetComponent<UITexture>();
        InputBg = GetbyPath("Anchor_Center/FR_Up/Input/Background").GetComponent<UISprite>();
        IP_Dialog = GetbyPath("Anchor_Center/FR_Up/Input").GetComponent<UIInput>();
        
        LB_Des = GetbyPath("Anchor_Center/FR_Center/LB_Des").GetComponent<UILabel>();
        FR_Chat = GetbyPath("Anchor_Center/FR_Center/SV_Chat/GD");
        mSBar = GetbyPath("Anchor_Center/FR_Center/Scroll Bar").GetComponent<UIScrollBar>();
        mDragMask = GetbyPath("Anchor_Center/FR_Center/SpLine");

        MGrid = FR_Chat.GetComponent<UITable>();

        minAgo = Language.Instance.GetWord(1003305);
        hourAgo = Language.Instance.GetWord(1003306);
        dayAgo = Language.Instance.GetWord(1003307);
        longlomgAgo = Language.Instance.GetWord(1003308);
        IP_Dialog.defaultText = Language.Instance.GetWord(1003301);
        // Starts the clock at once and then repeats it every second; without this call the time
        // labels would never change.
        InvokeRepeating("TimePlus", 0, 1f);
    }
    /// <summary>
    /// Set from outside on the same scale as the sendRecvTime values; TimePlus then adds one per
    /// second, so SetTime reads differences as seconds.
    /// </summary>
    public long currentTime { private get; set; }
    private void TimePlus()
    {
        currentTime += 1;
        FreshTime();
    }
    /// <summary>
    /// Skins 0 and 1 share a texture and input sprite. 0 hides the trash button and clears the
    /// description. 1 formats title into the description and leaves the trash button as it is. 2
    /// uses the other texture and sprite and hides the trash button. Any other value changes
    /// nothing.
    /// </summary>
    public void SetSkin(byte skin, string title = "")
    {
        if (skin == 0)
        {
            ChatBg.mainTexture = Resources.Load("UI/UIAtlas/UITextrue/lt-r") as Texture2D;
            InputBg.spriteName = "lt-liaotiankuang-z";
            BT_Trash.SetActive(false);
            LB_Des.text = string.Empty;
        }
        else if (skin == 1)
        {
            ChatBg.mainTexture = Resources.Load("UI/UIAtlas/UITextrue/lt-r") as Texture2D;
            InputBg.spriteName = "lt-liaotiankuang-z";
            LB_Des.text = string.Format(Language.Instance.GetWord(1003309), title);
        }
        else if (skin == 2)
        {
            ChatBg.mainTexture = Resources.Load("UI/UIAtlas/UITextrue/lt-g") as Texture2D;
            InputBg.spriteName = "lt-liaotiankuang-lv";
            BT_Trash.SetActive(false);
            LB_Des.text = Language.Instance.GetWord(1003303);
        }
    }

    /// <summary>
    /// Rebuilds from scratch: it clears time tracking and the table's child list and calls
    /// DeleteBrothers on the template, then makes one clone per message in list order.
    /// </summary>
    public void SetMsgRecord(List<UIChatItem> msgs)
    {
        TimeCount.Clear();
        
        MGrid.GetChildList().Clear();
        var origin = GetbyPath("Anchor_Center/FR_Center/SV_Chat/GD/ChatItem");
        DeleteBrothers(origin);
        foreach (var _v in msgs)
        {
            GameObject newUGO = null;
            newUGO = GameObject.Instantiate(origin) as GameObject;
            // Each clone is parented beside the template, in the same container, before
            // NormalizeTransform is applied to it.
            newUGO.transform.parent = origin.transform.parent;
            NormalizeTransform(newUGO);
            var labText = GetbyPath("BG/LB_Text", newUGO).GetComponent<UILabel>();
            // The tint goes on the UISprite that is the text label's parent, the same sprite
            // SetTextType later resizes.
            if (_v.isMe)
            {
                GetbyPath("SP_Head", newUGO).GetComponent<UISprite>().spriteName = "lt-touxiang2";
                labText.transform.parent.GetComponent<UISprite>().color = new Color32(155, 201, 132, 255);
            }
            else
            {
                GetbyPath("SP_Head", newUGO).GetComponent<UISprite>().spriteName = "lt-touxiang";
                labText.transform.parent.GetComponent<UISprite>().color = new Color32(195, 164, 133, 255);
            }
            var LB_Name = GetbyPath("LB_Name", newUGO).GetComponent<UILabel>();
            SetLabelText(GetbyPath("LB_Name", newUGO), _v.name);
            SetLabelText(GetbyPath("LB_ID", newUGO), "[DCA200][-](" + HelpUtil.PlayerCode(_v.id) + "[-])");
			var _time = GetbyPath("LB_Time", newUGO).GetComponent<UILabel>();
            // Registering the label here is what lets FreshTime keep its text current.
            TimeCount[_time] = _v.sendRecvTime;
            SetTextType(labText, _v.info);
            newUGO.name = _v.id.ToString();
            newUGO.SetActive(true);
        }
        // Layout waits a frame in MoveToTop, after all clones have been created and activated.
        StartCoroutine(MoveToTop());
    }

    /// <summary>
    /// Fills a clone the same way as SetMsgRecord and inserts its transform at index 0 of the list
    /// from GetChildList. It then reparents the clone under the table, copies the template's scale
    /// and position, and lets MoveToTop lay out and reset the scroll bar.
    /// </summary>
    public void AddOneMsg(UIChatItem msg)
    {
        List<Transform> childs = MGrid.GetChildList();
        
        var origin = GetbyPath("Anchor_Center/FR_Center/SV_Chat/GD/ChatItem");

        GameObject newUGO = null;
        newUGO = GameObject.Instantiate(origin) as GameObject;
        newUGO.transform.parent = origin.transform.parent;
        newUGO.transform.localScale = origin.transform.localScale;
        var labText = GetbyPath("BG/LB_Text", newUGO).GetComponent<UILabel>();
        if (msg.isMe)
        {
            GetbyPath("SP_Head", newUGO).GetComponent<UISprite>().spriteName = "lt-touxiang2";
            labText.transform.parent.GetComponent<UISprite>().color = new Color32(155, 201, 132, 255);
        }
        else
        {
            GetbyPath("SP_Head", newUGO).GetComponent<UISprite>().spriteName = "lt-touxiang";
            labText.transform.parent.GetComponent<UISprite>().color = new Color32(195, 164, 133, 255);
        }
        var LB_Name = GetbyPath("LB_Name", newUGO).GetComponent<UILabel>();
        SetLabelText(GetbyPath("LB_Name", newUGO), msg.name);
        SetLabelText(GetbyPath("LB_ID", newUGO), "[DCA200][-](" + HelpUtil.PlayerCode(msg.id) + "[-])");
        var _time = GetbyPath("LB_Time", newUGO).GetComponent<UILabel>();
        TimeCount[_time] = msg.sendRecvTime;
        SetTextType(labText, msg.info);
        newUGO.name = msg.id.ToString();
        childs.Insert(0, newUGO.transform);
        // With worldPositionStays false the local values are kept, then set again from the
        // template on the next lines.
        newUGO.transform.SetParent(MGrid.transform, false);
        newUGO.transform.localScale = origin.transform.localScale;
        newUGO.transform.localPosition = origin.transform.localPosition;

        newUGO.SetActive(true);
        StartCoroutine(MoveToTop()); 
    }

    /// <summary>
    /// Waits one frame before Reposition so the table sees this frame's new children, then sets the
    /// scroll bar to 0.
    /// </summary>
    IEnumerator MoveToTop()
    {
        yield return null;
        MGrid.Reposition();
        mSBar.value = 0;
    }

    /// <summary>
    /// Like AddOneMsg, but it appends to the child list and makes the clone the table's first
    /// sibling. It repositions at once, without waiting a frame or touching the scroll bar.
    /// </summary>
    public void AddOneMsgAtEnd(UIChatItem msg)
    {
        List<Transform> childs = MGrid.GetChildList();
        var origin = GetbyPath("Anchor_Center/FR_Center/SV_Chat/GD/ChatItem");

        GameObject newUGO = null;
        newUGO = GameObject.Instantiate(origin) as GameObject;
        newUGO.transform.parent = origin.transform.parent;
        newUGO.transform.localScale = origin.transform.localScale;
        var labText = GetbyPath("BG/LB_Text", newUGO).GetComponent<UILabel>();
        if (msg.isMe)
        {
            GetbyPath("SP_Head", newUGO).GetComponent<UISprite>().spriteName = "lt-touxiang2";
            labText.transform.parent.GetComponent<UISprite>().color = new Color32(155, 201, 132, 255);
        }
        else
        {
            GetbyPath("SP_Head", newUGO).GetComponent<UISprite>().spriteName = "lt-touxiang";
            labText.transform.parent.GetComponent<UISprite>().color = new Color32(195, 164, 133, 255);
        }
        var LB_Name = GetbyPath("LB_Name", newUGO).GetComponent<UILabel>();
        SetLabelText(GetbyPath("LB_Name", newUGO), msg.name);
        SetLabelText(GetbyPath("LB_ID", newUGO), "[DCA200][-](" + HelpUtil.PlayerCode(msg.id) + "[-])");
        var _time = GetbyPath("LB_Time", newUGO).GetComponent<UILabel>();
        TimeCount[_time] = msg.sendRecvTime;
        SetTextType(labText, msg.info);
        newUGO.name = msg.id.ToString();
        childs.Add(newUGO.transform);
        newUGO.transform.SetParent(MGrid.transform, false);
        newUGO.transform.SetAsFirstSibling();
        newUGO.transform.localPosition = origin.transform.localPosition;
        newUGO.SetActive(true);

        MGrid.Reposition();
    }

	//设置内容
	private void SetTextType(UILabel curLabel, string str)
	{
        curLabel.text = str;
	    // When the label's local height is exactly 20, its overflow switches to ResizeFreely, so
	    // it grows to fit its text.
	    if (curLabel.localSize.y == 20)
		    curLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
		var background = curLabel.transform.parent.GetComponent<UISprite>();
		// The bubble gets 16 units of width and 18 of height beyond the label, so a 200 by 40
		// label gives a 216 by 58 bubble. ResizeCollider then makes the touch area match.
		background.width = (int)curLabel.localSize.x + 16;
		background.height = (int)curLabel.localSize.y + 18 ;
        background.ResizeCollider();
	}

    /// <summary>
    /// Rewrites every tracked time label from its stored send time; TimePlus runs it once per
    /// second.
    /// </summary>
    private void FreshTime()
    {
        foreach (var q in TimeCount)
        {
            q.Key.text = SetTime(q.Value);
        }
    }

    private string SetTime(long startTime)
    {
        // dis is the message's age in currentTime units. Below 120 it reads 1 minute, negative
        // ages included. Below 3600 it gives whole minutes (300 gives 5), below 86400 whole hours
        // (7200 gives 2), and below 2592000 whole days (90000 gives 1). Anything older gets
        // longlomgAgo.
        var dis = currentTime - startTime;
        if(dis < 60*2)//分钟
        {
            return string.Format(minAgo, 1);
        }else if (dis < 60*60)
        {
            return string.Format(minAgo, dis/60);
        }else if (dis < 60*60*24)
        {
            return string.Format(hourAgo, dis / 3600);
        }else if (dis < 60*60*24*30)//月
        {
            return string.Format(dayAgo, dis / (60 * 60 * 24));
        }
        return string.Format(longlomgAgo);
    }
}
