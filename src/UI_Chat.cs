/*
 * Runs one chat window in one of three modes: reading a private conversation, writing a private
 * message with no conversation shown, or the MA chat. InitializeUI subscribes to the four chat
 * events and reads the input length limit and the initial message count from function parameters.
 * Show or ShowOnlyWritte then chooses the mode in CState. Text is sent only after the input box
 * was selected and edited, and it is kept in sentText until the SendBack or MAResult event records
 * it. Older private messages load in pages of 20 as the list is dragged to its end, and ClickClose
 * drops all four subscriptions before closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_Chat : UI_Logic
{
    public UI_Chat()
    {
    }

    public override void InitializeUI()
    {
        this.sbNewFirendMessage = EventManager.Subscribe(EventNames.Chat.NewP2PMessage);
        this.sbNewFirendMessage.Handler = new Action<object[]>(this.FreshFirendInfo);
        this.sbNewMAMessage = EventManager.Subscribe(EventNames.Chat.NewMAMessage);
        this.sbNewMAMessage.Handler = new Action<object[]>(this.FreshMAInfo);
        this.sbSendBack = EventManager.Subscribe(EventNames.Chat.SendBack);
        this.sbSendBack.Handler = new Action<object[]>(this.OnSendBack);
        this.sbMAResult = EventManager.Subscribe(EventNames.Chat.MAResult);
        this.sbMAResult.Handler = new Action<object[]>(this.OnMAResult);

        this.spui = base.gameObject.GetComponent<SPUI_Chat>();
        // The field defaults of 10 and 20 are replaced here by function parameters 1002 and 1003,
        // and the first one also caps the input box length.
        this.MAX_LEN = Globals.MDataTableManager.GetFuncParaInt(1002);
        this.SHOWED_MSG_NUM = Globals.MDataTableManager.GetFuncParaInt(1003);
        spui.IP_Dialog.characterLimit = MAX_LEN;

        UIEventListener.Get(this.spui.BT_Close).onClick += new UIEventListener.VoidDelegate(this.ClickClose);
        UIEventListener.Get(this.spui.BT_Send).onClick += new UIEventListener.VoidDelegate(this.ClickSend);
        UIEventListener.Get(spui.BT_Trash).onClick += new UIEventListener.VoidDelegate(this.DeleteMsg);
        UIEventListener.Get(this.spui.mDragMask).onPress += new UIEventListener.BoolDelegate(this.DragPanelProp);
        EventDelegate.Add(this.spui.IP_Dialog.onSubmit, new EventDelegate.Callback(this.CommitMessage));
        EventDelegate.Add(this.spui.IP_Dialog.onChange, new EventDelegate.Callback(this.ChagneMessage));
        UIEventListener.Get(this.spui.IP_Dialog.gameObject).onSelect += new UIEventListener.BoolDelegate(this.Seletct);
        spui.currentTime = Globals.MTimeManager.ServerLongTimeNow();
    }

    /// <summary>
    /// Only a select sets FocusInput. Losing focus leaves it true, and only RemoveFocus clears it.
    /// </summary>
    private void Seletct(GameObject go, bool state)
    {
        if (state)
        {
            FocusInput = state;
        }
    }

    /// <summary>
    /// Any edit marks the text as changed; RemoveFocus resets the flag.
    /// </summary>
    private void ChagneMessage()
    {
        ChangeInput = true;
    }

    /// <summary>
    /// Walks message indexes in groups of 20 (index 45 falls in group 2), the same page size that
    /// LoadPageProp uses.
    /// </summary>
    private void Paged()
    {
        ChatManager.ChatData currentChat = Globals.MChatManager.CurrentChat;
        int value = -1;
        for (int i = 0; i < currentChat.Messages.Count; i++)
        {
            if (value != i / 20)
            {
                value = i / 20;
            }
        }
    }

    /// <summary>
    /// A nonzero showID opens that friend's private chat, and 0 opens the MA chat. Either way the
    /// conversation is marked read, and the read flags are saved to file at the end.
    /// </summary>
    public void Show(byte showType, ulong showID = 0uL)
    {
        this.CURRENT_FRIEND = showID;
        if (showID != 0UL)
        {
            this.spui.SetSkin(showType, Globals.MChatManager.FriendChatInfo[showID].FriendName);
            Globals.MChatManager.FriendChatInfo[showID].HasNew = false;
            this.CState = State.ReadP2P;
            Globals.MChatManager.ReadOneP2PChat(showID);
            ChatManager.ChatData currentChat = Globals.MChatManager.CurrentChat;
            List<SPUI_Chat.UIChatItem> list = new List<SPUI_Chat.UIChatItem>();
            // k is the index of the first message shown. With 50 messages and SHOWED_MSG_NUM at
            // 20, k is 30 and indexes 30 to 49 are shown. With 12 messages k is 0 and all of them
            // are shown.
            this.k = Mathf.Max(currentChat.Messages.Count - this.SHOWED_MSG_NUM, 0);
            for (int i = this.k; i < currentChat.Messages.Count; i++)
            {
                SPUI_Chat.UIChatItem uichatItem = default(SPUI_Chat.UIChatItem);
                ChatManager.ChatMessage chatMessage = currentChat.Messages[i];
                uichatItem.isMe = chatMessage.IsMe;
                if (chatMessage.IsMe)
                {
                    uichatItem.id = PlayerData.Instance.BasicData.ID;
                    uichatItem.name = PlayerData.Instance.BasicData.Name;
                }
                else
                {
                    uichatItem.id = currentChat.FriendID;
                    uichatItem.name = currentChat.PlayerName;
                }
                uichatItem.info = chatMessage.Content;
                uichatItem.sendRecvTime = chatMessage.SendTime;
                list.Add(uichatItem);
            }
            this.spui.SetMsgRecord(list);
        }
        else
        {
            this.spui.SetSkin(showType, string.Empty);
            this.CState = State.MAChat;
            Globals.MChatManager.ReadMAChat();
            ChatManager.MAChatData currentMAChatData = Globals.MChatManager.CurrentMAChatData;
            // Loaded stays true until ClickClose resets it. All MA messages are shown with no
            // paging, and isMe compares the sender id with the player's id.
            currentMAChatData.Loaded = true;
            currentMAChatData.HasNew = false;
            List<SPUI_Chat.UIChatItem> list2 = new List<SPUI_Chat.UIChatItem>();
            foreach (ChatManager.MAChatMessage current in currentMAChatData.Messages)
            {
                SPUI_Chat.UIChatItem item = new SPUI_Chat.UIChatItem();
                item.isMe = (current.FriendID == PlayerData.Instance.BasicData.ID);
                item.id = current.FriendID;
                item.info = current.Content;
                item.name = current.FriendName;
                item.sendRecvTime = current.SendTime;
                list2.Add(item);
            }
            this.spui.SetMsgRecord(list2);
        }
        Globals.MChatManager.SaveReadSignFile();
    }

    /// <summary>
    /// On release with the scrollbar at its end (value 1), loads the next older page unless paging
    /// already ran past the messages.
    /// </summary>
    private void DragPanelProp(GameObject sender, bool ispress)
    {
        if (!ispress && this.spui.mSBar.value == 1f && !this.loadReadyProp)
        {
            this.pageProp++;
            this.LoadPageProp(this.pageProp);
        }
    }

    /// <summary>
    /// Page p covers indexes from max(k - (p-1)*20, 0) - 1 down to max(k - p*20, 0), added newest
    /// first with AddOneMsgAtEnd. With k = 30, page 1 adds 29 down to 10, page 2 adds 9 down to 0,
    /// and page 3 adds nothing.
    /// </summary>
    private void LoadPageProp(int page)
    {
        int num = Mathf.Max(this.k - page * 20, 0);
        int num2 = Mathf.Max(this.k - (page - 1) * 20, 0);
        for (int i = num2 - 1; i >= num; i--)
        {
            // An index past the message count marks loading as finished, which stops DragPanelProp
            // from loading more.
            if (Globals.MChatManager.CurrentChat.Messages.Count > i)
            {
                ChatManager.ChatMessage chatMessage = Globals.MChatManager.CurrentChat.Messages[i];
                SPUI_Chat.UIChatItem item = default(SPUI_Chat.UIChatItem);
                item.isMe = chatMessage.IsMe;
                if (item.isMe)
                {
                    item.id = PlayerData.Instance.BasicData.ID;
                    item.name = PlayerData.Instance.BasicData.Name;
                }
                else
                {
                    item.id = Globals.MChatManager.CurrentChat.FriendID;
                    item.name = Globals.MChatManager.CurrentChat.PlayerName;
                }
                item.info = chatMessage.Content;
                item.sendRecvTime = chatMessage.SendTime;
                this.spui.AddOneMsgAtEnd(item);
            }
            else
            {
                this.loadReadyProp = true;
                break;
            }
        }
        base.StartCoroutine(this.Loading());
    }

    /// <summary>
    /// Waits one second and ends. StartCoroutine returns at once, so LoadPageProp does not wait for
    /// it.
    /// </summary>
    private IEnumerator Loading()
    {
        yield return new WaitForSeconds(1f);
        yield break;
    }

    /// <summary>
    /// Asks for confirmation first. On confirm it deletes the stored private messages with
    /// CURRENT_FRIEND and closes through ClickClose, which also unsubscribes.
    /// </summary>
    public void DeleteMsg(GameObject go)
    {
        Globals.MUIManager.CreatMBSuerDo(delegate (GameObject sender)
        {
            Globals.MChatManager.DeleteP2PMessage(this.CURRENT_FRIEND);
            this.ClickClose(go);
        }, "[FF0000]Are you sure?[-]", 0);
    }

    /// <summary>
    /// Each incoming message resets the input box, so a draft being typed is lost. Only a message
    /// of the private conversation shown is added; ChatManager passes null for other friends.
    /// </summary>
    public void FreshFirendInfo(object[] args = null)
    {
        RemoveFocus();
        if (args != null && args[0] != null && this.CState == State.ReadP2P)
        {
            ChatManager.ChatMessage chatMessage = (ChatManager.ChatMessage)args[0];
            SPUI_Chat.UIChatItem item = default(SPUI_Chat.UIChatItem);
            item.isMe = chatMessage.IsMe;
            if (chatMessage.IsMe)
            {
                item.id = PlayerData.Instance.BasicData.ID;
                item.name = PlayerData.Instance.BasicData.Name;
            }
            else
            {
                item.id = Globals.MChatManager.CurrentChat.FriendID;
                item.name = Globals.MChatManager.CurrentChat.PlayerName;
            }
            item.info = chatMessage.Content;
            item.sendRecvTime = chatMessage.SendTime;
            
            this.spui.AddOneMsg(item);
            // The message is now on screen, so the friend's unread flag is cleared again.
            Globals.MChatManager.FriendChatInfo[this.CURRENT_FRIEND].HasNew = false;
        }
    }

    /// <summary>
    /// Unlike FreshFirendInfo, this adds the message without checking CState and clears the MA
    /// chat's unread flag. The input box is reset first in the same way.
    /// </summary>
    public void FreshMAInfo(object[] args = null)
    {
        RemoveFocus();
        if (args != null && args[0] != null)
        {
            ChatManager.MAChatMessage mAChatMessage = (ChatManager.MAChatMessage)args[0];
            SPUI_Chat.UIChatItem item = default(SPUI_Chat.UIChatItem);
            item.isMe = (mAChatMessage.FriendID == PlayerData.Instance.BasicData.ID);
            if (item.isMe)
            {
                item.id = PlayerData.Instance.BasicData.ID;
                item.name = PlayerData.Instance.BasicData.Name;
            }
            else
            {
                item.id = mAChatMessage.FriendID;
                item.name = mAChatMessage.FriendName;
            }
            item.info = mAChatMessage.Content;
            item.sendRecvTime = mAChatMessage.SendTime;
            
            this.spui.AddOneMsg(item);
            Globals.MChatManager.CurrentMAChatData.HasNew = false;
        }
    }

    /// <summary>
    /// Puts the default text back and clears both flags, so CommitMessage refuses to send until the
    /// box is selected and edited again.
    /// </summary>
    private void RemoveFocus()
    {
        spui.IP_Dialog.value = spui.IP_Dialog.defaultText;
        spui.IP_Dialog.RemoveFocus();
        ChangeInput = false;
        FocusInput = false;
    }

    /// <summary>
    /// Write-only mode loads no history, and CommitMessage then sends to friend id 0.
    /// </summary>
    public void ShowOnlyWritte()
    {
        this.CState = State.WritteP2P;
        this.spui.SetSkin(0, string.Empty);
    }

    private void ClickSend(GameObject go)
    {
            this.CommitMessage();
    }

    /// <summary>
    /// Called from both the send button and the input's submit. Empty text shows message 1001618
    /// instead of sending. The mode decides the request: WritteP2P sends to id 0, ReadP2P to
    /// CURRENT_FRIEND, and MAChat goes to the MA chat request.
    /// </summary>
    private void CommitMessage()
    {
        if (!FocusInput || !ChangeInput)
        {
            return;
        }
        if (this.spui.IP_Dialog.value.Length < 1)
        {
            Globals.MUIManager.CreatMessageLabel(1001618);
            return;
        }
        this.sentText = this.spui.IP_Dialog.value;
        if (this.CState == State.WritteP2P)
        {
            NetSender.Instance.OnChatP2PReq(this.spui.IP_Dialog.value, 0uL);
            return;
        }
        if (this.CState == State.ReadP2P)
        {
            NetSender.Instance.OnChatP2PReq(this.spui.IP_Dialog.value, this.CURRENT_FRIEND);
            return;
        }
        if (this.CState == State.MAChat)
        {
            NetSender.Instance.OnChatMilitaryActionReq(this.spui.IP_Dialog.value);
        }
    }

    /// <summary>
    /// The server acknowledgment records the text kept at the send, as an incoming message may reset
    /// the box before the reply. A write-only send uses one of today's chat allowance and closes.
    /// </summary>
    public void OnSendBack(object[] args = null)
    {
        if (this.CState == State.WritteP2P)
        {
            PlayerData.Instance.TodayChatLimit -= 1;
            this.ClickClose(null);
            Globals.MUIManager.CreatMessageLabel(1003310);
            return;
        }
        if (this.CState == State.ReadP2P)
        {
            Globals.MChatManager.HasSendP2PMessage(this.sentText, this.CURRENT_FRIEND);
        }
    }

    /// <summary>
    /// Records the last sent text as the player's own MA message in ChatManager.
    /// </summary>
    public void OnMAResult(object[] args = null)
    {
        Globals.MChatManager.HasSendMAMessage(this.sentText);
    }

    /// <summary>
    /// All four subscriptions go first, so no event reaches the closed window. Private-chat mode
    /// then refreshes UI_Radio's friend info, and MA mode clears the Loaded flag that Show set.
    /// </summary>
    private void ClickClose(GameObject go)
    {
        this.sbNewFirendMessage.Unsubscribe();
        this.sbNewMAMessage.Unsubscribe();
        this.sbSendBack.Unsubscribe();
        this.sbMAResult.Unsubscribe();
        if (this.CState == State.ReadP2P)
        {
            Globals.MUIManager.GetUI<UI_Radio>().FreshFirendInfo(null);
        }
        else if (this.CState == State.MAChat)
        {
            Globals.MChatManager.CurrentMAChatData.Loaded = false;
        }
        this.Close();
    }

    private ISubscriber sbNewFirendMessage;

    private ISubscriber sbNewMAMessage;

    private ISubscriber sbSendBack;

    private ISubscriber sbMAResult;

    private SPUI_Chat spui;

    public List<ChatManager.ChatMessage> Messages = new List<ChatManager.ChatMessage>();

    private int MAX_LEN = 10;

    private int SHOWED_MSG_NUM = 20;

    private bool FocusInput;

    private bool ChangeInput;

    private string sentText;

    /// <summary>
    /// Mode chosen by Show or ShowOnlyWritte. It decides which request CommitMessage sends and how
    /// OnSendBack and ClickClose act.
    /// </summary>
    private UI_Chat.State CState;

    /// <summary>
    /// Index of the first message Show displayed; paging loads the messages below it.
    /// </summary>
    private int k;

    /// <summary>
    /// Friend shown in private mode. Show sets it to 0 for the MA chat, and ShowOnlyWritte leaves
    /// it unchanged.
    /// </summary>
    private ulong CURRENT_FRIEND;

    /// <summary>
    /// Set once paging runs past the messages; only LoadPageProp writes it.
    /// </summary>
    private bool loadReadyProp;

    /// <summary>
    /// Number of extra pages loaded; each drag to the end increments it before loading.
    /// </summary>
    private int pageProp;

    private enum State
    {
        ReadP2P,
        WritteP2P,
        MAChat
    }
}
