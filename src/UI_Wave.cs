/*
 * Shows the dead tide event in one of two modes, chosen once by CheckStatus when the UI opens. In
 * the warning phase it lists main resource points as refuge buttons with a countdown; a click
 * stores the chosen point in PlayerData and sends it through NetSender. In any other phase it
 * shows the result for the chosen refuge and the item gains or losses. InitializeUI must run
 * first, because both CloseUI overloads use spui and the dead-tide-start subscription it creates,
 * and both unsubscribe before returning to the main UI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class UI_Wave : UI_Logic
{
    private SPUI_Wave spui;
    /// <summary>
    /// Created in InitializeUI and released in both CloseUI overloads, so a DeadTideStart event
    /// closes this window only while it is open.
    /// </summary>
    private ISubscriber deadTideStart;
    public UI_Wave()
    {
    }
    public override void InitializeUI()
    {
        spui = gameObject.GetComponent<SPUI_Wave>();
        UIEventListener.Get(spui.BT_Close).onClick += CloseUI;
        CheckStatus();
        // Subscribed after CheckStatus, so the event handler is only attached once the initial
        // view has been built.
        deadTideStart = EventManager.Subscribe(EventNames.DeadTide.DeadTideStart);
        deadTideStart.Handler = CloseUI;
    }
    private void CloseUI(object[] args)
    {
        // The UI_Guidance window is deleted only while guidance branch record 20 is false; the
        // button close path does not do this.
        if (!PlayerData.Instance.Guidance.BranchRecord[20])
            Globals.MUIManager.DeleteUI<UI_Guidance>();
        deadTideStart.Unsubscribe();
        RetrunMain(null);
    }
    private void CloseUI(GameObject obj)
    {
        deadTideStart.Unsubscribe();
        RetrunMain(null);
    }
    /// <summary>
    /// 判断状态
    /// </summary>
    private void CheckStatus()
    {
        if (PlayerData.Instance.DeadTideData.status==DeadTide.DEAD_TIDE_STATUS.DEAD_TIDE_STATUS_WARNING)
        {
            SetStatus();
            SetCountDown();
        }
        else
        {
            SetStatusAfter();
            SetItems();
        }
    }
    private void SetCountDown()
    {
        // Remaining time is keepTime minus the time passed since startTime, truncated to int; with
        // keepTime 600 and 250.7 passed, the countdown gets 349.
        int time = (int)(PlayerData.Instance.DeadTideData.keepTime - Globals.MTimeManager.PassTime(PlayerData.Instance.DeadTideData.startTime));
        spui.SetCountDown(time);
    }
    private void SetStatus()
    {
        List<SPUI_Wave.BTState> list = new List<SPUI_Wave.BTState>();
        foreach (ResourcePoint point in PlayerData.Instance.ResourcePointDic.Values)
        {

            if (point.resPoinType==EResPointType.Main)
            {
                SPUI_Wave.BTState btn = new SPUI_Wave.BTState();
                btn.id = point.id;
                btn.state = (byte)point.resPoinStatus;
                // Only the point matching the stored refuge id is marked selected, so at most one
                // button starts selected.
                btn.selected = PlayerData.Instance.DeadTideData.refugetRespoint==btn.id;
                btn.name = point.maparea.Name;
                list.Add(btn);
            }
        }
        // Each button's handler finds its id by scanning DicID for the clicked object; if no entry
        // matches, id stays 0 and 0 is stored and sent.
        foreach (KeyValuePair<int, GameObject> pair in spui.DicID)
        {
            UIEventListener.Get(pair.Value).onClick += (GameObject obj) => {
                int id = 0;
                foreach (KeyValuePair<int, GameObject> p in spui.DicID)
                {
                    if(p.Value==obj)
                    {
                        id=p.Key;   
                    }
                }
                PlayerData.Instance.DeadTideData.refugetRespoint = id;
                NetSender.Instance.OnDeadTideSetRefuge(id);
                
            };
        }
        spui.SetState(list);
    }
    /// <summary>
    /// 撤离后
    /// </summary>
    private void SetStatusAfter()
    {
        Debug.Log(PlayerData.Instance.DeadTideData.refugetRespoint+"===========");
        SetStatusAfterBacis(PlayerData.Instance.DeadTideData.refugetRespoint);
    }
    private void SetStatusAfterBacis(int resPintID)
    {
        List<SPUI_Wave.BTState> list = new List<SPUI_Wave.BTState>();
        foreach (ResourcePoint point in PlayerData.Instance.ResourcePointDic.Values)
        {

            if (point.resPoinType == EResPointType.Main)
            {
                SPUI_Wave.BTState btn = new SPUI_Wave.BTState();
                btn.id = point.id;
                btn.state = (byte)point.resPoinStatus;
                btn.selected = resPintID == btn.id;
                btn.name = point.maparea.Name;
                list.Add(btn);
            }
        }
        spui.SetAfterState(list);
        // A positive refuge id selects the fallen or sheltered texts; 0 or below shows text
        // 1001305 and starts guidance branch 25.
        if (resPintID>0)
        {
            bool fallen=false;
            // The refuge counts as fallen if its id appears anywhere in fallRespint; the scan
            // stops at the first match.
            foreach (int id in PlayerData.Instance.DeadTideData.fallRespint)
            {
                if(id==resPintID)
                {
                    fallen=true;
                    break;
                }
            }
            if (fallen)
            {
                //已攻陷
                if (PlayerData.Instance.DeadTideData.refugeWillFall)
                {
                    // For a fallen refuge, refugeWillFall picks text 1001306 with guidance branch
                    // 23; otherwise text 1001304 with branch 24.
                    spui.LB_Result.text = Language.Instance.GetWord(1001306);
                    Globals.MGuidanceManager.BranchGuidance(23, 0);
                }
                else
                {
                    spui.LB_Result.text = Language.Instance.GetWord(1001304);
                    Globals.MGuidanceManager.BranchGuidance(24, 0);
                }
            }
            else
            {
                //成功避难
                spui.LB_Result.text = Language.Instance.GetWord(1001303);
                Globals.MGuidanceManager.BranchGuidance(22, 0);
            }

        }
        else
        {
            //空闲
            spui.LB_Result.text = Language.Instance.GetWord(1001305);
            Globals.MGuidanceManager.BranchGuidance(25, 0);
        }
    }
    private void SetItems()
    {
        List<SPUI_Wave.Item> list=new List<SPUI_Wave.Item>();
        Dictionary<int,int> dic=new Dictionary<int, int>();
        Dictionary<int,int> dic1=new Dictionary<int, int>();
        // Duplicate item ids are summed, so entries (5, 3) and (5, -1) become id 5 with count 2.
        foreach(DeadTide.DopItems item in PlayerData.Instance.DeadTideData.items)
        {
            if (dic1.ContainsKey(item.id))
            {
                dic1[item.id] += item.count;
            }
            else
            {
                dic1[item.id] = item.count;
            }
        }
        HelpUtil.ConvertItem(ref dic, dic1);
        ItemConfig.ItemObject data = null;
        foreach (KeyValuePair<int,int> pair in dic)
        {
            data = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(pair.Key);
            SPUI_Wave.Item item = new SPUI_Wave.Item();
            item.id = pair.Key;
            // The sign gives the direction and num the size: -4 becomes num 4 with isUp false, and
            // 0 also gives isUp false.
            item.num=Mathf.Abs(pair.Value);
            item.isUp = pair.Value > 0;
            item.icon =data.Icon;
            item.rank = data.Rank;
            list.Add(item);
        }
        // Runs on every call to SetItems, that is, each time the UI opens outside the warning
        // phase.
        HelpUtil.AddItem(dic);
        List<GameObject> gos=spui.SetItems(list);
        foreach(GameObject a in gos)
        {
            // Each item object returned by spui.SetItems gets the shared press handler from
            // MUIManager.
            UIEventListener.Get(a).onPress += Globals.MUIManager.PressGameObj;
        }
    }


}
