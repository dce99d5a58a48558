/*
 * Defines the login, server-list, role, heartbeat and player-state messages for the binary
 * protocol. Outgoing messages fill msg from index 0 and leave MSG_HEAD_SIZE bytes for the header.
 * They append fields in the machine's byte order through BitConverter, then write the total frame
 * length, header included, as a 4-byte int at byte 0. Incoming messages read from index 0 of a
 * buffer that starts at the message id, advance a running offset by each field's width, and return
 * the bytes consumed. Text slots are fixed-width and zero-padded, and replies holding lists append
 * to them on every parse.
 */
#region

using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

#endregion

#region Structs

internal class LengthDefine
{
    public static readonly int GiftPkgName = 64;
}
#endregion

/// <summary>
/// 非法消息
/// </summary>
public class CIllegalMsgRes : CGameMessage
{
    public UInt16 m_wIllegalMsgId; //非法消息的id

    public CIllegalMsgRes()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.MSG_RES_ILLEGAL;
        m_wIllegalMsgId = 0;
    }

    /// <summary>
    /// Reads the 2-byte id, then the id of the message the server rejected; returns 4.
    /// </summary>
    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        m_wIllegalMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        return nOffset;
    }
}

///<summary>
///更新到第几步
/// </summary>
public class CMsgUpdateMainGuideRes : CGameMessage
{
    public CMsgUpdateMainGuideRes()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.MSG_UPDATE_MAIN_GUIDE_RES;//Uint16     消息类型。
    }
    /// <summary>
    /// Carries only its id, so parsing consumes 2 bytes.
    /// </summary>
    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        return nOffset;
    }
}

/// <summary>
/// 退出服务器消息
/// </summary>
public class CLogout : CGameMessage
{
    public CLogout()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.MSG_LOGOUT;
    }

    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        return nOffset;
    }
}

public class CHeartBeat : CGameMessage
{
    public CHeartBeat()
    {
        confirmRev = false;
        needResponse = false;
        m_wMsgId = (ushort)MSG_ID.MSG_HEARTBEAT;
    }

    /// <summary>
    /// The frame is only the header plus the 2-byte id, so the length written at byte 0 and
    /// returned is MSG_HEAD_SIZE + 2.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int lastOffset = 0;
        byte[] arrData = null;

        lastOffset = CGameMessage.MSG_HEAD_SIZE;

        arrData = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(arrData, 0, msg, lastOffset, arrData.Length);
        lastOffset += 2;

        arrData = BitConverter.GetBytes(lastOffset);
        Buffer.BlockCopy(arrData, 0, msg, 0, arrData.Length);

        return lastOffset;
    }
}

/// <summary>
/// 服务器列表
/// </summary>

public class CServerListReq : CGameMessage
{
    public UInt16 m_wPlatform; //渠道
    public UInt16 m_wServerId; //服务器ID
    public byte[] m_szPlatformUId; // 平台ID，平台账号标识

