/*
 * Builds the two battle-rank requests and decodes three battle-rank replies. Each request writes
 * its message id and a map point id after a header of MSG_HEAD_SIZE bytes. It then writes the
 * total frame length into the first 4 bytes. Each reply is read from index 0 of msg as fixed-width
 * fields in a set order, and returns the bytes consumed. Names are zero-terminated UTF-8 text in
 * 64-byte slots.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
//战斗排行榜请求
public class CMsgGetBattleRankMyReq : CGameMessage
{
    public ushort wMsgId;
    public Int32 nResPointId;//地图ID
    public CMsgGetBattleRankMyReq()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.GET_BATTLE_RANK_MY_REQ;//Uint16     消息类型。
    }

    /// <summary>
    /// Writes from index 0 of msg and ignores offset. It serializes m_wMsgId, not the wMsgId field.
    /// The returned length is MSG_HEAD_SIZE + 6, and that same value goes into the header, so the
    /// count includes the header.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;
        byte[] arrData = null;

        nOffset = CGameMessage.MSG_HEAD_SIZE;

        arrData = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 2;

        arrData = BitConverter.GetBytes(nResPointId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 4;

        //copy msg header
        arrData = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(arrData, 0, msg, 0, arrData.Length);

        return nOffset;
    }
}

public class CMsgGetBattleRankTopReq : CGameMessage
{
    public ushort wMsgId;
    public Int32 nResPointId;//地图ID

    public CMsgGetBattleRankTopReq()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.GET_BATTLE_RANK_REQ;//Uint16     消息类型。
    }

    /// <summary>
    /// Same layout as the personal-rank request; only the message id differs. Returns MSG_HEAD_SIZE
    /// + 6.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;
        byte[] arrData = null;

        nOffset = CGameMessage.MSG_HEAD_SIZE;

        arrData = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 2;

        arrData = BitConverter.GetBytes(nResPointId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 4;


        //copy msg header
        arrData = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(arrData, 0, msg, 0, arrData.Length);

        return nOffset;
    }
}

//战斗排行数据
public class CMsgBattleRankTopRes : CGameMessage
{
    public ushort wMsgId;
    public byte byType; //0 战斗排行 1 世界排行 2 银行 3 金库
    public Int32 nResPointId;//地图ID
    public ushort mCount;//排行坦克条数
    public List<RankInfo> rankInfoList;
    private ushort MaxNameLength = 64;
    public CMsgBattleRankTopRes()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.GET_BATTLE_RANK_RES;//Uint16     消息类型。
        rankInfoList = new List<RankInfo>();
    }
    /// <summary>
    /// Entries are appended to rankInfoList, so parsing into the same instance twice keeps the
    /// earlier entries.
    /// </summary>
    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        this.mCount = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        RankInfo tInfo;
        for (UInt16 i = 0; i < mCount; i++)
        {
            tInfo = new RankInfo();
            tInfo.roleId = BitConverter.ToUInt64(msg, nOffset);
            nOffset += 8;

            // The name slot is always 64 bytes. The text ends at the first zero byte, capped at
            // 64, and the offset then skips the whole slot. Each entry takes 8 + 64 + 4 + 4 = 80
            // bytes, so with mCount 2 the method returns 4 + 160 = 164.
            int iTankLength = Math.Min(MsgTools.GetStringLength(msg, nOffset), MaxNameLength);
            tInfo.roleName = Encoding.UTF8.GetString(msg, nOffset, iTankLength);
            nOffset += MaxNameLength;

            tInfo.rankPoint = BitConverter.ToInt32(msg, nOffset);
            nOffset += 4;

            tInfo.rank = BitConverter.ToInt32(msg, nOffset);
            nOffset += 4;

            rankInfoList.Add(tInfo);
        }

        return nOffset;
    }
}

//战斗排行数据
public class CMsgBattleRankMyRes : CGameMessage
{
    public ushort wMsgId;
    public Int32 nMyBestScore;//自己拥有的最好积分
    public Int32 nMyBestRank;//自己的排名
    public Int32 nBestScore; //最高得分者的积分
    public string nBestName; //自己拥有的最好积分玩家名称
    private ushort MaxNameLength = 64;
    public CMsgBattleRankMyRes()
        : base()
    {
        // With confirmRev false, a handler such as LSNetMgr.OnHandleMessage leaves sendTime alone
        // when this reply arrives.
        this.confirmRev = false;
        m_wMsgId = (ushort)MSG_ID.GET_BATTLE_RANK_RES;//Uint16     消息类型。
    }
    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        this.nMyBestScore = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        this.nMyBestRank = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;


        this.nBestScore = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;


        // There are 2 + 3×4 bytes before the 64-byte name slot, so the method returns 78 whatever
        // the name's length.
        int iTankLength = Math.Min(MsgTools.GetStringLength(msg, nOffset), MaxNameLength);
        this.nBestName = Encoding.UTF8.GetString(msg, nOffset, iTankLength);
        nOffset += MaxNameLength;

        return nOffset;
    }
}

//刷新自己排名
public class CMsgRefreshBattleRank : CGameMessage
{
    public ushort wMsgId;
    public Int32 nMyBestRank;//自己的排名
    public CMsgRefreshBattleRank()
        : base()
    {
        this.confirmRev = false;
        m_wMsgId = (ushort)MSG_ID.REFRESH_BATTLE_RANK;//Uint16     消息类型。
    }
    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        this.nMyBestRank = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;
        // Returns 6: the id plus one 4-byte rank.
        return nOffset;
    }
}
