/*
 * Shows the top ranking for one resource point. A caller passes the point's name and id to
 * SetResPointName, which shows the name and sends a top-ranking request. The reply event builds
 * one row per entry, ranked by its position in the list starting at 1, and hands the rows to the
 * view. Closing removes the event subscription.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_ResPointRank : UI_Logic
{
    private ISubscriber subResPointRankFresh;
    private SPUI_ResPointRank spui;
    private List<SPUI_ResPointRank.ResPointRankItem> rankItemsList = new List<SPUI_ResPointRank.ResPointRankItem>();

    public override void InitializeUI()
    {
        subResPointRankFresh = EventManager.Subscribe(EventNames.ResPointRankInfo.FreshTop);
        subResPointRankFresh.Handler = FreshResPointRank;
        spui = gameObject.GetComponent<SPUI_ResPointRank>();
        UIEventListener.Get(spui.BT_Close).onClick += ClickClose;
    }

    /// <summary>
    /// 资源点的名称：放在界面文件中的资源点Tile标签里
    /// </summary>
    /// <param name="name"></param>
    public void SetResPointName(string name,int id)
    {
        spui.ShowResPointName(name);
        // The rows arrive later through the FreshTop event, so the subscription made in
        // InitializeUI must already exist.
        NetSender.Instance.OnGetBattleRankTopReq(id);
    }

    void FreshResPointRank(object[] args)
    {
        // The first event argument must be a CMsgBattleRankTopRes, or the cast throws.
        CMsgBattleRankTopRes result = (CMsgBattleRankTopRes)args[0];

        for (int i = 0; i < result.rankInfoList.Count; i++)
        {
            SPUI_ResPointRank.ResPointRankItem item = new SPUI_ResPointRank.ResPointRankItem();

            // The rank comes from the entry's order in the reply, not from a field: the first
            // entry is rank 1.
            item.rank = i + 1;
            item.name = result.rankInfoList[i].roleName;
            item.id = result.rankInfoList[i].roleId;
            item.count = result.rankInfoList[i].rankPoint;

            rankItemsList.Add(item);
        }
        spui.SetRankInfo(rankItemsList);
    }

    private void ClickClose(GameObject go)
    {
        subResPointRankFresh.Unsubscribe();
        Close();
    }
}