    public CServerListReq()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.MSG_SERVER_LIST_REQ;
        m_wPlatform = 0;
        m_wServerId = 0;
        // The UID slot is a fixed 64 bytes, all zero until SetPlatformUid fills it, and it is sent
        // whole.
        m_szPlatformUId = new byte[64];
    }

    /// <summary>
    /// After the header come the id, platform and server id, each 2 bytes, then the 64-byte UID
    /// slot, giving MSG_HEAD_SIZE + 70.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;

        byte[] arrData = null;

        nOffset = CGameMessage.MSG_HEAD_SIZE;

        arrData = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 2;
        arrData = BitConverter.GetBytes(m_wPlatform);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 2;

        arrData = BitConverter.GetBytes(m_wServerId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 2;
        // The slot is copied whole, 64 bytes, whatever length SetPlatformUid put into it.
        Buffer.BlockCopy(m_szPlatformUId, 0, msg, nOffset, m_szPlatformUId.Length);
        nOffset += m_szPlatformUId.Length;
        //copy msg header
        arrData = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(arrData, 0, msg, 0, arrData.Length);

        return nOffset;
    }

    /// <summary>
    /// Mirrors the send layout without the header and returns 70. msg needs at least 70 bytes or
    /// BlockCopy throws.
    /// </summary>
    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        m_wPlatform = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        m_wServerId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        Buffer.BlockCopy(msg, nOffset, m_szPlatformUId, 0, 64);
        nOffset += 64;

        return nOffset;
    }

    public void SetPlatform(UInt16 wPlatform)
    {
        m_wPlatform = wPlatform;
    }

    public void SetServerId(UInt16 wServerId)
    {
        m_wServerId = wServerId;
    }

    /// <summary>
    /// Copies at most 63 bytes, so the last slot byte stays zero on a fresh instance. A 100-byte
    /// UID loses its last 37 bytes, while a 10-byte one fills bytes 0–9. Bytes past the copied
    /// length keep whatever an earlier call left there. A null argument throws when Length is read.
    /// </summary>
    public void SetPlatformUid(byte[] arrPlatformUid)
    {
        int nLength = arrPlatformUid.Length;

        if (nLength >= 64)
        {
            nLength = 64 - 1; // -1是因为要留出结尾的'0'
        }

        Array.Copy(arrPlatformUid, m_szPlatformUId, nLength);
    }
}

/// <summary>
/// One server entry, held in an 18-byte record: a 16-byte IP text slot followed by a 2-byte port.
/// </summary>
public class CServerListInfo
{
    public String m_sIPAddr; /* IP地址 */
    public UInt16 m_wPort; /* 端口号 */

    public CServerListInfo()
    {
        m_wPort = 0;
    }

    /// <summary>
    /// Fixed record width that CServerListRes uses to slice the buffer: 16 IP bytes plus 2 port
    /// bytes.
    /// </summary>
    public Int32 GetLength()
    {
        return 18;
    }

    /// <summary>
    /// 解析IP与端口
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        // Reads from index 0 and ignores offset, so the caller must pass a buffer holding just
        // this record.
        Int32 nOffset = 0;
        const Int32 maxIpLength = 16;
        // All 16 bytes are decoded, padding included, so the cleanup steps below are what leave a
        // usable address.
        this.m_sIPAddr = Encoding.UTF8.GetString(msg, 0, maxIpLength) ;
        // Zero characters are removed anywhere in the slot, then surrounding whitespace, so an IP
        // followed by zero padding yields the bare IP.
        this.m_sIPAddr = this.m_sIPAddr.Replace("\0",string.Empty);
        this.m_sIPAddr = this.m_sIPAddr.Trim();
        nOffset += maxIpLength;
        this.m_wPort = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        // Returns 18, the same width GetLength reports.
        return nOffset;
    }
}

public class CServerListRes : CGameMessage
{
    public Int32 m_nResult; //0成功；－1失败
    public UInt16 m_wNum; /* 角色数量1个或2个 */
    public List<CServerListInfo> m_listServerInfo; /* 角色信息 */

    public CServerListRes()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.MSG_SERVER_LIST_RES;
        m_nResult = 0;
        m_wNum = 0;
        m_listServerInfo = new List<CServerListInfo>();
    }

    /// <summary>
    /// 解析获得的服务器列表
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        m_nResult = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        this.m_wNum = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        CServerListInfo tInfo = null;
        int nInfoLenth = 0;
        // Each 18-byte record is copied into its own array because CServerListInfo.ParseBytes
        // reads from index 0. With m_wNum 2 the result is 8 + 2×18 = 44.
        for (Int32 i = 0; i < m_wNum; i++)
        {
            tInfo = new CServerListInfo();
            nInfoLenth = tInfo.GetLength();
            byte[] arrData = new byte[nInfoLenth];
            Buffer.BlockCopy(msg, nOffset, arrData, 0, nInfoLenth);
            tInfo.ParseBytes(arrData);
            // Entries are appended, so reparsing the same instance accumulates them.
            m_listServerInfo.Add(tInfo);
            nOffset += nInfoLenth;
        }

        return nOffset;
    }
}

