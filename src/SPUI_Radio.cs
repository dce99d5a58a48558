/*
 * Runs a radio-styled message panel with three bands: AM and FM page through stored messages kept
 * in TypeMessage under keys 1 and 2, while SW pages through the FriendsInfo chat list. A band
 * switch sets the mode flag and page size, sorts or takes the list into currentList, and ShowPage
 * fills a fixed pool of ItemRoot rows from currentList and currentPage. Clicking a row stores its
 * id in currentMsgId, which the detail view's delete, ignore and show-in-map handlers then act on,
 * reporting out through the events. Paging tweens a pointer along the bar and fades the grid while
 * the page is redrawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
public class SPUI_Radio : SPUI_Panel
{
    /// <summary>
    /// The values double as the TypeMessage keys (cast to int) and as the uiType numbers FreshUI
    /// accepts.
    /// </summary>
    public enum EButtonState
    {
        AM = 1,
        FM = 2,
        SW = 3,
    }

    #region 委托与事件
    /// <summary>
    /// ReadMeessage, DeleteMeessage, ShowInMapMessage, ShowChatMessage and IngnoreMeessage are
    /// raised without a null check, so each needs a subscriber before the action that raises it;
    /// only OnBackClick is checked first.
    /// </summary>
    public delegate void MessageEvent(int id);
    public event MessageEvent ReadMeessage;
    public event MessageEvent DeleteMeessage;
    public event MessageEvent ShowInMapMessage;
    public delegate void ChatMessageEvent(ulong id);
    public event ChatMessageEvent ShowChatMessage;
    public event ChatMessageEvent ReadChatMessage;
    public delegate void MessageTypeEvent(byte id, bool ign);
    public event MessageTypeEvent IngnoreMeessage;
    public delegate void OnBack();
    public event OnBack OnBackClick;
    #endregion

    #region 公共变量
    public GameObject BT_Close { get; private set; }
    public GameObject BT_Writte { get; private set; }
    public GameObject BT_Delete { get; private set; }
    public GameObject BT_ShowInMap { get; private set; }
    public UIToggle TG_Ign { get; private set; }
    /// <summary>
    /// Outer key is the band number (1 for AM, 2 for FM), inner key the message id. FreshMsgs
    /// replaces this reference with the caller's dictionary, and Msg is a class, so read and ignore
    /// flags set here land in the caller's objects.
    /// </summary>
    public Dictionary<int, Dictionary<ulong, Msg>> TypeMessage = new Dictionary<int, Dictionary<ulong, Msg>>();
    #endregion

    #region 私有变量
    private GameObject BT_AM;
    private GameObject BT_FM;
    private GameObject BT_SW;

    private GameObject BT_Left;
    private GameObject BT_Right;
    private GameObject ItemRoot;
    private Transform Pointer;
    private EButtonState buttonState = EButtonState.AM;

    private GameObject BT_Back;
    private UILabel LB_Title;
    private UILabel LB_Content;
    private Transform FR_OverView;
    private Transform FR_Detail;
    /// <summary>
    /// Unread flag per band button, filled by SetHasNew; SetBTBG treats a missing button as false.
    /// </summary>
    private Dictionary<GameObject, bool> HasNew = new Dictionary<GameObject, bool>();
    /// <summary>
    /// Rows per page: 10 on AM/FM and 8 on SW, set by SetLeftUIType. ItemRoot needs at least ten
    /// children, as ShowPage reads children 0 to countEachPage - 1.
    /// </summary>
    private byte countEachPage = 10;
    /// <summary>
    /// True only on SW; ShowPage then labels rows with the title alone and names them by friendID
    /// instead of message id.
    /// </summary>
    private bool isP2PMsgPage = false;
    private short currentPage = 0;
    /// <summary>
    /// Id of the row last clicked, parsed from its name; delete, ignore and show-in-map all act on
    /// it.
    /// </summary>
    private ulong currentMsgId = 0;
    private List<Msg> currentList = new List<Msg>();
    /// <summary>
    /// Local x bounds of the pointer bar; the 167-unit span is split evenly across pages by
    /// SetPointer and MovePointer.
    /// </summary>
    private float pointerLeft = 120;
    private float pointerRight = 287;
    /// <summary>
    /// Latest pointer tween; ClickPage ignores clicks while it is still playing.
    /// </summary>
    private DG.Tweening.Tweener twr;
    /// <summary>
    /// Shown on SW in its stored order, without the sorting AM/FM lists get.
    /// </summary>
    public List<Msg> FriendsInfo = new List<Msg>();
    #endregion

    #region 数据结构
    /// <summary>
    /// Message or chat entry. birthTIme is measured in the same seconds as StartGameDate in
    /// FormatTime, and type groups messages that OnIngonreMsg ignores together.
    /// </summary>
    public class Msg
    {
        public byte type;
        public ulong friendID;
        public string title;
        public string content;
        public ulong id;
        public bool hasRead;
        public long birthTIme;
        public Vector3 Point;
        public bool CanAim;
        public bool CanIngnore;
        public bool HasIngore;
    }
    #endregion

    #region UI初始化相关
    /// <summary>
    /// Rows are a fixed pool of existing ItemRoot children, each wired once to ClickItem and reused
    /// for every page. Band buttons share ShowOneTypeMsg and the arrows share ClickPage, and both
    /// tell buttons apart by object name, so the names AM, FM, SW and BT_Left must stay as they
    /// are.
    /// </summary>
    protected override void InitializeSPUI()
    {
        BT_Close = GetbyPath("Anchor/BT_Close");

        FR_OverView = GetbyPath("Anchor/FT_Text/FR_OverView").transform;
        FR_Detail = GetbyPath("Anchor/FT_Text/FR_Detail").transform;

        BT_AM = GetbyPath("Anchor/FR_Audio/AM");
        BT_FM = GetbyPath("Anchor/FR_Audio/FM");
        BT_SW = GetbyPath("Anchor/FR_Audio/SW");

        LB_Title = GetbyPath("LB_Title", FR_Detail.gameObject).GetComponent<UILabel>();
        LB_Content = GetbyPath("LB_Content", FR_Detail.gameObject).GetComponent<UILabel>();

        BT_Back = GetbyPath("BT_Back", FR_Detail.gameObject);
        BT_Delete = GetbyPath("BT_Delete", FR_Detail.gameObject);
        BT_ShowInMap = GetbyPath("BT_Show", FR_Detail.gameObject);

        BT_Right = GetbyPath("Anchor/FR_Audio/BT_Right");
        BT_Left = GetbyPath("Anchor/FR_Audio/BT_Left");
        TG_Ign = GetbyPath("Toggle", FR_Detail.gameObject).GetComponent<UIToggle>();
        ItemRoot = GetbyPath("Anchor/FT_Text/FR_OverView/SV/Grid");
        Pointer = GetbyPath("Anchor/FR_Audio/Bar").transform;
        BT_Writte = GetbyPath("Anchor/FT_Text/FR_OverView/BT_Wirtte");

        // Listeners hang on the row objects themselves, so they keep working after ShowPage
        // renames rows to ids.
        foreach (Transform tf in ItemRoot.transform)
        {
            UIEventListener.Get(tf.gameObject).onClick += ClickItem;
        }

        UIEventListener.Get(BT_Right).onClick += ClickPage;
        UIEventListener.Get(BT_Left).onClick += ClickPage;

        UIEventListener.Get(BT_Back).onClick += ClickBack;

        UIEventListener.Get(BT_Delete).onClick += ClickDelete;

        UIEventListener.Get(BT_AM).onClick += ShowOneTypeMsg;
        UIEventListener.Get(BT_FM).onClick += ShowOneTypeMsg;
        UIEventListener.Get(BT_SW).onClick += ShowOneTypeMsg;

        UIEventListener.Get(BT_ShowInMap).onClick += ShowInMap;
        EventDelegate.Add(TG_Ign.onChange, OnIngonreMsg);
    }
    #endregion


    #region 公共接口
    /// <summary>
    /// 大概唯一一个public的显示列表方法
    /// </summary>
    /// <param name="allMessage"></param>
    public void FreshMsgs(Dictionary<int, Dictionary<ulong, Msg>> allMessage)
    {
        // Keeps the caller's dictionary itself, not a copy, and always opens on AM, so key 1 must
        // already be present; FM later needs key 2.
        TypeMessage = allMessage;
        ShowOneTypeMsg(BT_AM);
    }

    void ShowInMap(GameObject go)
    {
        // Sends the open message's id narrowed to int, as the MessageEvent signature requires.
        ShowInMapMessage((int)currentMsgId);
    }

    public void FreshUI(int uiType)
    {
        // Maps 1, 2 and 3 to AM, FM and SW; any other value leaves the panel as it is.
        if (uiType == 1)
        {
            ShowOneTypeMsg(BT_AM);
        }
        else if (uiType == 2)
        {
            ShowOneTypeMsg(BT_FM);
        }
        else if (uiType == 3)
        {
            ShowOneTypeMsg(BT_SW);
        }
    }
    /// <summary>
    /// Unknown button names do nothing. Each branch sets isP2PMsgPage and calls SetLeftUIType
    /// before ShowMsgList, because ShowPage reads the flag and page size while drawing and AllPage
    /// needs the size to place the pointer.
    /// </summary>
    void ShowOneTypeMsg(GameObject go)
    {
        if (go.name == "AM")
        {
            isP2PMsgPage = false;
            buttonState = EButtonState.AM;
            PressRadionBT(BT_AM, true);
            PressRadionBT(BT_FM, false);
            PressRadionBT(BT_SW, false);
            SetLeftUIType(1);
            // The dictionary overload sorts newest first and moves unread ahead; key
            // (int)buttonState must exist in TypeMessage.
            ShowMsgList(TypeMessage[(int)buttonState]);
        }
        else if (go.name == "FM")
        {
            isP2PMsgPage = false;
            buttonState = EButtonState.FM;
            PressRadionBT(BT_AM, false);
            PressRadionBT(BT_FM, true);
            PressRadionBT(BT_SW, false);
            SetLeftUIType(1);
            ShowMsgList(TypeMessage[(int)buttonState]);
        }
        else if (go.name == "SW")
        {
            isP2PMsgPage = true;
            buttonState = EButtonState.SW;
            PressRadionBT(BT_AM, false);
            PressRadionBT(BT_FM, false);
            PressRadionBT(BT_SW, true);
            SetLeftUIType(2);
            // The list overload keeps FriendsInfo's order and always draws rows in chat style.
            ShowMsgList(FriendsInfo);
            CheckGuidance();
        }
    }

    /// <summary>
    /// Fires the chat guidance step only while SW is selected and the list frame, not the detail
    /// frame, is visible.
    /// </summary>
    void CheckGuidance()
    {
        if (isP2PMsgPage && FR_OverView.gameObject.activeInHierarchy)
        {
            Globals.MGuidanceManager.BranchGuidance(29, 0);        // 私聊人物头像引导
        }
    }

    /// <summary>
    /// Type 1 shows rows 8 and 9 and hides the write button for 10 rows per page; type 2 hides
    /// those two rows, shows the write button and drops to 8 rows.
    /// </summary>
    void SetLeftUIType(byte _type)
    {
        bool isChat = _type == 2;
        ItemRoot.transform.GetChild(8).gameObject.SetActive(!isChat);
        ItemRoot.transform.GetChild(9).gameObject.SetActive(!isChat);
        BT_Writte.SetActive(isChat);
        if (_type == 1)
        {
            countEachPage = 10;
        }
        else if (_type == 2)
        {
            countEachPage = 8;
        }
    }

    /// <summary>
    /// Stores the three unread flags, then refreshes each lamp; SetBTBG leaves the pressed band's
    /// sprite alone.
    /// </summary>
    public void SetHasNew(bool common, bool sys, bool chat)
    {
        HasNew[BT_AM] = common;
        HasNew[BT_FM] = sys;
        HasNew[BT_SW] = chat;
        SetBTBG(BT_AM);
        SetBTBG(BT_FM);
        SetBTBG(BT_SW);
    }

    /// <summary>
    /// Only a released button (its D child inactive in the hierarchy) has its lamp switched between
    /// two sprite names by its HasNew flag; the pressed one keeps the sprite PressRadionBT set.
    /// activeInHierarchy also reads false while the panel itself is hidden.
    /// </summary>
    void SetBTBG(GameObject go)
    {
        UISprite bg = go.transform.FindChild("L").GetComponent<UISprite>();
        if (!go.transform.FindChild("D").gameObject.activeInHierarchy)
        {
            bool has = false;
            if (HasNew.TryGetValue(go, out has) && has)
            {
                bg.spriteName = "syj-liangdeng2";
            }
            else
            {
                bg.spriteName = "syj-miedeng";
            }
        }
        bg.MakePixelPerfect();
    }

    /// <summary>
    /// D is toggled before SetBTBG runs, so a released button is already seen as released and its
    /// lamp is repainted from HasNew.
    /// </summary>
    void PressRadionBT(GameObject go, bool yes)
    {
        go.transform.FindChild("U").gameObject.SetActive(!yes);
        go.transform.FindChild("D").gameObject.SetActive(yes);
        if (yes)
        {
            UISprite bg = go.transform.FindChild("L").GetComponent<UISprite>();
            bg.spriteName = "syj-liangdeng";
        }
        else
        {
            SetBTBG(go);
        }
        go.transform.FindChild("L").GetComponent<UISprite>().MakePixelPerfect();
    }
    #endregion

    #region 三种消息显示方式
    /// <summary>
    /// Takes the list by reference, resets to the first page and draws rows in chat style.
    /// SetPointer(allPage, 1) puts the bar at 120 + 167 / allPage, e.g. 203.5 for two pages and 287
    /// for one.
    /// </summary>
    void ShowMsgList(List<Msg> list)
    {
        currentList = list;
        currentPage = 0;
        ShowPage(true);

        SetPointer(AllPage(), 1);
    }
    /// <summary>
    /// The first loop is an insertion sort: each added message moves left while newer than its
    /// neighbour, giving newest first with equal times in enumeration order. With reSort, a bubble
    /// pass moves unread, unignored messages ahead of read or ignored ones; swaps only cross the
    /// two groups, so each keeps newest-first order. Example: 9 read, 7 unread, 5 unread becomes 7,
    /// 5, 9.
    /// </summary>
    void ShowMsgList(Dictionary<ulong, Msg> msgs, bool reSort = true)
    {
        List<Msg> all = new List<Msg>();
        foreach (var m in msgs.Values)
        {
            all.Add(m);
            for (int i = all.Count - 1; i > 0; --i)
            {
                if (all[i].birthTIme > all[i - 1].birthTIme)
                {
                    Msg temp = all[i];
                    all[i] = all[i - 1];
                    all[i - 1] = temp;
                }
            }
        }
        if (reSort)
        {
            for (int i = all.Count; i > 0; --i)
            {
                for (int j = 0; j < i - 1; ++j)
                {
                    if (all[j].hasRead || all[j].HasIngore)
                    {
                        if (!all[j + 1].hasRead && !all[j + 1].HasIngore)
                        {
                            Msg temp = all[j];
                            all[j] = all[j + 1];
                            all[j + 1] = temp;
                        }
                    }
                }
            }
        }
        currentList = all;
        currentPage = 0;
        // AM and FM arrive here with isP2PMsgPage false, so rows show title plus time and are
        // named by message id.
        ShowPage(isP2PMsgPage);
        SetPointer(AllPage(), 1);
    }
    #endregion

    #region 界面上相关逻辑
    /// <summary>
    /// First clamps currentPage to Count / countEachPage, then fills rows from index currentPage *
    /// countEachPage. Rows past the end are blanked and their collider disabled so they cannot be
    /// clicked. Example: 23 messages at 10 per page on page 2 fill rows 0 to 2 from indices 20 to
    /// 22 and blank rows 3 to 9.
    /// </summary>
    void ShowPage(bool isMsg = false)
    {
        if (currentPage > currentList.Count / countEachPage)
        {
            currentPage = (byte)(currentList.Count / countEachPage);
        }
        int index = 0;
        for (int i = 0; i < countEachPage; ++i)
        {
            Transform item = ItemRoot.transform.GetChild(i);
            index = (int)currentPage * countEachPage + i;
            if (currentList.Count <= index)
            {
                item.FindChild("NEW").gameObject.SetActive(false);
                item.FindChild("LB").GetComponent<UILabel>().text = string.Empty;
                item.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                // NEW marks a message neither read nor ignored, the same test reSort uses.
                if (!currentList[index].hasRead && !currentList[index].HasIngore)
                {
                    item.FindChild("NEW").gameObject.SetActive(true);
                }
                else
                {
                    item.FindChild("NEW").gameObject.SetActive(false);
                }

                // 设置消息列表
                if (isMsg)
                {
                    item.FindChild("LB").GetComponent<UILabel>().text = currentList[index].title;
                    // The row name carries the id ClickItem parses back: friendID in chat mode,
                    // message id otherwise.
                    item.name = currentList[index].friendID.ToString();
                }
                else
                {
                    item.name = currentList[index].id.ToString();
                    item.FindChild("LB").GetComponent<UILabel>().text = currentList[index].title + FormatTime(currentList[index].birthTIme);
                }

                item.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Hours come from the remainder within a day, minutes and seconds from the remainder within an
    /// hour, each padded to two digits. If GameDefine.Day2Second is 86400, 90061 seconds gives
    /// (Day1 01:01:01).
    /// </summary>
    string FormatTime(long time)
    {
        int digit = (int)(time - PlayerData.Instance.BasicData.StartGameDate);
        int day = digit / GameDefine.Day2Second;
        int hour = digit % GameDefine.Day2Second / 3600;
        int min = digit % 3600 / 60;
        int sec = digit % 3600 % 60;
        string hour_str = hour < 10 ? "0" + hour : hour.ToString();
        string min_str = min < 10 ? "0" + min : min.ToString();
        string sec_str = sec < 10 ? "0" + sec : sec.ToString();
        return string.Format("  (Day{0} {1}:{2}:{3})", day, hour_str, min_str, sec_str);
    }

    /// <summary>
    /// Ceiling of Count / countEachPage, never below 1: 23 at 10 gives 3, 20 gives 2, 0 gives 1.
    /// </summary>
    int AllPage()
    {
        int allPage = currentList.Count / countEachPage;
        if (currentList.Count % countEachPage != 0)
        {
            allPage = currentList.Count / countEachPage + 1;
        }
        if (allPage < 1)
        {
            allPage = 1;
        }
        return allPage;
    }

    /// <summary>
    /// 上一个/下一个页面按钮
    /// </summary>
    /// <param name="go"></param>
    void ClickPage(GameObject go)
    {
        // The pointer tween lasts 4 / allPage seconds, longer than the 2 / allPage second fade in
        // ChangePage, so waiting on it also keeps page changes from overlapping.
        if (twr != null && twr.IsPlaying())
        {
            return;
        }
        int allPage = AllPage();
        // Paging wraps: left from page 0 goes to the last page and right from the last goes to 0;
        // with 3 pages, left from 0 lands on 2.
        if (go.name == "BT_Left")
        {
            currentPage--;
            if (currentPage < 0)
            {
                currentPage = (byte)(allPage - 1);
            }

            MovePointer(allPage, false);
        }
        else
        {
            currentPage++;
            if (currentPage >= allPage)
            {
                currentPage = 0;
            }
            MovePointer(allPage, true);
        }
        // currentPage is already updated, so the coroutine draws the new page once the fade-out
        // ends.
        StartCoroutine(ChangePage());
    }

    /// <summary>
    /// 选中某个具体的邮件后点击显示
    /// </summary>
    /// <param name="go"></param>
    void ClickItem(GameObject go)
    {
        go.transform.FindChild("NEW").gameObject.SetActive(false);
        currentMsgId = ulong.Parse(go.name);
        // Chat rows hand the friend id to ShowChatMessage and stay on the list; the detail frame
        // serves only AM and FM.
        if (buttonState == EButtonState.SW)
        {
            ShowChatMessage(currentMsgId);
        }
        else
        {
            // Marks the shared Msg read, so the next ShowPage or sort reflects it.
            Msg m = TypeMessage[(int)buttonState][currentMsgId];
            m.hasRead = true;
            ReadMeessage((int)currentMsgId);

            LB_Title.text = m.title + FormatTime(m.birthTIme);
            LB_Content.text = m.content;

            TG_Ign.gameObject.SetActive(m.CanIngnore);
            // currentMsgId is already set, so if this assignment raises the toggle's onChange,
            // OnIngonreMsg finds the flag equal and returns without raising IngnoreMeessage.
            TG_Ign.value = m.HasIngore;
            BT_ShowInMap.SetActive(m.CanAim);

            FR_OverView.gameObject.SetActive(false);
            FR_Detail.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    /// <param name="go"></param>
    void ClickBack(GameObject go)
    {
        // Redraws before showing the list so messages read in the detail view lose their NEW
        // marker; CheckGuidance runs after the list frame is active because it tests
        // activeInHierarchy.
        ShowPage(isP2PMsgPage);
        FR_OverView.gameObject.SetActive(true);
        FR_Detail.gameObject.SetActive(false);
        CheckGuidance();
        if (OnBackClick != null)
        {
            OnBackClick();
        }
    }

    /// <summary>
    /// 删除一个邮件
    /// </summary>
    /// <param name="go"></param>
    void ClickDelete(GameObject go)
    {
        // Looks for the same id only in the current page's slice of currentList (indices 10 to 19
        // on page 1 at 10 per page), stopping at the list end. Removing it shifts later messages
        // up, so the redraw keeps the sort order without re-sorting.
        TypeMessage[(int)buttonState].Remove(currentMsgId);
        for (int i = countEachPage * currentPage; i < countEachPage * (currentPage + 1); ++i)
        {
            if (i < currentList.Count)
            {
                if (currentList[i].id == currentMsgId)
                {
                    currentList.RemoveAt(i);
                    break;
                }
            }
            else
            {
                break;
            }
        }
        ShowPage(isP2PMsgPage);
        DeleteMeessage((int)currentMsgId);
        FR_OverView.gameObject.SetActive(true);
        FR_Detail.gameObject.SetActive(false);
    }

    /// <summary>
    /// An unchanged value raises nothing. Otherwise the new flag is copied to every message in the
    /// band sharing the open message's type, then the type and value are reported.
    /// </summary>
    void OnIngonreMsg()
    {
        if (TypeMessage[(int)buttonState][currentMsgId].HasIngore == TG_Ign.value)
        {
            return;
        }
        TypeMessage[(int)buttonState][currentMsgId].HasIngore = TG_Ign.value;
        foreach (Msg m in TypeMessage[(int)buttonState].Values)
        {
            if (m.type == TypeMessage[(int)buttonState][currentMsgId].type)
            {
                m.HasIngore = TypeMessage[(int)buttonState][currentMsgId].HasIngore;
            }
        }
        IngnoreMeessage(TypeMessage[(int)buttonState][currentMsgId].type, TG_Ign.value);
    }
    #endregion

    #region 指针与翻页动画
    /// <summary>
    /// Moves one page width, (287 - 120) / allPage, over 4 / allPage seconds. If the step would
    /// pass the far bound by more than 10 units, the pointer first jumps to the opposite bound.
    /// Example going right with 3 pages: 175.67, 231.33, 287, then 287 + 55.67 overshoots, so it
    /// jumps to 120 and tweens to 175.67.
    /// </summary>
    void MovePointer(int allPage, bool right)
    {
        float pointerGap = (pointerRight - pointerLeft) / allPage;
        if (right)
        {
            if (Pointer.localPosition.x + pointerGap - pointerRight > 10)
            {
                PointerNormalize(false);
            }
            twr = Pointer.DOLocalMoveX(Pointer.localPosition.x + pointerGap, 4 / (float)allPage, false);
        }
        else
        {
            if (pointerLeft - Pointer.localPosition.x + pointerGap > 10)
            {
                PointerNormalize(true);
            }
            twr = Pointer.DOLocalMoveX(Pointer.localPosition.x - pointerGap, 4 / (float)allPage, false);
        }
        Globals.MSoundManager.PlaySound("SoundNoise");
        Globals.MUIManager.AddTweener(twr);
        twr.SetEase(Ease.Linear);
        twr.Play();
    }

    void SetPointer(int allPage, int page)
    {
        // Places the pointer at left + span * page / allPage with no tween.
        float gap = pointerLeft + (pointerRight - pointerLeft) * page / (float)allPage;
        Pointer.localPosition = new Vector3(gap, Pointer.localPosition.y);
    }

    /// <summary>
    /// true snaps to the right bound, false to the left; MovePointer uses it to wrap before
    /// tweening.
    /// </summary>
    void PointerNormalize(bool right)
    {
        if (right)
        {
            Pointer.localPosition = new Vector3(pointerRight, Pointer.localPosition.y);
        }
        else
        {
            Pointer.localPosition = new Vector3(pointerLeft, Pointer.localPosition.y);
        }
    }

    /// <summary>
    /// Fades the grid's parent out through its TweenAlpha over 2 / allPage seconds, redraws while
    /// hidden, then fades back in; the parent must carry a TweenAlpha.
    /// </summary>
    IEnumerator ChangePage()
    {
        TweenAlpha tween = ItemRoot.transform.parent.GetComponent<TweenAlpha>();
        tween.duration = 2 / (float)AllPage();
        tween.PlayForward();
        yield return new WaitForSeconds(tween.duration);
        ShowPage(isP2PMsgPage);
        tween.PlayReverse();
    }
    #endregion
}
