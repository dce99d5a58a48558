/*
 * Defines the byte layout of battle, plane, oil-well, dead-tide, random-event, unlimited-mode and
 * role-resource messages, each a CGameMessage subclass. Messages that are read override
 * ParseBytes, which reads fields in a fixed order starting at index 0 with the 2-byte message ID,
 * and returns the number of bytes consumed. Counted lists are read as a count followed by that
 * many fixed-size or nested records. Messages that are sent override GetPacketBytes, which skips
 * CGameMessage.MSG_HEAD_SIZE bytes, writes the ID and fields, then writes the total length as a
 * 4-byte int at index 0 and returns it. Helper classes take pos by ref so the outer parser or
 * writer continues where they stop. Multi-byte numbers go through BitConverter in host byte order,
 * and a buffer that is too short makes those reads throw rather than yield a partial message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Battle result read from the server; the field order in ParseBytes is the wire order.
/// </summary>
public class CMsgBattleResultRes : CGameMessage
{
	public int m_nResult;                  // 0=胜利 1=失败 2=进入复活流程
	public int m_nRespointID;              // 资源点ID
	public byte m_byStatus;                //0=寻找会合撤离点；1=寻找安全/准备撤离点；2=已离开战场，再无战斗
	public long m_tmSafeStartTime;         // 进入安全/准备点时间
	public int m_nSafeTime;                // 进入安全/准备点持续时间
	public int m_nStageGatherVal;		   // 会合累积时间
    public CMsgBattleResultRes()
    {
        // Only the ID and zeroed fields are set here, so an unparsed object reports result 0 and
        // status 0.
        m_wMsgId = (ushort)MSGID.MSGID_BATTLE_RESULT_RES;
        m_nResult = 0;
        m_nRespointID = 0;
        m_byStatus = 0;
        m_tmSafeStartTime = 0;
        m_nSafeTime = 0;
        m_nStageGatherVal = 0;
    }

    /// <summary>
    /// Reads 2+4+4+1+8+4+4 = 27 bytes from index 0 and returns 27, so msg must begin at the message
    /// ID rather than at a length header.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_nResult = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_nRespointID = BitConverter.ToInt32(msg, pos);
        pos += 4;
        // The status is one raw byte, so it is taken directly and pos++ moves past it without
        // BitConverter.
        m_byStatus = msg[pos++];
        m_tmSafeStartTime = BitConverter.ToInt64(msg, pos);
        pos += 8;
        m_nSafeTime = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_nStageGatherVal = BitConverter.ToInt32(msg, pos);
        pos += 4;
        return pos;
    }
}

/// <summary>
/// One reward entry inside a server plane block; ServerPlaneInfo calls its parser with a shared
/// position.
/// </summary>
public class ServerPlaneRewardInfo
{
    public byte m_byStatus;                                     // 奖励类型0=未找到 1=未获得 2=已获得
    public byte m_byRewardItemCount;                            // 奖励掉落项数
    public List<ServerPlaneRewardItem> m_listItem;
    public ServerPlaneRewardInfo()
    {
        m_byStatus = 0;
        m_byRewardItemCount = 0;
        m_listItem = new List<ServerPlaneRewardItem>();
    }

    /// <summary>
    /// Reads a status byte and a count byte, then count items of 3 bytes each (2-byte type, 1-byte
    /// count), advancing the caller's pos; a count of 2 consumes 1+1+2*3 = 8 bytes. Items are
    /// appended to m_listItem, so parsing twice into the same instance adds to the earlier items.
    /// </summary>
    public int ParseBytes(byte[] msg, ref int pos)
    {
        m_byStatus = msg[pos++];
        m_byRewardItemCount = msg[pos++];
        // The count is one byte, so at most 255 items follow; a count of 0 leaves the list empty
        // and consumes only the two leading bytes.
        for (byte i = 0; i < m_byRewardItemCount; i++)
        {
            ServerPlaneRewardItem item = new ServerPlaneRewardItem();
            item.wItemType = BitConverter.ToUInt16(msg, pos);
            pos += 2;
            item.byItemCount = msg[pos++];
            m_listItem.Add(item);
        }
        return pos;
    }
}

/// <summary>
/// Per-plane block of the server plane message, holding a variable number of reward entries.
/// </summary>
public class ServerPlaneInfo
{
    public byte m_byType;                                       // 飞机类型（设置为飞机在结构体数组中的index）
    public byte m_byUseSignalBomb;                              // 是否使用信号弹
    public byte m_byRewardCount;                                // 飞机上配置的奖励项数
    public List<ServerPlaneRewardInfo> m_listRewardInfo;        // 奖励信息列表
    public ServerPlaneInfo()
    {
        m_byType = 0;
        m_byUseSignalBomb = 0;
        m_byRewardCount = 0;
        m_listRewardInfo = new List<ServerPlaneRewardInfo>();
    }

    /// <summary>
    /// Reads type, signal-bomb flag and reward count (one byte each), then hands pos to each
    /// ServerPlaneRewardInfo in turn; because the entries vary in length, where the next entry
    /// starts is only known after the previous nested parse returns.
    /// </summary>
    public int ParseBytes(byte[] msg, ref int pos)
    {
        m_byType = msg[pos++];
        m_byUseSignalBomb = msg[pos++];
        m_byRewardCount = msg[pos++];
        for (byte i = 0; i < m_byRewardCount; i++)
        {
            ServerPlaneRewardInfo info = new ServerPlaneRewardInfo();
            // The return value is not needed because pos is passed by ref and has already moved
            // past this entry.
            info.ParseBytes(msg, ref pos);
            m_listRewardInfo.Add(info);
        }
        return pos;
    }
}

/// <summary>
/// Server-to-client list of planes: the ID, a one-byte plane count, then each nested plane block
/// back to back with no padding.
/// </summary>
public class CMsgServerPlaneInfo : CGameMessage
{
    public byte m_byPlaneCount;                                 // 飞机数量
    public List<ServerPlaneInfo> m_listPlaneInfo;               // 服务器飞机信息

    public CMsgServerPlaneInfo()
    {
        confirmRev = false;
        m_wMsgId = (UInt16)MSGID.MSGID_SERVER_PLANE_INFO;
        m_byPlaneCount = 0;
        m_listPlaneInfo = new List<ServerPlaneInfo>();
    }

    /// <summary>
    /// One plane with one reward holding one item reads as 2+1 for ID and count, 3 for the plane
    /// bytes, 2 for the reward status and count, and 3 for the item, returning 11.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_byPlaneCount = msg[pos++];
        for (byte i = 0; i < m_byPlaneCount; i++)
        {
            ServerPlaneInfo info = new ServerPlaneInfo();
            info.ParseBytes(msg, ref pos);
            m_listPlaneInfo.Add(info);
        }
        return pos;
    }
}

/// <summary>
/// Client-side counterpart of ServerPlaneInfo that is written rather than read; one status byte per
/// reward entry takes the place of the server's nested reward records.
/// </summary>
public class ClientPlaneInfo
{
    public byte m_byType;                                       // 飞机类型（设置为飞机在结构体数组中的index）
    public byte m_byUseSignalBomb;                              // 是否使用信号弹
    public byte m_byRewardCount;                                // 奖励项数
    public byte[] m_szStatus;               // 按奖励项数扩展 按输入结果取值奖励表对应id的状态

    public ClientPlaneInfo()
    {
        m_byType = 0;
        m_byUseSignalBomb = 0;
        m_byRewardCount = 0;
        m_szStatus = null;
    }

    /// <summary>
    /// Writes type, signal-bomb flag, a count byte and then the raw status bytes, advancing the
    /// caller's pos; three status bytes produce 3+3 = 6 bytes.
    /// </summary>
    public int GetPacketBytes(byte[] msg, ref int pos)
    {
        msg[pos++] = m_byType;
        msg[pos++] = m_byUseSignalBomb;
        // The count is rebuilt from m_szStatus on every write, so any value set in m_byRewardCount
        // beforehand is replaced, and a null array is sent as count 0 with no status bytes.
        if (m_szStatus != null)
            m_byRewardCount = (byte)m_szStatus.Length;
        else
            m_byRewardCount = 0;
        msg[pos++] = m_byRewardCount;
        if (m_byRewardCount > 0 && m_szStatus != null)
        {
            // Buffer.BlockCopy copies the status bytes as they are, directly after the count byte.
            Buffer.BlockCopy(m_szStatus, 0, msg, pos, m_szStatus.Length);
            pos += m_szStatus.Length;
        }
        return pos;
    }
}

/// <summary>
/// Client-to-server list of plane states, the outgoing mirror of CMsgServerPlaneInfo.
/// </summary>
public class CMsgClientPlaneInfo : CGameMessage
{
    public byte m_byPlaneCount;                                 // 飞机数量
    public List<ClientPlaneInfo> m_listPlaneInfo;              // 客户端飞机信息

    public CMsgClientPlaneInfo()
    {
        needResponse = false;
        m_wMsgId = (UInt16)MSGID.MSGID_CLIENT_PLANE_INFO;
        m_byPlaneCount = 0;
        m_listPlaneInfo = new List<ClientPlaneInfo>();
    }

    /// <summary>
    /// After the head the body is the 2-byte ID, a one-byte plane count, then each plane written by
    /// ClientPlaneInfo.GetPacketBytes. The returned pos is the full packet length including the
    /// head, and msg must already be large enough for every plane.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        byte[] data = null;
        // Writing starts after the head; those head bytes are left for the length written at the
        // end.
        pos = CGameMessage.MSG_HEAD_SIZE;
        // 填写消息ID
        data = BitConverter.GetBytes(m_wMsgId);
        // GetBytes on a UInt16 yields 2 bytes, which matches the pos += 2 that follows.
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;

        // The plane count is taken from the list at write time, so callers only fill
        // m_listPlaneInfo.
        m_byPlaneCount = (byte)m_listPlaneInfo.Count;
        msg[pos++] = m_byPlaneCount;
        foreach (var info in m_listPlaneInfo)
        {
            info.GetPacketBytes(msg, ref pos);
        }

        // The length is written last because it is only known once every plane is written. It goes
        // into the first 4 bytes as an int, so the head must be at least 4 bytes wide or it would
        // overlap the ID.
        data = BitConverter.GetBytes(pos);
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);

        return pos;
    }
}

// 油井信息刷新
public class CMsgOilWellFresh : CGameMessage
{
    public int m_nDepth;                                      // 当前深度
    public UInt16 m_wOil;                                      // 当前储油量

    public CMsgOilWellFresh()
    {
        m_wMsgId = (UInt16)MSGID.MSGID_OILWELL_FRESH;
        m_nDepth = 0;
        m_wOil = 0;

    }

    /// <summary>
    /// Reads the 2-byte ID, 4-byte depth and 2-byte oil amount, returning 8.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_nDepth = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_wOil = BitConverter.ToUInt16(msg, pos);
        pos += 2;

        return pos;
    }
}

// 开井请求
public class CMsgDigOilWellReq : CGameMessage
{
    public int m_nDepth;    // 期望的深度

    public CMsgDigOilWellReq()
    {
        m_wMsgId = (UInt16)MSGID.MSGID_DIGOILWELL_REQ;
        m_nDepth = 0;
    }

    /// <summary>
    /// Writes the ID and the 4-byte depth after the head, then the length at index 0; with a head
    /// of H bytes the returned length is H+6.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        byte[] data = null;
        // 跳过包长域
        pos = CGameMessage.MSG_HEAD_SIZE;
        //消息Id
        data = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;
        //深度
        data = BitConverter.GetBytes(m_nDepth);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 4;

        // 在包头的写入有效消息包长
        data = BitConverter.GetBytes(pos);
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);

        return pos;
    }
}

// 开井回复
public class CMsgDigOilWellRes : CGameMessage
{
    public int m_nResult;                   // 开井结果
    public int m_nDepth;                    // 指定深度
    public int m_nCurrentFood;              // 当前粮食
    public Int64 m_tmStartDigTime;          // 开挖时间
    public int m_nExploitTime;              // 开采时间


    public CMsgDigOilWellRes()
    {
        m_wMsgId = (UInt16)MSGID.MSGID_DIGOILWELL_RES;
    }
    /// <summary>
    /// Reads 2+4+4+4+8+4 = 26 bytes; the constructor sets only the ID, so the other fields stay 0
    /// until a parse.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_nResult = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_nDepth = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_nCurrentFood = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_tmStartDigTime = BitConverter.ToInt64(msg, pos);
        pos += 8;
        m_nExploitTime = BitConverter.ToInt32(msg, pos);
        pos += 4;

        return pos;
    }
}

/// <summary>
/// Give-up notice that carries only its message ID, both when sent and when read.
/// </summary>
public class CMsgGiveUpOilWell : CGameMessage
{
    public CMsgGiveUpOilWell()
    {
        m_wMsgId = (ushort)MSGID.MSGID_OILWELL_GIVEUP;
    }
    /// <summary>
    /// The packet is the head plus the 2-byte ID, so the length written at index 0 is
    /// MSG_HEAD_SIZE+2.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        byte[] data = null;

        // 跳过包长域
        pos = CGameMessage.MSG_HEAD_SIZE;
        // 消息Id
        data = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;

        // 在包头的写入有效消息包长
        data = BitConverter.GetBytes(pos);
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);

        return pos;
    }
    /// <summary>
    /// Reading consumes just the 2-byte ID and returns 2.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        return pos;
    }
}

/// <summary>
/// Same ID-only shape as CMsgGiveUpOilWell, differing only in the message ID.
/// </summary>
public class CMsgCompleteOilWell : CGameMessage
{
    public CMsgCompleteOilWell()
    {
        m_wMsgId = (ushort)MSGID.MSGID_OILWELL_COMPLETE;
    }
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        byte[] data = null;

        // 跳过包长域
        pos = CGameMessage.MSG_HEAD_SIZE;
        // 消息Id
        data = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;

        // 在包头的写入有效消息包长
        data = BitConverter.GetBytes(pos);
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);

        return pos;
    }
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        return pos;
    }
}

/// <summary>
/// Oil-well completion result followed by a list of depth and oil records.
/// </summary>
public class CMsgCompleteOilWellRes : CGameMessage
{
    public int m_nResult;       // 根据 _e_oilwell_result取值
    public int m_nOil;
    public UInt16 m_wListCount;

    public List<OilWellRecored> m_RecoredList = new List<OilWellRecored>();

    public CMsgCompleteOilWellRes()
    {
        m_wMsgId = (UInt16)MSGID.MSGID_OILWELL_COMPLETERESULT;
        m_nResult = 0;
        m_wListCount = 0;
    }

    /// <summary>
    /// Reads ID, result and oil, then a 2-byte count and count records of 6 bytes (4-byte depth,
    /// 2-byte oil); 3 records give 2+4+4+2+3*6 = 30. Records are appended to m_RecoredList, which
    /// is created once with the object, so a second parse adds to the first.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;

        m_nResult = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_nOil = BitConverter.ToInt32(msg, pos);
        pos += 4;

        m_wListCount = BitConverter.ToUInt16(msg, pos);
        pos += 2;

        // Loop index and count are both UInt16, so counts up to 65535 are covered; a count of 0
        // reads no records.
        for (UInt16 i = 0; i < m_wListCount; ++i)
        {
            OilWellRecored item = new OilWellRecored();
            item.nDepth = BitConverter.ToInt32(msg, pos);
            pos += 4;

            item.wOil = BitConverter.ToUInt16(msg, pos);
            pos += 2;

            m_RecoredList.Add(item);
        }

        return pos;
    }
}

/// <summary>
/// Tip message with a one-byte tip ID after the message ID, both sent and read.
/// </summary>
public class CMsgOilWellTips : CGameMessage
{
    public Byte m_byTipsID;

    public CMsgOilWellTips()
    {
        m_wMsgId = (UInt16)MSGID.MSGID_OILWELL_TIPS;
        needResponse = false;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        byte[] data = null;

        // 跳过包长域
        pos = CGameMessage.MSG_HEAD_SIZE;

        // 消息Id
        data = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;

        // The ID is widened to a 2-byte Int16 for BitConverter and both bytes are copied, but pos
        // advances by 1, so the length written at index 0 counts a single tip byte, matching the
        // one byte ParseBytes reads.
        data = BitConverter.GetBytes((Int16)m_byTipsID);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 1;

        // 在包头的写入有效消息包长
        data = BitConverter.GetBytes(pos);
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);

        return pos;
    }

    /// <summary>
    /// Reads the 2-byte ID and one tip byte, returning 3.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_byTipsID = msg[pos];
        pos += 1;

        return pos;
    }
}

/// <summary>
/// Full oil-well state refresh, read into a TableOilWell.
/// </summary>
public class CMsgFreshOilWell : CGameMessage
{
    public TableOilWell m_tblOilWell;

    public CMsgFreshOilWell()
    {
        m_wMsgId = (UInt16)MSGID.MSGID_OILWELL_FRESH_INFO;
        m_tblOilWell = new TableOilWell();
    }
    /// <summary>
    /// The fixed part is the 2-byte ID, four status bytes, six 4-byte ints, an 8-byte start time
    /// and a 2-byte record count, 40 bytes in all; each record then adds 2 bytes, so 5 records make
    /// 50.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_tblOilWell.byStatus = msg[pos++];
        m_tblOilWell.byDevelopeMode = msg[pos++];
        m_tblOilWell.byIntervalLayer = msg[pos++];
        m_tblOilWell.byOilWellTip = msg[pos++];
        m_tblOilWell.nCurDepth = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_tblOilWell.nDestDepth = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_tblOilWell.nCurOil = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_tblOilWell.nLastOilStorage = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_tblOilWell.nFreshTime = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_tblOilWell.nExploitTime = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_tblOilWell.tmStartTime = BitConverter.ToInt64(msg, pos);
        pos += 8;
        m_tblOilWell.wCount = BitConverter.ToUInt16(msg, pos);
        pos += 2;

        // When the count is 0 listRecored is not assigned here and keeps whatever TableOilWell's
        // constructor gave it; otherwise a new list replaces any earlier one, so reparsing does
        // not accumulate records.
        if (m_tblOilWell.wCount > 0)
        {
            UInt16 datapos = 0;
            m_tblOilWell.listRecored = new List<UInt16>();

            for (UInt16 i = 0; i < m_tblOilWell.wCount; ++i)
            {
                datapos = BitConverter.ToUInt16(msg, pos);
                pos += 2;

                m_tblOilWell.listRecored.Add(datapos);
            }
        }

        return pos;
    }
}

/// <summary>
/// Oil-well status change at a map position.
/// </summary>
public class CMsgFreshOilWellStatus : CGameMessage {
    public byte m_byStatus;
    public Vector2 m_pos;
    public CMsgFreshOilWellStatus()
    {
        m_wMsgId = (UInt16)MSGID.MSGID_OILWELL_FRESH_STATUS;
        m_byStatus = 0;
        m_pos = new Vector2();
    }
    /// <summary>
    /// Reads the ID, a status byte and two 4-byte floats, returning 11. m_pos is a Vector2 field,
    /// so assigning x and y writes into the stored value directly.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_byStatus = msg[pos++];
        m_pos.x = BitConverter.ToSingle(msg, pos);
        pos += 4;
        m_pos.y = BitConverter.ToSingle(msg, pos);
        pos += 4;

        return pos;
    }
}

/// <summary>
/// Outgoing choice of refuge, identified by a resource point ID.
/// </summary>
public class CMsgDeadTideSetRefuge : CGameMessage
{
    public Int32 m_nResPointID;

    public CMsgDeadTideSetRefuge()
    {
        m_wMsgId = (ushort)MSGID.MSGID_DEAD_TIDE_SET_REFUGE;
    }
    /// <summary>
    /// Writes the ID and the 4-byte resource point ID after the head; the length is
    /// MSG_HEAD_SIZE+6.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        byte[] data = null;

        // 跳过包长域
        pos = CGameMessage.MSG_HEAD_SIZE;

        // 消息Id
        data = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;

        data = BitConverter.GetBytes(m_nResPointID);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 4;

        // 在包头的写入有效消息包长
        data = BitConverter.GetBytes(pos);
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);

        return pos;
    }
}

/// <summary>
/// Dead-tide state refresh from the server, including its path.
/// </summary>
public class CMsgFreshDeadTide : CGameMessage
{
    public byte m_byStatus;                         // 死亡之潮状态
    public Int32 m_wKeepTime;                         // 状态持续时间(到达INVISIBLE则是完成时间)
    public Int64 m_lBase;                           // 基地的标记
    public Int32 m_nRefugeId;                       // 安全地点ID
    public List<Vector2> m_listPath;                // 死亡之潮路径
    public CMsgFreshDeadTide()
    {
        m_wMsgId = (UInt16)MSGID.MSGID_DEAD_TIDE_FRESH;
        m_byStatus = 0;
        m_wKeepTime = 0;
        m_lBase = 0;
        m_nRefugeId = 0;
        m_listPath = new List<Vector2>();
    }

    /// <summary>
    /// The fixed part is 2+1+4+8+4+2 = 21 bytes, followed by 8 bytes per path point as two floats;
    /// a 3-point path gives 21+24 = 45. Points are appended to m_listPath, so each parse needs a
    /// fresh message object.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_byStatus = msg[pos++];
        m_wKeepTime = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_lBase = BitConverter.ToInt64(msg, pos);
        pos += 8;
        m_nRefugeId = BitConverter.ToInt32(msg, pos);
        pos += 4;
        UInt16 pathCount = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        for (int i = 0; i < pathCount; ++i)
        {
            Vector2 vec = new Vector2();
            vec.x = BitConverter.ToSingle(msg, pos);
            pos += 4;
            vec.y = BitConverter.ToSingle(msg, pos);
            pos += 4;
            m_listPath.Add(vec);
        }
        return pos;
    }
}

/// <summary>
/// Item list that comes with a dead-tide refresh.
/// </summary>
public class CMsgFreshDeadTideItems : CGameMessage
{
    public List<DropItem> m_listItem;              // 道具

    public CMsgFreshDeadTideItems()
    {
        m_wMsgId = (UInt16)MSGID.MSGID_DEAD_TIDE_FRESH_ITEMS;
        m_listItem = new List<DropItem>();
    }

    /// <summary>
    /// Reads a 2-byte count, then 8 bytes per item (4-byte type, 4-byte number); 2 items give
    /// 2+2+16 = 20 bytes. Items are appended, not replaced.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        UInt16 itemCount = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        for (int i = 0; i < itemCount; ++i)
        {
            DropItem item = new DropItem();
            item.nItemType = BitConverter.ToInt32(msg, pos);
            pos += 4;
            item.nItemNum = BitConverter.ToInt32(msg, pos);
            pos += 4;
            m_listItem.Add(item);
        }
        return pos;
    }
}

/// <summary>
/// Outgoing notice naming a resource point lost to the dead tide.
/// </summary>
public class CMsgMapFallByDeadTide : CGameMessage
{
    public Int32 m_nResPointID;

    public CMsgMapFallByDeadTide()
    {
        m_wMsgId = (ushort)MSGID.MSGID_MAP_FALL_DEAD_TIDE;
    }
    /// <summary>
    /// The length written is MSG_HEAD_SIZE+6: the 2-byte ID and the 4-byte point ID.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        byte[] data = null;

        // 跳过包长域
        pos = CGameMessage.MSG_HEAD_SIZE;
        // 消息Id
        data = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;
        // 资源点编号
        data = BitConverter.GetBytes(m_nResPointID);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 4;
        // 在包头的写入有效消息包长
        data = BitConverter.GetBytes(pos);
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);

        return pos;
    }

}

/// <summary>
/// ID-only outgoing message; its length is MSG_HEAD_SIZE+2.
/// </summary>
public class CMsgDeadTideDone : CGameMessage
{
    public CMsgDeadTideDone()
    {
        m_wMsgId = (ushort)MSGID.MSGID_DEAD_TIDE_DONE;
        needResponse = false;
    }
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        byte[] data = null;

        // 跳过包长域
        pos = CGameMessage.MSG_HEAD_SIZE;
        // 消息Id
        data = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;

        // 在包头的写入有效消息包长
        data = BitConverter.GetBytes(pos);
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);

        return pos;
    }
}

/// <summary>
/// Another ID-only outgoing message, the same size as CMsgDeadTideDone.
/// </summary>
public class CMsgDeadTideGetState : CGameMessage
{
    public CMsgDeadTideGetState()
    {
        m_wMsgId = (ushort)MSGID.MSGID_DEAD_TIDE_GET_STATE;
        needResponse = false;
    }
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        byte[] data = null;

        // 跳过包长域
        pos = CGameMessage.MSG_HEAD_SIZE;
        // 消息Id
        data = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;

        // 在包头的写入有效消息包长
        data = BitConverter.GetBytes(pos);
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);

        return pos;
    }
}

/// <summary>
/// ID-only outgoing message; only the ID differs from the other dead-tide messages of this shape.
/// </summary>
public class CMsgDeadTideTest : CGameMessage
{
    public CMsgDeadTideTest()
    {
        m_wMsgId = (ushort)MSGID.MSGID_DEAD_TIDE_TEST;
    }
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        byte[] data = null;

        // 跳过包长域
        pos = CGameMessage.MSG_HEAD_SIZE;
        // 消息Id
        data = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;

        // 在包头的写入有效消息包长
        data = BitConverter.GetBytes(pos);
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);

        return pos;
    }
}

/// <summary>
/// Same ID-only layout as CMsgDeadTideTest with its own message ID.
/// </summary>
public class CMsgDeadTideTestFastShow : CGameMessage
{
    public CMsgDeadTideTestFastShow()
    {
        m_wMsgId = (ushort)MSGID.MSGID_DEAD_TIDE_FAST_SHOW;
    }
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        byte[] data = null;

        // 跳过包长域
        pos = CGameMessage.MSG_HEAD_SIZE;
        // 消息Id
        data = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;

        // 在包头的写入有效消息包长
        data = BitConverter.GetBytes(pos);
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);

        return pos;
    }
}

/// <summary>
/// Refuge result carrying one flag, written and read with the same 3-byte body.
/// </summary>
public class CMsgDeadTideSetRefugeRes : CGameMessage
{
    public bool willFall;

    public CMsgDeadTideSetRefugeRes()
    {
        m_wMsgId = (ushort)MSGID.MSGID_DEAD_TIDE_SET_REFUGE_RESULT;
    }
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        byte[] data = null;

        // 跳过包长域
        pos = CGameMessage.MSG_HEAD_SIZE;
        // 消息Id
        data = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;

        // The flag takes one byte, 1 for true and 0 for false, so the length is MSG_HEAD_SIZE+3.
        msg[pos++] = (byte)(willFall ? 1 : 0);

        // 在包头的写入有效消息包长
        data = BitConverter.GetBytes(pos);
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);

        return pos;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        // Any nonzero byte reads as true, so a value of 2 still sets willFall.
        willFall = msg[pos++] > 0;
        return pos;
    }
}

/// <summary>
/// Random-event refresh holding the events currently placed on the map.
/// </summary>
public class CMsgFreshRandomEvent : CGameMessage
{
    public List<RandomEventInfo> eventInfo;              // 随机事件信息
    public CMsgFreshRandomEvent()
    {
        confirmRev = false;
        m_wMsgId = (ushort)MSGID.MSGID_FETCH_RANDOM_EVENT_FRESH;
        eventInfo = new List<RandomEventInfo>();
    }

    /// <summary>
    /// Reads a 2-byte count, then 13 bytes per event: a 4-byte event ID, one fresh-type byte and
    /// two floats for the location. 2 events give 2+2+26 = 30 bytes.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        UInt16 eventCount = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        for (int i = 0; i < eventCount; ++i)
        {
            RandomEventInfo info = new RandomEventInfo();
            info.nEventId = BitConverter.ToInt32(msg, pos);
            pos += 4;
            info.byFreshType = msg[pos++];
            info.ptEventLocation.x = BitConverter.ToSingle(msg, pos);
            pos += 4;
            info.ptEventLocation.y = BitConverter.ToSingle(msg, pos);
            pos += 4;
            eventInfo.Add(info);
        }
        return pos;
    }
}

/// <summary>
/// Outgoing choice of one option for a random event.
/// </summary>
public class CMsgHandleRandomEvent : CGameMessage
{
    public int eventId;
    public UInt16 optionIndex;
    public CMsgHandleRandomEvent()
    {
        m_wMsgId = (ushort)MSGID.MSGID_FETCH_RANDOM_EVENT_HANDLE;
        eventId = 0;
        optionIndex = 0;
    }
    /// <summary>
    /// Writes the 2-byte ID, 4-byte event ID and 2-byte option index; the length is
    /// MSG_HEAD_SIZE+8.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        byte[] data = null;

        // 跳过包长域
        pos = CGameMessage.MSG_HEAD_SIZE;
        // 消息Id
        data = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;
        // 事件ID
        data = BitConverter.GetBytes(eventId);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 4;
        // 选项id
        data = BitConverter.GetBytes(optionIndex);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;
        // 在包头的写入有效消息包长
        data = BitConverter.GetBytes(pos);
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);

        return pos;
    }
}

/// <summary>
/// Server reply to a random-event choice.
/// </summary>
public class CMsgHandleRandomEventRes : CGameMessage
{
    public UInt16 m_wNodeId;                 // 节点id
    public UInt16 m_wCount;                 // 用户选择了合法选项的个数
    public List<UInt16> optionIds;          // 选项id列表
    public CMsgHandleRandomEventRes()
    {
        m_wMsgId = (ushort)MSGID.MSGID_FETCH_RANDOM_EVENT_HANDLE_RESULT;
        optionIds = new List<UInt16>();
    }

    /// <summary>
    /// Reads the node ID and a count, then count 2-byte option IDs; a count of 3 gives 2+2+2+6 = 12
    /// bytes. optionIds is appended to, not cleared.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_wNodeId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_wCount = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        for (int i = 0; i < m_wCount; ++i)
        {
            UInt16 optionId = BitConverter.ToUInt16(msg, pos);
            pos += 2;
            optionIds.Add(optionId);
        }
        return pos;
    }
}

/// <summary>
/// Items granted by a random event, keyed by item type.
/// </summary>
public class CMsgHandRandomEventItem : CGameMessage
{
    public Dictionary<int, int> items = new Dictionary<int, int>();
    public CMsgHandRandomEventItem()
    {
        m_wMsgId = (ushort)MSGID.MSGID_FETCH_RANDOM_EVENT_ITEM;
    }

    /// <summary>
    /// Reads a 2-byte count, then 8 bytes per pair: a 4-byte type and a 4-byte number.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        UInt16 itemCount = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        for (int i = 0; i < itemCount; ++i)
        {
            int itemType = BitConverter.ToInt32(msg, pos);
            pos += 4;
            int itemNum = BitConverter.ToInt32(msg, pos);
            pos += 4;
            // Indexer assignment overwrites, so if a type appears twice only its last number is
            // kept, while pos still advances past both pairs.
            items[itemType] = itemNum;
        }

        return pos;
    }
}

/// <summary>
/// Unlimited-mode refresh with kill counts, stage, safe-zone timing and victory count.
/// </summary>
public class CMsgFreshUnlimitedMode : CGameMessage
{
    public int m_nCurrentKill;          // 本局杀敌
    public int m_nRecentKill;           // 最近杀敌
    public int m_nBestKill;				// 最高杀敌
    public int m_nPrePlayerKill;        // 之前玩家杀敌
    public int m_nStageID;              // 当前关卡ID
    public float m_fParam;              // 精英难度系数 || 关卡的时间
    public Int64 m_lStartSafeTime;      // 安全区开始时间
    public int m_nSafeTime;             // 安全区持续时间
    public int m_nVictoryCount;         // 已经完成的胜利次数

    public CMsgFreshUnlimitedMode()
    {
        m_wMsgId = (UInt16)MSGID.MSGID_UNLIMITEDMODE_FRESH;
        m_nCurrentKill = 0;
        m_nRecentKill = 0;
        m_nBestKill = 0;
        m_nPrePlayerKill = 0;
        m_nStageID = 0;
        m_fParam = 0.0f;
        m_lStartSafeTime = 0;
        m_nSafeTime = 0;
        m_nVictoryCount = 0;
    }

    /// <summary>
    /// Reads 2+5*4+4+8+4+4 = 42 bytes; m_fParam is a 4-byte float in the same slot width as the
    /// ints around it.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_nCurrentKill = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_nRecentKill = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_nBestKill = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_nPrePlayerKill = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_nStageID = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_fParam = BitConverter.ToSingle(msg, pos);
        pos += 4;
        m_lStartSafeTime = BitConverter.ToInt64(msg, pos);
        pos += 8;
        m_nSafeTime = BitConverter.ToInt32(msg, pos);
        pos += 4;
        m_nVictoryCount = BitConverter.ToInt32(msg, pos);
        pos += 4;

        return pos;
    }
}

/// <summary>
/// Outgoing unlimited-mode reset for a resource point.
/// </summary>
public class CMsgUnlimitedModeReset : CGameMessage
{
    public Int32 m_nResPointID;

    public CMsgUnlimitedModeReset()
    {
        m_wMsgId = (ushort)MSGID.MSGID_UNLIMITEDMODE_RESET;
    }
    /// <summary>
    /// Writes the ID and the 4-byte resource point ID; the length is MSG_HEAD_SIZE+6.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        byte[] data = null;

        // 跳过包长域
        pos = CGameMessage.MSG_HEAD_SIZE;
        // 消息Id
        data = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 2;
        // 资源点编号
        data = BitConverter.GetBytes(m_nResPointID);
        Buffer.BlockCopy(data, 0, msg, pos, data.Length);
        pos += 4;

        // 在包头的写入有效消息包长
        data = BitConverter.GetBytes(pos);
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);

        return pos;
    }
}

/// <summary>
/// The role messages from here on each carry one or two resource totals after the ID and are only
/// read.
/// </summary>
public class CMsgRoleOil : CGameMessage
{
    public Int32 m_nOil;

    public CMsgRoleOil()
    {
        m_wMsgId = (ushort)MSGID.MSGID_ROLE_OIL;
        m_nOil = 0;
    }
    /// <summary>
    /// Reads the ID and a 4-byte oil amount, returning 6.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_nOil = BitConverter.ToInt32(msg, pos);
        pos += 4;
        return pos;
    }
}

public class CMsgRoleMoney : CGameMessage
{
    public Int64 m_lMoney;

    public CMsgRoleMoney()
    {
        m_wMsgId = (ushort)MSGID.MSGID_ROLE_MONEY;
        m_lMoney = 0;
    }
    /// <summary>
    /// Money is an 8-byte value, so this returns 10.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_lMoney = BitConverter.ToInt64(msg, pos);
        pos += 8;
        return pos;
    }
}

public class CMsgRoleBullet : CGameMessage
{
    public Int32 m_nBullet;

    public CMsgRoleBullet()
    {
        m_wMsgId = (ushort)MSGID.MSGID_ROLE_BULLET;
        m_nBullet = 0;
    }
    /// <summary>
    /// Reads the ID and a 4-byte bullet count, returning 6.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_nBullet = BitConverter.ToInt32(msg, pos);
        pos += 4;
        return pos;
    }
}

public class CMsgRoleFood : CGameMessage
{
    public Int32 m_nFood;

    public CMsgRoleFood()
    {
        m_wMsgId = (ushort)MSGID.MSGID_ROLE_FOOD;
        m_nFood = 0;
    }
    /// <summary>
    /// Reads the ID and a 4-byte food amount, returning 6.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_nFood = BitConverter.ToInt32(msg, pos);
        pos += 4;
        return pos;
    }
}

public class CMsgRoleMoneyBullet : CGameMessage
{
    public Int64 m_lMoney;
    public Int32 m_nBullet;

    public CMsgRoleMoneyBullet()
    {
        m_wMsgId = (ushort)MSGID.MSGID_ROLE_MONEY_BULLET;
        m_lMoney = 0;
        m_nBullet = 0;
    }
    /// <summary>
    /// Money is read before bullets: 2+8+4 = 14 bytes, in that order.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int pos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, pos);
        pos += 2;
        m_lMoney = BitConverter.ToInt64(msg, pos);
        pos += 8;
        m_nBullet = BitConverter.ToInt32(msg, pos);
        pos += 4;
        return pos;
    }
}

/// <summary>
/// A 4-byte head at offset 0 matches the 4-byte int length that each GetPacketBytes above writes at
/// index 0; those writers take the head size from CGameMessage.MSG_HEAD_SIZE.
/// </summary>
public class GameMessageDefine
{
    public const int GameMessageHeadSize = 4;
    public const int GameMessageHeadOffset = 0;
}