//登录游戏
public class CLoginReq : CGameMessage
{
    public UInt16 m_wPlatform; //渠道
    public UInt16 m_wServerId; //服务器ID
    public byte[] m_szPlatformUId; // 平台ID，平台账号标识

    public CLoginReq()
        : base()
    {
        needResponse = false;
        m_wMsgId = (ushort)MSG_ID.MSG_LOGIN_REQ;
        m_wPlatform = 0;
        m_wServerId = 0;
        m_szPlatformUId = new byte[64];
    }

    /// <summary>
    /// Same layout as CServerListReq: id, platform, server id and the 64-byte UID slot, returning
    /// MSG_HEAD_SIZE + 70.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;

        byte[] arrData = null;

        nOffset = CGameMessage.MSG_HEAD_SIZE;

        arrData = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 2;

        arrData = BitConverter.GetBytes(m_wPlatform);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 2;

        arrData = BitConverter.GetBytes(m_wServerId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 2;

        Buffer.BlockCopy(m_szPlatformUId, 0, msg, nOffset, m_szPlatformUId.Length);
        nOffset += m_szPlatformUId.Length;

        //copy msg header
        arrData = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(arrData, 0, msg, 0, arrData.Length);

        return nOffset;
    }

    /// <summary>
    /// Returns 70 and needs at least 70 bytes in msg.
    /// </summary>
    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        m_wPlatform = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        m_wServerId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        Buffer.BlockCopy(msg, nOffset, m_szPlatformUId, 0, 64);
        nOffset += 64;

        return nOffset;
    }

    public void SetPlatform(UInt16 wPlatform)
    {
        m_wPlatform = wPlatform;
    }

    public void SetServerId(UInt16 wServerId)
    {
        m_wServerId = wServerId;
    }

    /// <summary>
    /// Caps the copy at 63 bytes, as CServerListReq.SetPlatformUid does. Longer UIDs are cut, and
    /// shorter ones leave the later bytes as they were.
    /// </summary>
    public void SetPlatformUid(byte[] arrPlatformUid)
    {
        int nLength = arrPlatformUid.Length;

        if (nLength >= 64)
        {
            nLength = 64 - 1; // -1是因为要留出结尾的'0'
        }

        Array.Copy(arrPlatformUid, m_szPlatformUId, nLength);
    }
}

public class CFastLoginReq : CGameMessage
{
    public UInt64 m_ddRoleId; //角色ID

    public CFastLoginReq()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.MSG_FASTLOGIN_REQ;
        m_ddRoleId = 0;
    }

    /// <summary>
    /// Sends the id and the 8-byte role id, returning MSG_HEAD_SIZE + 10.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;

        byte[] arrData = null;

        nOffset = CGameMessage.MSG_HEAD_SIZE;

        arrData = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 2;

        arrData = BitConverter.GetBytes(m_ddRoleId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 8;

        //copy msg header
        arrData = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(arrData, 0, msg, 0, arrData.Length);

        return nOffset;
    }

    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        m_ddRoleId = BitConverter.ToUInt64(msg, nOffset);
        nOffset += 8;

        return nOffset;
    }

    public void SetRoleId(UInt64 ddRoleId)
    {
        m_ddRoleId = ddRoleId;
    }
}

public class CLoginRes : CGameMessage
{
    public Int32 m_nResult; //0成功；0以上－1失败
    public UInt64 m_ddRoleId;

    public CLoginRes()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.MSG_LOGIN_RES;
        // confirmRev is off, so a handler like LSNetMgr.OnHandleMessage keeps sendTime when this
        // reply arrives.
        confirmRev = false;
        m_nResult = 0;
        m_ddRoleId = 0;
    }

    /// <summary>
    /// Writes the id, a 4-byte result and an 8-byte role id, so the frame is MSG_HEAD_SIZE + 14.
    /// ParseBytes reads the same fields and returns 14.
    /// </summary>
    public override Int32 GetPacketBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;

        byte[] arrData = null;

        nOffset = CGameMessage.MSG_HEAD_SIZE;

        arrData = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 2;

        arrData = BitConverter.GetBytes(m_nResult);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 4;

        arrData = BitConverter.GetBytes(m_ddRoleId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 8;

        //copy msg header
        arrData = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(arrData, 0, msg, 0, arrData.Length);

        return nOffset;
    }

    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        m_nResult = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        m_ddRoleId = BitConverter.ToUInt64(msg, nOffset);
        nOffset += 8;

        return nOffset;
    }

    public void SetResult(Int32 nResult)
    {
        m_nResult = nResult;
    }

    public void SetRoleId(UInt64 ddRoleId)
    {
        m_ddRoleId = ddRoleId;
    }
}

