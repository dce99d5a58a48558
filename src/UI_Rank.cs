/*
 * Shows ranking boards chosen from a popup list and sorted in one of two orders. GetRankInfo shows
 * the cached data for the current board and order, or else queues that pair and requests it from
 * the server. SetRankItemsInfo files each reply under the oldest queued pair and shows it only if
 * that pair is still current. ShowRankingList copies each entry, formats its value with the
 * board's configured unit and passes the list to the view with the current order. The popup is
 * filled from the ranking config, and the order button toggles between the two orders and fetches
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Rank : UI_Logic
{
    private ISubscriber subRankFresh;

    private SPUI_Rank spui;
    private bool isClick;

    //排序方式
    public RankArrangeType arrType;

    //缓存获得的排行榜信息，第一个int为排行榜类型，第二个int为排行方式，以ArrangeType为准
    private Dictionary<int, Dictionary<int, Dictionary<ulong, RankingItem>>> AllRankingData = new Dictionary<int, Dictionary<int, Dictionary<ulong, RankingItem>>>();

    //当前的排行榜
    public int CurIndex;
    private RankingConfig rankConfig;
    private List<RankingItem> rankItems = new List<RankingItem>();
    private Dictionary<int, SPUI_Rank.RankTypeDesItem> rankDesDic = new Dictionary<int, SPUI_Rank.RankTypeDesItem>();
    //已发出但尚未返回的请求（排行榜类型，排行方式），按发送顺序
    private Queue<KeyValuePair<int, int>> pendingRequests = new Queue<KeyValuePair<int, int>>();

    public override void InitializeUI()
    {
        subRankFresh = EventManager.Subscribe(EventNames.RankEvent.Fresh);
        subRankFresh.Handler = SetRankItemsInfo;
        rankConfig = Globals.MDataTableManager.GetConfig<RankingConfig>();
        spui = gameObject.GetComponent<SPUI_Rank>();

        UIEventListener.Get(spui.BT_Close).onClick += ClickClose;
        UIEventListener.Get(spui.BT_ShowArrange).onClick += ShowRankContent;

        AddPopupListContent();
    }

    /// <summary>
    /// 向网端请求排行榜信息
    /// </summary>
    private void GetRankInfo()
    {
        // A cache hit needs both the board and the order; otherwise one request is queued and
        // sent, with both values cast to byte.
        if (AllRankingData.ContainsKey(CurIndex) && AllRankingData[CurIndex].ContainsKey((int)arrType))
        {
            ShowRankingList(AllRankingData[CurIndex][(int)arrType]);
        }
        else
        {
            // The pair is queued before sending so that the reply, matched in arrival order, finds
            // it.
            pendingRequests.Enqueue(new KeyValuePair<int, int>(CurIndex, (int)arrType));
            NetSender.Instance.OnRankInfos((byte)CurIndex, (byte)arrType);
        }
    }

    /// <summary>
    /// 显示排行榜信息
    /// </summary>
    private void ShowRankingList(Dictionary<ulong, RankingItem> rankDataDic)
    {
        rankItems.Clear();
        foreach (RankingItem item in rankDataDic.Values)
        {
            RankingItem ri = new RankingItem();
            ri.rank = item.rank;
            ri.id = item.id;
            ri.name = item.name;

            if (rankConfig != null)
            {
                if (CurIndex == 1)
                {
                    // Board 1 treats count as seconds: days are count / Day2Second, hours come
                    // from the remainder within a day, and minutes from the remainder within an
                    // hour. If Day2Second is 86400, count 90061 gives 1, 1, 1.
                    ri.res = string.Format(rankConfig.GetConfigElementByID(CurIndex).Unit,
                       item.count / GameDefine.Day2Second,
                       (item.count % GameDefine.Day2Second) / 3600,
                       (item.count % 3600) / 60);
                }
                else
                {
                    // Other boards put the raw count into the unit format.
                    ri.res = string.Format(rankConfig.GetConfigElementByID(CurIndex).Unit, item.count);
                }
            }

            ri.count = item.count;
            rankItems.Add(ri);
        }
        spui.SetRankInfo(rankItems);
        spui.SortType(arrType);
    }

    /// <summary>
    /// 服务端返回的排行榜信息
    /// </summary>
    private void SetRankItemsInfo(object[] agrs)
    {
        // The reply is filed under the board and order of the oldest request still waiting.
        Dictionary<ulong, RankingItem> rankDataDic = ((Dictionary<ulong, RankingItem>)agrs[0]);
        int boardIndex = CurIndex;
        int order = (int)arrType;
        // With no request waiting, the reply is filed under the current board and order.
        if (pendingRequests.Count > 0)
        {
            KeyValuePair<int, int> req = pendingRequests.Dequeue();
            boardIndex = req.Key;
            order = req.Value;
        }

        // A new inner dictionary replaces the board's entry, so only this order stays cached for
        // the board.
        AllRankingData[boardIndex] = new Dictionary<int, Dictionary<ulong, RankingItem>>();
        AllRankingData[boardIndex][order] = rankDataDic;
        // A reply for a board or order the user has already left is cached but not shown.
        if (boardIndex == CurIndex && order == (int)arrType)
        {
            ShowRankingList(rankDataDic);
        }
    }

    /// <summary>
    /// 添加滑动列表信息
    /// </summary>
    private void AddPopupListContent()
    {
        List<SPUI_PopList.PopListItem> popListItems = new List<SPUI_PopList.PopListItem>();
        if (null != spui.mpopupList)
        {
            foreach (RankingConfig.RankingObject obj in rankConfig._dictRankingObject.Values)
            {
                SPUI_Rank.RankTypeDesItem descItem = new SPUI_Rank.RankTypeDesItem();
                descItem.id = obj.ID;
                descItem.name = obj.Name;
                descItem.des = obj.Desc;
                descItem.unit = obj.Unit;

                SPUI_PopList.PopListItem item = new SPUI_PopList.PopListItem();
                item.id = obj.ID;
                item.name = obj.Name;
                item.rank = obj.Rank;

                popListItems.Add(item);
                // Dictionary.Add throws if two config rows share an ID.
                rankDesDic.Add(obj.ID, descItem);
            }
            spui.mpopupList.onClick += PopupListSelectItemChange;
            spui.mpopupList.SetBts(popListItems);
        }
    }

    /// <summary>
    /// 当前选择的选项发生变化（针对弹出菜单控件）
    /// </summary>
    /// <param name="go"></param>
    private void PopupListSelectItemChange(GameObject go)
    {
        // Each popup item's object name must parse as its board ID.
        int index = Int32.Parse(go.name);
        // Picking the board that is already shown does nothing.
        if (CurIndex != index)
        {
            CurIndex = index;

            GetRankInfo();
        }
    }
    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    /// <param name="go"></param>
    private void ClickClose(GameObject go)
    {
        subRankFresh.Unsubscribe();
        RetrunMain(go);
    }
    /// <summary>
    /// 点击显示increase或decrease，默认decrease
    /// </summary>
    /// <param name="go"></param>
    private void ShowRankContent(GameObject go)
    {
        UILabel lable = go.GetComponentInChildren<UILabel>();
        // isClick starts false, so the first click switches to OwnArrange and each later click
        // alternates the order.
        if (isClick)
        {
            isClick = false;
            lable.text = Language.Instance.GetWord(1001814);

            arrType = RankArrangeType.OrderArrange;
        }
        else
        {
            isClick = true;
            lable.text = Language.Instance.GetWord(1001815);

            arrType = RankArrangeType.OwnArrange;
        }

        GetRankInfo();
    }
}
