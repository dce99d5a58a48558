/*
 * Shows radio messages, grouped by the frame each message type is shown in, plus a list of friend
 * chats. InitializeUI creates one empty group per ShowFrame value in the radio config, copies
 * every radio message into the group for its type and passes the groups to the view. The view's
 * read, delete and ignore callbacks go straight to the radio manager. Friend chats are rebuilt
 * from the chat manager on init and on each new P2P message event, after which the view refreshes
 * section 3. New-message flags are computed on open and on each back click.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_Radio : UI_Logic
{
    private ISubscriber sbNewFirendMessage;
    private SPUI_Radio spui;

    public override void InitializeUI()
    {
        spui = gameObject.GetComponent<SPUI_Radio>();

        UIEventListener.Get(spui.BT_Close).onClick += ClickClose;
        UIEventListener.Get(spui.BT_Writte).onClick += ClickWritte;
        spui.OnBackClick += CheckNew;
        CheckNew();

        Dictionary<int, Dictionary<ulong, SPUI_Radio.Msg>> types = new Dictionary<int, Dictionary<ulong, SPUI_Radio.Msg>>();
        RadioConfig radioConfig = Globals.MDataTableManager.GetConfig<RadioConfig>();

        foreach (RadioConfig.RadioObject temp in radioConfig._dictRadioObject.Values)
        {
            // Groups come from the config, so a frame with no messages still gets an empty group.
            if (!types.ContainsKey((int)temp.ShowFrame))
            {
                types[(int)temp.ShowFrame] = new Dictionary<ulong, SPUI_Radio.Msg>();
            }
        }

        foreach (RadioMessage temp in Globals.MRadioManager.AllRadioMsg.Values)
        {
            SPUI_Radio.Msg msg = new SPUI_Radio.Msg();
            msg.type = temp.Type.Type;

            msg.birthTIme = temp.BirthTime;
            msg.hasRead = temp.HasRead;
            msg.id = (ulong)temp.ID;

            msg.CanIngnore = temp.Type.CanIngnore;
            msg.HasIngore = temp.Type.HasIngnore;
            msg.title = temp.Tite;
            msg.content = temp.Content;

            // A message can be shown on the map only when it has a position.
            msg.CanAim = (temp.Pos != null);

            // The message type's SHowFrame must be one of the config's ShowFrame values, or this
            // lookup throws KeyNotFoundException.
            types[(int)temp.Type.SHowFrame][msg.id] = msg;
        }

        sbNewFirendMessage = EventManager.Subscribe(EventNames.Chat.NewP2PMessage);
        sbNewFirendMessage.Handler = FreshFirendInfo;

        spui.FreshMsgs(types);
        spui.ReadMeessage += Globals.MRadioManager.ReadMessage;
        spui.DeleteMeessage += Globals.MRadioManager.DeleteMessage;
        spui.IngnoreMeessage += Globals.MRadioManager.IngnoreMessge;
        spui.ShowInMapMessage += ShowInMap;

        InitChatFormation();
        SetFriend();
    }
    static UIManager.GUICallback<UI_Chat> acl;
    void CheckNew()
    {
        bool hasSys = Globals.MRadioManager.HasSystemMsgNew();
        bool hasCommon = Globals.MRadioManager.HasCommonMsgNew();
        bool hasFriend = false;
        // Stops at the first friend with unread chat.
        foreach (var item in Globals.MChatManager.FriendChatInfo.Values)
        {
            if (item.HasNew)
            {
                hasFriend = true;
                break;
            }
        }
        spui.SetHasNew(hasCommon, hasSys, hasFriend);
    }

    #region Friend

    /// <summary>
    /// 好友聊天格式绑定
    /// </summary>
    private void InitChatFormation()
    {
        spui.ShowChatMessage += ClickOneChat;
        spui.ReadChatMessage += ReadOneChat;
    }
    private void ClickOneChat(ulong id)
    {
        Globals.MUIManager.AddUI<UI_Chat>((uiPage) =>
        {
            uiPage.Show(1, id);
        });
    }

    void ReadOneChat(ulong id)
    {
        // The indexer throws if the id is not in FriendChatInfo.
        Globals.MChatManager.FriendChatInfo[id].HasNew = false;
    }
    void SetFriend()
    {
        List<SPUI_Radio.Msg> chats = new List<SPUI_Radio.Msg>();

        var friends = Globals.MChatManager.FriendChatInfo.Values;

        foreach (var one in friends)
        {
            SPUI_Radio.Msg msg = new SPUI_Radio.Msg();
            msg.friendID = one.FriendID;
            // The title is the friend's name followed by a player code, derived from the friend
            // id, in parentheses.
            msg.title = string.Format("{0} ({1})", one.FriendName, HelpUtil.PlayerCode(one.FriendID));
            // The read state is the inverse of HasNew.
            msg.hasRead = !one.HasNew;
            chats.Add(msg);
        }
        spui.FriendsInfo = chats;
    }

    /// <summary>
    /// 服务器给的好友信息（重新给），进行界面的刷新
    /// </summary>
    /// <param name="args"></param>
    public void FreshFirendInfo(object[] args = null)
    {
        SetFriend();
        spui.FreshUI(3);
    }

    #endregion
    /// <summary>
    /// 回调到雷达做处理
    /// </summary>
    private void ShowInMap(int id)
    {
        // Pos may be an int or a Vector2, and each is turned into a camera target by
        // UI_Main.CameraLookPos; any other type leaves the target at zero.
        object pos = Globals.MRadioManager.AllRadioMsg[id].Pos;
        if (pos == null)
        {
            return;
        }

        Vector2 aimPos = new Vector2();
        if (pos is int)
        {
            aimPos = Globals.MUIManager.GetUI<UI_Main>().CameraLookPos((int)pos);
        }
        else if (pos is Vector2)
        {
            aimPos = Globals.MUIManager.GetUI<UI_Main>().CameraLookPos((Vector2)pos);
        }
        // The page is closed before the camera moves, which also drops the friend message
        // subscription.
        ClickClose(null);
        
        Globals.MUIManager.GetUI<UI_Main>().SetCameraPos(aimPos, true);
    }

    private void ClickWritte(GameObject go)
    {
        // Writing opens only while today's chat limit is above zero; otherwise a fixed message
        // label is shown.
        if (PlayerData.Instance.TodayChatLimit > 0)
        {
            Globals.MUIManager.AddUI<UI_Chat>((uiPage) =>
            {
                uiPage.ShowOnlyWritte();
            });
        }
        else
        {
            Globals.MUIManager.CreatMessageLabel(1001618);
        }
    }
    /// <summary>
    /// 点关闭距离
    /// </summary>
    /// <param name="go"></param>
    private void ClickClose(GameObject go)
    {
        sbNewFirendMessage.Unsubscribe();
        RetrunMain(go);
    }
}