public class CCreateRoleReq : CGameMessage
{
    public UInt16 m_wPlatform; //渠道
    public byte[] m_szPlatformUId; // 平台ID，平台账号标识
    public UInt16 wRegion;//区域

    public CCreateRoleReq()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.MSG_CREATEROLE_REQ;
        needResponse = false;
        m_wPlatform = 0;
        wRegion = 0;
        m_szPlatformUId = new byte[64];
    }

    /// <summary>
    /// The region field sits between platform and the UID slot. The frame is MSG_HEAD_SIZE + 70,
    /// with the slot's 64 bytes copied as a fixed width.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;

        byte[] arrData = null;

        nOffset = CGameMessage.MSG_HEAD_SIZE;

        arrData = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 2;

        arrData = BitConverter.GetBytes(m_wPlatform);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 2;

        arrData = BitConverter.GetBytes(wRegion);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 2;

        Buffer.BlockCopy(m_szPlatformUId, 0, msg, nOffset, 64);
        nOffset += 64;
        //copy msg header
        arrData = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(arrData, 0, msg, 0, arrData.Length);

        return nOffset;
    }

    /// <summary>
    /// Reads the id, platform, region and the 64-byte slot, returning 70.
    /// </summary>
    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        m_wPlatform = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        this.wRegion = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        Buffer.BlockCopy(msg, nOffset, m_szPlatformUId, 0, 64);
        nOffset += 64;

        return nOffset;
    }

    public void SetPlatform(UInt16 wPlatform)
    {
        m_wPlatform = wPlatform;
    }

    /// <summary>
    /// Copies at most 63 bytes into the 64-byte slot and leaves the remaining bytes as they were.
    /// </summary>
    public void SetPlatformUid(byte[] arrPlatformUid)
    {
        int nLength = arrPlatformUid.Length;

        if (nLength >= 64)
        {
            nLength = 64 - 1; // -1是因为要留出结尾的'0'
        }

        Array.Copy(arrPlatformUid, m_szPlatformUId, nLength);
    }
}

public class CCreateRoleRes : CGameMessage
{
    public Int32 m_nResult; //0成功；0以上－1失败
    public UInt64 m_ddRoleId;

    public CCreateRoleRes()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.MSG_CREATEROLE_RES;
        m_nResult = 0;
        m_ddRoleId = 0;
    }

    /// <summary>
    /// Same layout as CLoginRes: id, result and role id, MSG_HEAD_SIZE + 14 bytes in all.
    /// </summary>
    public override Int32 GetPacketBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;

        byte[] arrData = null;

        nOffset = CGameMessage.MSG_HEAD_SIZE;

        arrData = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 2;

        arrData = BitConverter.GetBytes(m_nResult);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 4;

        arrData = BitConverter.GetBytes(m_ddRoleId);
        Buffer.BlockCopy(arrData, 0, msg, nOffset, arrData.Length);
        nOffset += 8;

        //copy msg header
        arrData = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(arrData, 0, msg, 0, arrData.Length);

        return nOffset;
    }

    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        m_nResult = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        m_ddRoleId = BitConverter.ToUInt64(msg, nOffset);
        nOffset += 8;

        return nOffset;
    }

    public void SetResult(Int32 nResult)
    {
        m_nResult = nResult;
    }

    public void SetRoleId(UInt64 ddRoleId)
    {
        m_ddRoleId = ddRoleId;
    }
}


