/*
 * Keeps a per-player chat cache on disk under persistentDataPath/<player ID>/Chat. It holds one
 * append-only binary file per private-chat partner, one shared file for the group ("ma") channel,
 * and an index of partners with unread flags. InitChatModel must run first: it attaches the event
 * handlers and sets every path. When the directory or the index is missing or unreadable, it asks
 * the server for the chat history. Incoming events append to the files, and they reach the
 * in-memory lists only when that conversation is open or loaded. ReadOneP2PChat and ReadMAChat
 * load a file into memory and trim it once it grows past twice its cap.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class ChatManager
{
    /// <summary>
    /// Directory &lt;persistentDataPath&gt;/&lt;player ID&gt;/Chat; each private conversation is a
    /// file inside it named by the partner's decimal ID.
    /// </summary>
    private string ChatPath;
    /// <summary>
    /// Single file named "ma" inside ChatPath holding every group-channel message in append order.
    /// </summary>
    private string MAChatPath;
    /// <summary>
    /// Index of chat partners with their unread flags plus one trailer entry for the group channel;
    /// SaveReadSignFile rewrites it in full each time.
    /// </summary>
    private string FriendListPath;
    private ISubscriber sbFreshCommon;
    private ISubscriber sbFreshMA;
    private ISubscriber sbRecordP2PMine;
    private ISubscriber sbRecordP2PFriend;
    private ISubscriber sbRecordMA;
   
    /// <summary>
    /// Trimming keeps this many newest records, but it only starts once a loaded list exceeds twice
    /// the value, e.g. more than 24 group messages.
    /// </summary>
    private int MAX_MA_RECORD_NUM = 12;
    /// <summary>
    /// Same rule for the open private chat: more than 24 records read back are cut to the newest
    /// 12.
    /// </summary>
    private int MAX_P2P_RECORD_NUM = 12;
    /// <summary>
    /// Keyed by the partner's role ID; SaveReadSignFile persists it and ReadSignFile rebuilds it.
    /// </summary>
    public Dictionary<ulong, FriendInfo> FriendChatInfo = new Dictionary<ulong, FriendInfo>();
    /// <summary>
    /// The one private conversation held in memory; live messages are added only when their sender
    /// ID equals FriendID, which stays 0 until ReadOneP2PChat sets it.
    /// </summary>
    public ChatData CurrentChat = new ChatData();
    public MAChatData CurrentMAChatData = new MAChatData();
    public class FriendInfo
    {
        public ulong FriendID;
        public string FriendName;
        public long Time;
        public bool HasNew;
    }

    public class ChatData
    {
        public ulong FriendID;
        public string PlayerName;
        public List<ChatMessage> Messages = new List<ChatMessage>();
    }
    public class ChatMessage
    {
        public string Content;
        public bool IsMe;
        public long SendTime;
    }

    public class MAChatData
    {
        public bool HasNew;
        /// <summary>
        /// Gates whether live group messages are appended to Messages, and when sending, whether
        /// the UI is notified at all.
        /// </summary>
        public bool Loaded;
        public List<MAChatMessage> Messages = new List<MAChatMessage>();
    }
    public class MAChatMessage
    {
        public ulong FriendID;
        public string FriendName;
        public string Content;
        public long SendTime;
    }
    #region  Recv
    /// <summary>
    /// Must run before any other member, because it sets the paths every file routine builds on.
    /// </summary>
    public void InitChatModel()
    {
        sbFreshCommon = EventManager.Subscribe(EventNames.Chat.CommonFresh);
        sbFreshCommon.Handler = RecvMessageCommon;
        sbFreshMA = EventManager.Subscribe(EventNames.Chat.MAFresh);
        sbFreshMA.Handler = RecvMessageMA;
        sbRecordP2PMine = EventManager.Subscribe(EventNames.Chat.P2PMessageMine);
        sbRecordP2PMine.Handler = RecvRecordP2PMine;
        sbRecordP2PFriend = EventManager.Subscribe(EventNames.Chat.P2PMessageFriend);
        sbRecordP2PFriend.Handler = RecvRecordP2PFriend;
        sbRecordMA = EventManager.Subscribe(EventNames.Chat.MAMessage);
        sbRecordMA.Handler = RecvRecordMA;
       
        var user = "/" + PlayerData.Instance.BasicData.ID + "/Chat";
        ChatPath = UnityEngine.Application.persistentDataPath + user;
        MAChatPath = UnityEngine.Application.persistentDataPath + user + "/ma";
        FriendListPath = UnityEngine.Application.persistentDataPath + user + "/firends";
        // Short-circuiting means ReadSignFile runs only when the directory exists; it both loads
        // FriendChatInfo and reports whether the index was readable. On failure the directories
        // are created and the history is requested, and its records arrive through the RecvRecord
        // handlers.
        if (!FileSyn.DirectoryExists(ChatPath) || !ReadSignFile())
        {
            var parent = UnityEngine.Application.persistentDataPath + "/" + PlayerData.Instance.BasicData.ID;
            if (!FileSyn.DirectoryExists(parent))
            {
                FileSyn.CreateDirectory(parent);
            }
            if (!FileSyn.DirectoryExists(ChatPath))
            {
                FileSyn.CreateDirectory(ChatPath);
            }
            NetSender.Instance.OnChatGetRecord();
        }
        Globals.MTimeManager.FreshWhenDayChange +=FreshTime;
    }

    private void FreshTime()
    {
        // Resets the player's daily chat allowance from the data table, keyed 1005, whenever the
        // time manager reports a new day.
        PlayerData.Instance.TodayChatLimit = Globals.MDataTableManager.GetFuncParaInt(1005);
    }
    /// <summary>
    /// Live message push: wType 1 is handled as a private message, 2 as a group-channel one; any
    /// other value writes nothing but still rewrites the index.
    /// </summary>
    private void RecvMessageCommon(object[] args)
    {
        CMsgRefreshChatRes response = (CMsgRefreshChatRes)args[0];
        if (response.wType == 1)
        {
            // Stored with the sender's name, so ReadOneP2PChat reads it back as a partner message;
            // an empty name would read back as the player's own.
            WriteMessage(response.ddRoleId, response.strName, response.strChatInfo, response.tmTime);
            ChatMessage message = null;
            // Reaches memory only if this partner's conversation is the open one; otherwise
            // NewP2PMessage listeners receive null and the HasNew flag marks the unread message.
            if (response.ddRoleId == CurrentChat.FriendID)
            {
                message = new ChatMessage() { Content = response.strChatInfo, SendTime = response.tmTime };
                CurrentChat.Messages.Add(message);
            }
            if (!FriendChatInfo.ContainsKey(response.ddRoleId))
            {
                FriendChatInfo[response.ddRoleId] = new FriendInfo
                {
                    FriendName = response.strName,
                    Time = response.tmTime,
                    FriendID = response.ddRoleId
                };
            }
            // Set for new and known partners alike; the SaveReadSignFile call at the end persists
            // it.
            FriendChatInfo[response.ddRoleId].HasNew = true;
            // A blank name in the push leaves the previously stored name in place.
            if (!string.IsNullOrEmpty(response.strName))
            {
                FriendChatInfo[response.ddRoleId].FriendName = response.strName;
            }
          
            EventManager.Notify(EventNames.Chat.NewP2PMessage, message);
        }
        else if (response.wType == 2)
        {
            WriteMAMessage(response.ddRoleId, response.strName, response.strChatInfo, response.tmTime);
            MAChatMessage message = null;
            // Group messages reach memory only once the channel is loaded; the notification is
            // sent either way, possibly with null.
            if (CurrentMAChatData.Loaded)
            {
                message = new MAChatMessage()
                {
                    FriendName = response.strName,
                    FriendID = response.ddRoleId,
                    Content = response.strChatInfo,
                    SendTime = response.tmTime
                };
                CurrentMAChatData.Messages.Add(message);
            }
            CurrentMAChatData.HasNew = true;
            EventManager.Notify(EventNames.Chat.NewMAMessage, message);
        }
		
        SaveReadSignFile();
    }
    /// <summary>
    /// Handles the other push event the same way as RecvMessageCommon, except that a known
    /// partner's stored name is never refreshed.
    /// </summary>
    private void RecvMessageMA(object[] args)
    {
        CMsgRefreshMAChatRes response = (CMsgRefreshMAChatRes)args[0];
        if (response.wType == 1)
        {
            WriteMessage(response.ddRoleId, response.strName, response.strChatInfo, response.tmTime);
            ChatMessage message = null;
            if (response.ddRoleId == CurrentChat.FriendID)
            {
                message = new ChatMessage() { Content = response.strChatInfo, SendTime = response.tmTime };
                CurrentChat.Messages.Add(message);
            }
            if (!FriendChatInfo.ContainsKey(response.ddRoleId))
            {
                FriendChatInfo[response.ddRoleId] = new FriendInfo
                {
                    FriendName = response.strName,
                    Time = response.tmTime,
                    FriendID = response.ddRoleId
                };
            }
            FriendChatInfo[response.ddRoleId].HasNew =true;
            EventManager.Notify(EventNames.Chat.NewP2PMessage, message);

        }
        else if (response.wType == 2)
        {
            WriteMAMessage(response.ddRoleId, response.strName, response.strChatInfo, response.tmTime);
            MAChatMessage message = null;
            if (CurrentMAChatData.Loaded)
            {
                message = new MAChatMessage()
                {
                    FriendName = response.strName,
                    FriendID  = response.ddRoleId,
                    Content = response.strChatInfo,
                    SendTime = response.tmTime
                };
                CurrentMAChatData.Messages.Add(message);
            }
            CurrentMAChatData.HasNew = true;
            EventManager.Notify(EventNames.Chat.NewMAMessage, message);
        }
        SaveReadSignFile();
    }
    /// <summary>
    /// History record of a message the player sent. It is written with an empty name, which is how
    /// ReadOneP2PChat marks it IsMe; memory and the index are untouched.
    /// </summary>
    private void RecvRecordP2PMine(object[] args)
    {
        CMsgMyP2pChatInfoRes response = (CMsgMyP2pChatInfoRes)args[0];
        WriteMessage(response.ddRoleId, string.Empty, response.strChatInfo, response.tmTime);
    }
    /// <summary>
    /// History record from a partner; the index is rewritten only when this partner is new to it.
    /// </summary>
    private void RecvRecordP2PFriend(object[] args)
    {
        CMsgOtherP2pChatInfoRes response = (CMsgOtherP2pChatInfoRes)args[0];
        WriteMessage(response.ddRoleId, response.strName, response.strChatInfo, response.tmTime);
        if (!FriendChatInfo.ContainsKey(response.ddRoleId))
        {
            FriendChatInfo[response.ddRoleId] = new FriendInfo
            {
                FriendName = response.strName,
                Time = response.tmTime,
                FriendID = response.ddRoleId
            };
            SaveReadSignFile();
        }
    }
    private void RecvRecordMA(object[] args)
    {
        // Group history records are dropped while the military action status is WAITING.
        if (PlayerData.Instance.MilActitonData.militaryActstatus == MilitaryActionData.MILITARY_ACTION_STATUS.MILITARY_ACTION_STATUS_WAITING)
        {
            return;
        }
        CMsgMAChatInfoRes response = (CMsgMAChatInfoRes)args[0];
        WriteMAMessage(response.ddRoleId, response.strName, response.strChatInfo, response.tmTime);
    }
    #endregion

    #region IOP2P
    /// <summary>
    /// Appends one record: int64 time, int32 name length, name bytes, int32 content length, content
    /// bytes. The name length is the only marker of authorship, where zero means the player's own
    /// message.
    /// </summary>
    private void WriteMessage(ulong  friendID, string name, string info, long time)
    {
        string tablePath = ChatPath + "/" + friendID;
        if (!FileSyn.FileExists(tablePath))
        {
            FileSyn.CreateFile(tablePath);
        }
        using (FileStream fs = new FileStream(tablePath, FileMode.Append, FileAccess.Write))
        {
            using (BinaryWriter oStream = new BinaryWriter(fs))
            {
                oStream.Write(time);
                var bytes = System.Text.Encoding.UTF8.GetBytes(name);
                oStream.Write(bytes.Length);
                // An empty name gives an empty byte array, so skipping the write matches the zero
                // length already written.
                if (name.Length > 0)
                {
                    oStream.Write(bytes);
                }
                bytes = System.Text.Encoding.UTF8.GetBytes(info);
                oStream.Write(bytes.Length);
                oStream.Write(bytes);
            }
        }
    }
    #endregion
    #region IOMA
    /// <summary>
    /// Appends one group record: uint64 sender ID, int64 time, then length-prefixed UTF-8 name and
    /// content; ReadMAChat parses exactly this layout.
    /// </summary>
    private void WriteMAMessage(ulong friendID,string name,string info,long time)
    {
        if (!FileSyn.FileExists(MAChatPath))
        {
            FileSyn.CreateFile(MAChatPath);
        }
        using (FileStream fs = new FileStream(MAChatPath, FileMode.Append, FileAccess.Write))
        {
            using (BinaryWriter oStream = new BinaryWriter(fs))
            {
                oStream.Write(friendID);
                oStream.Write(time);
                var bytes = System.Text.Encoding.UTF8.GetBytes(name);
                oStream.Write(bytes.Length);
                oStream.Write(bytes);
                bytes = System.Text.Encoding.UTF8.GetBytes(info);
                oStream.Write(bytes.Length);
                oStream.Write(bytes);

            }
        }
    }
    /// <summary>
    /// Keeps the newest MAX_MA_RECORD_NUM messages, e.g. 30 give removeCount 18 and 12 remain; zero
    /// or negative removes nothing. It then overwrites the file with them in WriteMAMessage's
    /// layout, with null names or contents stored as empty.
    /// </summary>
    private void ClearWirteAllMAMessage()
    {
        var removeCount = CurrentMAChatData.Messages.Count - MAX_MA_RECORD_NUM;
        for (int i = 0; i < removeCount; i++)
        {
            if (i < removeCount)
            {
                CurrentMAChatData.Messages.RemoveAt(0);
            }
            else
            {
                break;
            }
        }
        using (FileStream fs = new FileStream(MAChatPath, FileMode.Create, FileAccess.Write))
        {
            using (BinaryWriter oStream = new BinaryWriter(fs))
            {
                foreach (var item in CurrentMAChatData.Messages)
                {
                    oStream.Write(item.FriendID);
                    oStream.Write(item.SendTime);
                    var bytes = System.Text.Encoding.UTF8.GetBytes(item.FriendName ?? string.Empty);
                    oStream.Write(bytes.Length);
                    oStream.Write(bytes);
                    bytes = System.Text.Encoding.UTF8.GetBytes(item.Content ?? string.Empty);
                    oStream.Write(bytes.Length);
                    oStream.Write(bytes);
                }
            }
        }
    }
    #endregion
    #region IOChatP2P
    /// <summary>
    /// Makes friendID the open conversation and rebuilds CurrentChat.Messages from its file,
    /// creating an empty file when none exists.
    /// </summary>
    public void ReadOneP2PChat(ulong friendID)
    {
        CurrentChat.Messages.Clear();
        CurrentChat.PlayerName = null;
        CurrentChat.FriendID = friendID;
        string tablePath = ChatPath + "/" + friendID;
        if (!FileSyn.FileExists(tablePath))
        {
            FileSyn.CreateFile(tablePath);
        }
        int readLen = 0;
        try
        {
            byte[] intBuff;
            int buffPos = 0;
			int length = 0;
            var fileBuffer = DownLoadByte(tablePath, out length);
            // Parses records until the buffer is used up; a truncated tail makes BitConverter or
            // BlockCopy throw, and the empty catch keeps whatever was parsed before it.
            while (length - buffPos > 0)
            {
                var message = new ChatMessage();
                message.SendTime = BitConverter.ToInt64(fileBuffer, buffPos);
                buffPos += 8;
                readLen = BitConverter.ToInt32(fileBuffer, buffPos);
                buffPos += 4;
                // A nonzero name length marks a partner message and also overwrites PlayerName, so
                // the last named record wins.
                if (readLen > 0)
                {
                    message.IsMe = false;
                    intBuff = new byte[readLen];
                    Buffer.BlockCopy(fileBuffer, buffPos, intBuff, 0, readLen);
                    buffPos += readLen;
                    CurrentChat.PlayerName = System.Text.Encoding.UTF8.GetString(intBuff, 0, readLen);
                }
                else
                {
                    message.IsMe = true;
                }
                readLen = BitConverter.ToInt32(fileBuffer, buffPos);
                buffPos += 4;
                if (readLen > 0)
                {
                    intBuff = new byte[readLen];
                    Buffer.BlockCopy(fileBuffer, buffPos, intBuff, 0, readLen);
                    buffPos += readLen;
                    message.Content = System.Text.Encoding.UTF8.GetString(intBuff, 0, readLen);
                }
                CurrentChat.Messages.Add(message);
            }
        }
        catch
        {
        }
        // The file may grow to 24 records before it is cut back to 12.
        if (CurrentChat.Messages.Count > MAX_P2P_RECORD_NUM * 2)
        {
            ClearWirteP2PMessage();
        }
        SaveReadSignFile();
    }
    /// <summary>
    /// Trims CurrentChat to its newest MAX_P2P_RECORD_NUM messages and overwrites the partner file.
    /// Authorship is re-encoded: own messages get a zero name length and every partner message gets
    /// the single CurrentChat.PlayerName.
    /// </summary>
    private void ClearWirteP2PMessage()
    {
        var removeCount = CurrentChat.Messages.Count - MAX_P2P_RECORD_NUM;
        for (int i = 0; i < removeCount; i++)
        {
            if (i < removeCount)
            {
                CurrentChat.Messages.RemoveAt(0);
            }
            else
            {
                break;
            }
        }
        string tablePath = ChatPath + "/" + CurrentChat.FriendID;
        using (FileStream fs = new FileStream(tablePath, FileMode.Create, FileAccess.Write))
        {
            using (BinaryWriter oStream = new BinaryWriter(fs))
            {
                foreach (var message in CurrentChat.Messages)
                {
                    oStream.Write(message.SendTime);
                    byte[] bytes;
                    if (message.IsMe)
                    {
                        oStream.Write(0);
                    }
                    else
                    {
                        bytes = System.Text.Encoding.UTF8.GetBytes(CurrentChat.PlayerName);
                        oStream.Write(bytes.Length);
                        if (CurrentChat.PlayerName.Length > 0)
                        {
                            oStream.Write(bytes);
                        }
                    }
                    bytes = System.Text.Encoding.UTF8.GetBytes(message.Content ?? string.Empty);
                    oStream.Write(bytes.Length);
                    oStream.Write(bytes);
                }
            }
        }
    }
    /// <summary>
    /// Reads the whole file into a new array and returns its size through len, using a single Read
    /// call. The StreamReader is used only for its BaseStream, and callers parse the bytes as
    /// binary records.
    /// </summary>
    public byte[] DownLoadByte(string url, out int len)
    {
        using (FileStream fs = new FileStream(url, FileMode.Open, FileAccess.Read))
        {
            using (StreamReader sr = new StreamReader(fs))
            {
                // 计算文件的大小  
                len = (int)sr.BaseStream.Length;
                // 创建文件字节数组  
                byte[] b = new byte[len];
                // 读取文件  
                sr.BaseStream.Read(b, 0, len);
                // 返回读取的文件字节数  
                return b;
            }
        }
    }
    /// <summary>
    /// Removes only the file; FriendChatInfo and CurrentChat are left as they are.
    /// </summary>
    public void DeleteOneP2PChat(ulong friendID)
    {
        string tablePath = ChatPath + "/" + friendID;
        if (FileSyn.FileExists(tablePath))
        {
            FileSyn.DeleteFile(tablePath);
        }
    }
    #endregion
    #region IOMAChat
    /// <summary>
    /// Rebuilds CurrentMAChatData.Messages from the group file, creating it if absent; Loaded and
    /// HasNew are not changed here.
    /// </summary>
    public void ReadMAChat()
    {
        CurrentMAChatData.Messages.Clear();
        if (!FileSyn.FileExists(MAChatPath))
        {
            FileSyn.CreateFile(MAChatPath);
        }
        int readLen = 0;
        try
        {
            byte[] intBuff;
            int buffPos = 0;
            int length = 0;
            var fileBuffer = DownLoadByte(MAChatPath, out length);
            // 24 bytes is the smallest record: 8-byte ID, 8-byte time and two 4-byte lengths for
            // empty strings. A shorter tail is ignored; a truncated longer one throws, and the
            // catch keeps the earlier messages.
            while (length - buffPos >= 24)
            {
                var message = new MAChatMessage();
                message.FriendID = BitConverter.ToUInt64(fileBuffer, buffPos);
                buffPos += 8;
                message.SendTime = BitConverter.ToInt64(fileBuffer, buffPos);
                buffPos += 8;
                readLen = BitConverter.ToInt32(fileBuffer, buffPos);
                buffPos += 4;
                if (readLen > 0)
                {
                    intBuff = new byte[readLen];
                    Buffer.BlockCopy(fileBuffer, buffPos, intBuff, 0, readLen);
                    buffPos += readLen;
                    message.FriendName = System.Text.Encoding.UTF8.GetString(intBuff, 0, readLen);
                }
                readLen = BitConverter.ToInt32(fileBuffer, buffPos);
                buffPos += 4;
                if (readLen > 0)
                {
                    intBuff = new byte[readLen];
                    Buffer.BlockCopy(fileBuffer, buffPos, intBuff, 0, readLen);
                    buffPos += readLen;
                    message.Content = System.Text.Encoding.UTF8.GetString(intBuff, 0, readLen);
                }
                CurrentMAChatData.Messages.Add(message);
            }
        }
        catch
        {
        }
        // More than 24 messages triggers ClearWirteAllMAMessage, which cuts back to 12 and
        // rewrites the file.
        if (CurrentMAChatData.Messages.Count > MAX_MA_RECORD_NUM * 2)
        {
            ClearWirteAllMAMessage();
        }
        SaveReadSignFile();
    }
    /// <summary>
    /// Records a group message the player sent under the player's own ID and name. The in-memory
    /// copy and the notification happen only when the channel is loaded, and that copy's time comes
    /// from a second ServerLongTimeNow call.
    /// </summary>
    public void HasSendMAMessage(string info)
    {
        WriteMAMessage(PlayerData.Instance.BasicData.ID, PlayerData.Instance.BasicData.Name, info, Globals.MTimeManager.ServerLongTimeNow());
        MAChatMessage message = null;
        if (CurrentMAChatData.Loaded)
        {
            message = new MAChatMessage()
            {
                FriendName = PlayerData.Instance.BasicData.Name,
                FriendID = PlayerData.Instance.BasicData.ID,
                Content = info,
                SendTime = Globals.MTimeManager.ServerLongTimeNow()
            };
            CurrentMAChatData.Messages.Add(message);
            EventManager.Notify(EventNames.Chat.NewMAMessage, message);
        }
    }
    #endregion
  
    #region IOFriend&Read
    /// <summary>
    /// Records a private message the player sent; the empty name makes it read back as IsMe. Memory
    /// and the notification are updated only when that partner's chat is open.
    /// </summary>
    public void HasSendP2PMessage(string info,ulong somebodyID)
    {
        WriteMessage(somebodyID, string.Empty, info, Globals.MTimeManager.ServerLongTimeNow());
        ChatMessage message = null;
        if (CurrentChat.FriendID == somebodyID)
        {
            message = new ChatMessage()
            {
                IsMe = true,
                Content = info,
                SendTime = Globals.MTimeManager.ServerLongTimeNow()
            };
            CurrentChat.Messages.Add(message);
            EventManager.Notify(EventNames.Chat.NewP2PMessage,message);
        }
    }
    /// <summary>
    /// Forgets a partner: it drops the partner from the index, persists the index, then deletes the
    /// partner's message file.
    /// </summary>
    public void DeleteP2PMessage(ulong somebodyID)
    {
        if (FriendChatInfo.ContainsKey(somebodyID))
        {
            FriendChatInfo.Remove(somebodyID);
        }
        SaveReadSignFile();
        DeleteOneP2PChat(somebodyID);
    }
    
    /// <summary>
    /// Loads FriendChatInfo from the index and returns false if the file had to be created or
    /// parsing threw. Each entry is uint64 ID, one-byte HasNew, int32 name length and name; ID 0 is
    /// the group trailer, whose flag goes to CurrentMAChatData.HasNew.
    /// </summary>
    private bool ReadSignFile()
    {
        if (!FileSyn.FileExists(FriendListPath))
        {
            FileSyn.CreateFile(FriendListPath);
            return false;
        }
        int readLen = 0;
        FriendChatInfo.Clear();
        byte[] intBuff;
        ulong friendID = 0;
        try
        {
            byte[] fileBuffer;
            int buffPos = 0;
            int length = 0;
            fileBuffer = DownLoadByte(FriendListPath, out length);
            // A tail shorter than 6 bytes ends the loop; a longer truncated one throws, and the
            // method returns false with FriendChatInfo partly filled.
            while (length - buffPos >= 6)
            {
                friendID = BitConverter.ToUInt64(fileBuffer, buffPos);
                buffPos += 8;
                if (friendID > 0)
                {
                    var info = new FriendInfo();
                    info.FriendID = friendID;
                    info.HasNew = BitConverter.ToBoolean(fileBuffer, buffPos);
                    buffPos += 1;
                    readLen = BitConverter.ToInt32(fileBuffer, buffPos);
                    buffPos += 4;
                    if (readLen > 0)
                    {
                        intBuff = new byte[readLen];
                        Buffer.BlockCopy(fileBuffer, buffPos, intBuff, 0, readLen);
                        buffPos += readLen;
                        info.FriendName = System.Text.Encoding.UTF8.GetString(intBuff, 0, readLen);
                    }
                    FriendChatInfo[info.FriendID] = info;
                }
                else
                {
                    //friendID == 0表示MA
                    CurrentMAChatData.HasNew = BitConverter.ToBoolean(fileBuffer, buffPos);
                    buffPos += 1;
                    // The trailer's name length is read but no name bytes are skipped;
                    // SaveReadSignFile always writes 0 there.
                    readLen = BitConverter.ToInt32(fileBuffer, buffPos);
                    buffPos += 4;
                }
            }
            return true;
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// Overwrites the index with every FriendChatInfo entry in dictionary order, followed by the
    /// ID-0 trailer carrying CurrentMAChatData.HasNew and a zero name length.
    /// </summary>
    public void SaveReadSignFile()
    {
        if (!FileSyn.FileExists(FriendListPath))
        {
            FileSyn.CreateFile(FriendListPath);
        }
        using (FileStream fs = new FileStream(FriendListPath, FileMode.Create, FileAccess.Write))
        {
            using (BinaryWriter oStream = new BinaryWriter(fs))
            {
                byte[] bytes;
                foreach (var friendInfo in FriendChatInfo.Values)
                {
                    oStream.Write(friendInfo.FriendID);
                    oStream.Write(friendInfo.HasNew);
                    // A null name is stored as length 0 and is read back as null.
                    if (friendInfo.FriendName == null)
                    {
                        oStream.Write(0);
                    }
                    else
                    {
                        bytes = System.Text.Encoding.UTF8.GetBytes(friendInfo.FriendName);
                        oStream.Write(bytes.Length);
                        oStream.Write(bytes);
                    }
                }
                //0时间证明是M&A
                ulong  time = 0;
                oStream.Write(time);
                oStream.Write( CurrentMAChatData.HasNew);
                oStream.Write(0);

            }
        }
    }
    #endregion

    #region Destroy
    /// <summary>
    /// Deletes the whole Chat directory, including private chats, the group file and the index;
    /// in-memory data is kept.
    /// </summary>
    public void DeleteAllReocrd()
    {
        if (FileSyn.DirectoryExists(ChatPath))
        {
            FileSyn.DeleteDirectory(ChatPath);
        }
    }
    
    /// <summary>
    /// Clears and persists the group unread flag before deleting the group file;
    /// CurrentMAChatData.Messages is kept.
    /// </summary>
    public void DeleteMAReocrd()
    {
        CurrentMAChatData.HasNew = false;
        SaveReadSignFile();
        if (FileSyn.FileExists(MAChatPath))
        {
           
            FileSyn.DeleteFile(MAChatPath);
        }
    }
    #endregion
}
