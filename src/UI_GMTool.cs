/*
 * Debug command panel: each button reads its input fields, validates the numbers and sends a
 * numbered GM command through NetSender, remembering which command went last. Replies arrive
 * through an EventManager subscription and are shown as message labels based on that remembered
 * command, so every reply is read as the answer to the latest command sent. A second subscription
 * counts down test-wave replies started by TestWeave. Both subscriptions are made in InitializeUI
 * and dropped in CloseUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_GMTool : UI_Logic
{
    private SPUI_GMTool spui;

    /// <summary>
    /// SendCMD casts these values to ushort and sends them as the command code.
    /// </summary>
    private enum ENUM_GM_CMD
    {
        GM_CMD_UNKNOWN = 0,
        GM_CMD_EVENT_TIRGGER = 1, // ID
        GM_CMD_EVENT_CHANGE_FLAG = 2,         //下标 值
        GM_CMD_EVENT_QUERY_FLAG = 3,  //下标
        GM_CMD_EVENT_RESET_FLAG = 4, 
        GM_CMD_BATTLE_START = 5, //关卡 参数 资源点
    }

    private ISubscriber meesageReturn;
    private ISubscriber sbTestwaves;

    /// <summary>
    /// Maps each map-area name shown in the list to its id; a repeated name keeps the last id.
    /// </summary>
    private Dictionary<string, int> resId = new Dictionary<string, int>();

    public UI_GMTool()
    {

    }

    public override void InitializeUI()
    {
        spui = gameObject.GetComponent<SPUI_GMTool>();

        UIEventListener.Get(spui.BT_Close).onClick += CloseUI;
        UIEventListener.Get(spui.BT_Battle).onClick += SendMessage;
        UIEventListener.Get(spui.BT_Tirgger).onClick += SendMessage;
        UIEventListener.Get(spui.BT_Change).onClick += SendMessage;
        UIEventListener.Get(spui.BT_Check).onClick += SendMessage;
        UIEventListener.Get(spui.BT_Rest).onClick += SendMessage;
        UIEventListener.Get(spui.BT_Test).onClick += SendMessage;
        SetList();
        meesageReturn = EventManager.Subscribe(EventNames.Other.GMTool);
        meesageReturn.Handler = new System.Action<object[]>(GMReturn);

        sbTestwaves = EventManager.Subscribe(EventNames.Other.GMToolTestZombie);
        sbTestwaves.Handler = new System.Action<object[]>(TestWaves);
    }

    private void SetList()
    {
        spui.List_Battle_Res.Clear();
        string value = string.Empty;
        var datas = Globals.MDataTableManager.GetConfig<MapAreaConfig>()._dictMapAreaObject;
        foreach (MapAreaConfig.MapAreaObject o in datas.Values)
        {
            if(string.IsNullOrEmpty(value))
            {
                // The first area in the dictionary's enumeration order becomes the selected
                // default.
                value = o.Name;
            }
            spui.List_Battle_Res.AddItem(o.Name);
            resId[o.Name] = o.Id;
        }

        spui.List_Battle_Res.value = value;
    }

    private void SendMessage(GameObject obj)
    {
        if(obj == spui.BT_Battle)
        {
            SetBattle();
        }
        else if(obj == spui.BT_Tirgger)
        {
            TirggerEvent();
        }
        else if(obj == spui.BT_Change)
        {
            SetTirggerFlag();
        }
        else if(obj == spui.BT_Check)
        {
            CkeckTirgger();
        }
        else if(obj == spui.BT_Rest)
        {
            RestFlag();
        }
        else if(obj == spui.BT_Test)
        {
            TestWeave();
        }
    }

    /// <summary>
    /// 关卡 数量  资源点 
    /// </summary>
    private void SetBattle()
    {
        // Slots sent: 0 is the resource-point id, 1 the count, 2 the stage.
        float[] pram = new float[3];

        float stage = -1;
        // float.TryParse writes 0 on failure, so the -1 starting values are always replaced.
        float.TryParse(spui.IP_Battle_Stage.value, out stage);
        float num = -1;
        float.TryParse(spui.IP_Battle_Pram.value, out num);
        Debug.Log(spui.List_Battle_Res.value + "error");
        if (resId.ContainsKey(spui.List_Battle_Res.value))
        {
            // When the name is unknown, only a label is shown; slot 0 stays 0 and sending still
            // goes ahead unless the check below returns.
            pram[0] = resId[spui.List_Battle_Res.value];
        }
        else
        {
            Globals.MUIManager.CreatMessageLabel("ResPoint Error");
        }

        // Returns only when both stage and count are zero or less; one positive value is enough to
        // send.
        if (stage <= 0 && num <= 0)
        {
            Globals.MUIManager.CreatMessageLabel("Stage Error OR Prams Error");
            return;
        }
        pram[2] = stage;
        pram[1] = num;
        SendCMD(ENUM_GM_CMD.GM_CMD_BATTLE_START, pram);
    }

    private void TirggerEvent()
    {
        float[] pram = new float[1];
        float num = 0;

        float.TryParse(spui.IP_Tirgger_ID.value, out num);

        if (num <= 0)
        {
            Globals.MUIManager.CreatMessageLabel("EvenIId Error");
            return;
        }
        pram[0] = num;
        SendCMD(ENUM_GM_CMD.GM_CMD_EVENT_TIRGGER, pram);
    }

    /// <summary>
    /// 已改变flag值
    /// </summary>
    private void SetTirggerFlag()
    {
        float[] pram = new float[2];
        float num = 0;
        float num2 = 0;
        float.TryParse(spui.IP_Change_FlagIndex.value, out num);
        float.TryParse(spui.IP_Change_FlagVal.value, out num2);
        // Index and value may be 0 here, unlike the trigger id and the checked index, which must
        // be positive.
        if (num < 0)
        {
            Globals.MUIManager.CreatMessageLabel("Flag Error");
            return;
        }
        if (num2 < 0)
        {
            Globals.MUIManager.CreatMessageLabel("Flag Val Error");
            return;
        }
        pram[0] = num;
        pram[1] = num2;
        SendCMD(ENUM_GM_CMD.GM_CMD_EVENT_CHANGE_FLAG, pram);
    }

    private void CkeckTirgger()
    {
        float[] pram = new float[1];
        float num = 0;

        float.TryParse(spui.IP_Check_FlagIndex.value, out num);

        if (num <= 0)
        {
            Globals.MUIManager.CreatMessageLabel("Flag index Error");
            return;
        }
        pram[0] = num;
        SendCMD(ENUM_GM_CMD.GM_CMD_EVENT_QUERY_FLAG, pram);
    }

    private void RestFlag()
    {
        // Sent with a null parameter array.
        SendCMD(ENUM_GM_CMD.GM_CMD_EVENT_RESET_FLAG, null);
    }

    private ENUM_GM_CMD currentTye;

    private void SendCMD(ENUM_GM_CMD _type, float[] pram)
    {
        // Recorded before sending so GMReturn can interpret the next reply.
        currentTye = _type;
        NetSender.Instance.OnGMCommone((ushort)_type, pram);
    }

    private void GMReturn(object[] args)
    {
        switch (currentTye)
        {
            case ENUM_GM_CMD.GM_CMD_EVENT_RESET_FLAG:
                Globals.MUIManager.CreatMessageLabel("重置flag成功");
                break;
            case ENUM_GM_CMD.GM_CMD_EVENT_TIRGGER:
                Globals.MUIManager.CreatMessageLabel("成功触发事件");
                break;
            case ENUM_GM_CMD.GM_CMD_EVENT_CHANGE_FLAG:
                Globals.MUIManager.CreatMessageLabel("成功设置flag");
                break;
            case ENUM_GM_CMD.GM_CMD_BATTLE_START:
                Globals.MUIManager.CreatMessageLabel("成功设置战斗信息");
                break;
            case ENUM_GM_CMD.GM_CMD_EVENT_QUERY_FLAG:
                // A query reply carries a float array in args[0]; its first element is shown in
                // green through NGUI color tags.
                float[] backs = (float[])args[0];
                Globals.MUIManager.CreatMessageLabel(string.Format("要查询的Flag现在被标记为：[00ff00]{0}[-]", backs[0]));
                break;
        }
    }
    /// <summary>
    /// Count of test-wave replies still expected; each TestWaves event with a positive count
    /// consumes one, and "OK" appears when it reaches zero.
    /// </summary>
    int TESTWAVES = 0;

    void TestWaves(object[] args)
    {
        if (TESTWAVES > 0)
        {
            WriteConfigFile(Globals.MUIManager.GetUI<UI_Main>().TestDead());
            TESTWAVES--;
            if (TESTWAVES == 0)
            {
                Globals.MUIManager.CreatMessageLabel("OK");
            }
        }
    }

    private void TestWeave()
    {
        int amount = 0;
        int.TryParse(spui.IP_Waves_Num.value,out amount);
        if (amount <=0)
        {
            Globals.MUIManager.CreatMessageLabel("Number Error");
            return;
        }
        // More than 100 requests need a confirmation dialog first; up to 100 are sent at once.
        // Each request raises TESTWAVES by one before it is sent.
        if (amount > 100)
        {
            Globals.MUIManager.CreatMBSuerDo((go) =>
            {
                for (int i = 0; i < amount; i++)
                {
                    TESTWAVES += 1;
                    NetSender.Instance.OnDeadTideTest();
                }
            }, "小心你的电脑卡死！", 0);
        }
        else
        {
            for (int i = 0; i < amount; i++)
            {
                TESTWAVES += 1;
                NetSender.Instance.OnDeadTideTest();
            }
        }
    }

    private void CloseUI(GameObject obj)
    {
        // Both subscriptions are dropped before returning to the main UI, so their handlers stop
        // firing.
        sbTestwaves.Unsubscribe();
        meesageReturn.Unsubscribe();
        RetrunMain(null);
    }

    public static void WriteConfigFile(string str)
    {
        

    }

}