public class CMsgBasicRes : CGameMessage
{
    public UInt16 m_wCount; //人物基础数据数目
    public TableBasicRes m_BasicRes; //人物基础数据
    /// <summary>
    /// Width of the sign-in record on the wire in bytes; the decoded array gets one extra slot.
    /// </summary>
    private byte SIGN_TOTAL_DAY = 7;

    public CMsgBasicRes()
        : base()
    {
        // confirmRev is turned off, as for the server time, formation and item replies, so
        // LSNetMgr-style handlers keep sendTime.
        confirmRev = false;
        m_wMsgId = (ushort)MSG_ID.MSG_BASIC_RESOURCE_RES;
        m_wCount = 1;
        m_BasicRes = new TableBasicRes();
    }

    /// <summary>
    /// Reads one fixed record of 141 bytes: 2 for the id, 2 for the count, then the resource
    /// fields, a 64-byte name slot, more counters and the 7-byte sign record. m_wCount is read, but
    /// only one record is decoded.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;

        //MessageID标志位2字节
        this.m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        //返回消息数量2字节
        this.m_wCount = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        //石油
        this.m_BasicRes.nOil = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        //钞票
        this.m_BasicRes.lMoney = BitConverter.ToInt64(msg, nOffset);
        // Money is the one 8-byte value among these resources; the others are 4 bytes.
        nOffset += 8;

        //子弹
        this.m_BasicRes.nBullets = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        //口粮
        this.m_BasicRes.nFood = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        //人口
        this.m_BasicRes.nPeople = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        //饥饿度
        this.m_BasicRes.fHungry = BitConverter.ToSingle(msg, nOffset);
        // Hunger is a 4-byte float, not an int.
        nOffset += 4;

        //上次进入游戏的时间
        this.m_BasicRes.tmEnterGameTime = BitConverter.ToInt64(msg, nOffset);
        nOffset += 8;

        //角色名字
        Int32 nNameLength = 64;
        // The name stops at the first zero byte, capped at 64, but the offset advances the full
        // slot.
        Int32 nStrLength = Math.Min(MsgTools.GetStringLength(msg, nOffset), nNameLength);
        this.m_BasicRes.strName = Encoding.UTF8.GetString(msg, nOffset, nStrLength);
        nOffset += nNameLength;

        //士气
        this.m_BasicRes.nMorale = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        //当前阵型
        this.m_BasicRes.wCurFormationIndex = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        //飞机燃油
        this.m_BasicRes.nPlaneOil = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        this.m_BasicRes.nChatCount = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        this.m_BasicRes.tmChatTimePre = BitConverter.ToInt64(msg, nOffset);
        nOffset += 8;

        this.m_BasicRes.nBuyRewardBag = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        this.m_BasicRes.nRewardBagTime = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        m_BasicRes.szSignRecord = new byte[SIGN_TOTAL_DAY + 1];//天数宽度为(SIGN_TOTAL_DAY + 1)
        // The 7 sign bytes are decoded as UTF-8 text, and each character minus '0' becomes a day
        // value. So "1100000" gives 1,1,0,0,0,0,0, and slot 7 stays 0. A zero byte becomes 208
        // after the default unchecked byte cast, since 0 - 48 wraps.
        string strSignRecord = Encoding.UTF8.GetString(msg, nOffset, SIGN_TOTAL_DAY);
        nOffset += (int)SIGN_TOTAL_DAY;
        for (int i = 0; i < strSignRecord.Length; i++)
        {
            m_BasicRes.szSignRecord[i] = (byte)(strSignRecord[i] - '0');
        }



        // Returns 141 for any reply, since every field width is fixed.
        return nOffset;
    }
}

public class CMsgServerTime : CGameMessage
{
    public Int64 m_llServerTime; //服务器时间秒数

    public CMsgServerTime()
        : base()
    {
        confirmRev = false;
        m_wMsgId = (ushort)MSG_ID.MSG_SERVER_TIME;
        m_llServerTime = 0;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;

        //MessageID标志位2字节
        this.m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        //当前时间8字节
        this.m_llServerTime = BitConverter.ToInt64(msg, nOffset);
        nOffset += 8;

        // Returns 10: the id and the 8-byte time.
        return nOffset;
    }
}

public class CMsgFormation : CGameMessage
{
    public UInt16 m_wCount; //阵型数目
    public TableFormation m_Formation; //阵型
    /// <summary>
    /// Holds up to 3 formations of 5 ints each; rows or columns past these bounds are read but not
    /// stored.
    /// </summary>
    public int[,] fromation = new int[3, 5];

    public CMsgFormation()
        : base()
    {
        this.confirmRev = false;
        m_wMsgId = (ushort)MSG_ID.MSG_FORMATION_INFO;
        m_Formation = new TableFormation();
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;

        //MessageID标志位2字节
        this.m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        //返回消息数量2字节
        m_wCount = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        //出战部队信息
        for (int j = 0; j < m_wCount; j++)
        {
            // Each formation takes 5×4 + 4 + 1 + 1 = 26 bytes. With m_wCount 4 the result is 4 +
            // 104 = 108, and only rows 0–2 are stored in fromation.
            for (int i = 0; i < 5; i++)
            {
                int nValue = BitConverter.ToInt32(msg, nOffset);
                if (j < fromation.GetLength(0) && i < fromation.GetLength(1))
                {
                    fromation[j, i] = nValue;
                }
                nOffset += 4;
            }

            //阵型战斗ID
            m_Formation.nBattleID = BitConverter.ToInt32(msg, nOffset);
            nOffset += 4;
            //加密算法类型
            m_Formation.byCryptType = msg[nOffset++];
            //密钥
            m_Formation.byCryptKey = msg[nOffset++];
        }
        return nOffset;
    }
}

public class CMsgItem : CGameMessage
{
    public UInt16 m_wCount; //背包数目
    public List<TableItem> m_listItem; //背包

    public CMsgItem()
        : base()
    {
        confirmRev = false;
        m_wMsgId = (ushort)MSG_ID.MSG_ITEM_INFO;
        m_wCount = 0;
        m_listItem = new List<TableItem>();
    }

    /// <summary>
    /// Sets m_wCount from the list size before writing, so for lists up to 65535 the count matches
    /// the items written. Each item adds 8 bytes, e.g. 3 items give MSG_HEAD_SIZE + 4 + 24.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;

        byte[] data = null;
        //复制MessageID
        nOffset = CGameMessage.MSG_HEAD_SIZE;

        data = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(data, 0, msg, nOffset, data.Length);
        nOffset += 2;
        //复制消息数量
        m_wCount = (ushort)m_listItem.Count;
        data = BitConverter.GetBytes(m_wCount);
        Buffer.BlockCopy(data, 0, msg, nOffset, data.Length);
        nOffset += 2;

        foreach (TableItem tItem in m_listItem)
        {
            //道具类型
            data = BitConverter.GetBytes(tItem.nItemType);
            Buffer.BlockCopy(data, 0, msg, nOffset, data.Length);
            nOffset += 4;
            //道具数量
            data = BitConverter.GetBytes(tItem.nItemNum);
            Buffer.BlockCopy(data, 0, msg, nOffset, data.Length);
            nOffset += 4;
        }



        //copy msg header
        data = BitConverter.GetBytes(nOffset);
        // The frame length is written last because it is only known after all items are written.
        Buffer.BlockCopy(data, 0, msg, 0, data.Length);
        return nOffset;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;

        //MessageID标志位2字节
        this.m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        //返回消息数量2字节
        this.m_wCount = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        TableItem tItem;

        // Each item is 8 bytes and is appended to m_listItem, so reparsing the same instance keeps
        // earlier items; returns 4 + 8 × m_wCount.
        for (int i = 0; i < m_wCount; i++)
        {
            tItem = new TableItem();
            //道具类型
            tItem.nItemType = BitConverter.ToInt32(msg, nOffset);
            nOffset += 4;

            //道具数量
            tItem.nItemNum = BitConverter.ToInt32(msg, nOffset);
            nOffset += 4;

            m_listItem.Add(tItem);
        }

        return nOffset;
    }
}
