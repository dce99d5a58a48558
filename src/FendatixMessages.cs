/*
 * Defines client-side game network messages, each a CGameMessage subclass whose constructor stamps
 * its EGameMessageType id into m_wMsgId. Outgoing requests override GetPacketBytes: they skip
 * GameMessageHeadSize bytes, write the two-byte id and then their fields with BitConverter in the
 * platform byte order, and then store the running total as an int at GameMessageHeadOffset,
 * returning that same total. Incoming replies override ParseBytes: they read the id and then each
 * field in a fixed order starting at index 0, and return the number of bytes consumed. No field
 * carries its own tag or size apart from the counted lists and strings. Because of that, the write
 * order in one class and the read order in another must match the peer's layout byte for byte.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Money and food totals received from the network; the class overrides only ParseBytes, so here it
/// is decoded, never built.
/// </summary>
public class CMsgRoleMoneyFood : CGameMessage
{
    public CMsgRoleMoneyFood()
        : base()
    {
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_ROLE_MONEY_FOOD;
        m_lMoney = 0;
        m_nFood = 0;
    }

    /// <summary>
    /// Layout is id (2), money (8), food (4); a full read returns 14. BitConverter throws
    /// ArgumentException when fewer bytes remain than a field needs, so a short buffer fails
    /// partway with earlier fields already overwritten.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int i = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, i); i += 2;

        m_lMoney = BitConverter.ToInt64(msg, i); i += 8;
        m_nFood = BitConverter.ToInt32(msg, i); i += 4;

        return i;
    }

    public long m_lMoney;
    public int m_nFood;
}

public class CMsgRoleBulletFood : CGameMessage
{
    public CMsgRoleBulletFood()
        : base()
    {
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_ROLE_BULLET_FOOD;
        m_nBullet = 0;
        m_nFood = 0;
    }

    /// <summary>
    /// Layout is id (2), bullet (4), food (4), so a full read returns 10.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int i = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, i); i += 2;

        m_nBullet = BitConverter.ToInt32(msg, i); i += 4;
        m_nFood = BitConverter.ToInt32(msg, i); i += 4;

        return i;
    }

    public int m_nBullet;
    public int m_nFood;
}

public class CMsgRoleMoneyBulletFood : CGameMessage
{
    public CMsgRoleMoneyBulletFood()
        : base()
    {
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_ROLE_MONEY_BULLET_FOOD;
        m_lMoney = 0;
        m_nBullet = 0;
        m_nFood = 0;
    }

    /// <summary>
    /// Same order as CMsgRoleMoneyFood with the bullet int placed between money and food: 2 + 8 + 4
    /// + 4 = 18 bytes returned.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int i = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, i); i += 2;

        m_lMoney = BitConverter.ToInt64(msg, i); i += 8;
        m_nBullet = BitConverter.ToInt32(msg, i); i += 4;
        m_nFood = BitConverter.ToInt32(msg, i); i += 4;

        return i;
    }

    public long m_lMoney;
    public int m_nBullet;
    public int m_nFood;
}

public class CMsgResPointChangeStatus : CGameMessage
{
    /// <summary>
    /// This class, CMsgMercenaryStatus and CMsgAccountInfoRes are the constructors in this set that
    /// set confirmRev to false; the rest keep whatever the base constructor chose.
    /// </summary>
    public CMsgResPointChangeStatus()
        : base()
    {
        this.confirmRev = false;
        this.m_wMsgId = (int)EGameMessageType.EGAME_MSG_RES_POINT_CHANGE;
        m_nResPointID = 0;
        m_byStatus = 0;
        m_fFCwhenFall = 0;
        m_byActivePice = 0;
        m_lSafeStartTime = 0;
        m_nSafeTime = 0;
        m_nStageGatherVal = 0;
    }

    /// <summary>
    /// Reads 32 bytes: id 2, point id 4, status 1, fall value 4, active piece 1, safe start 8, safe
    /// time 4, gather value 4, prefer 4. The single-byte fields use msg[i++], which both reads and
    /// advances the cursor by one.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int i = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, i); i += 2;

        m_nResPointID = BitConverter.ToInt32(msg, i); i += 4;
        m_byStatus = msg[i++];
        // ToSingle interprets the four bytes as an IEEE 754 single-precision float, so the sender
        // must write a float here, not an int.
        m_fFCwhenFall = BitConverter.ToSingle(msg, i); i += 4;
        m_byActivePice = msg[i++];
        m_lSafeStartTime = BitConverter.ToInt64(msg, i); i += 8;
        m_nSafeTime = BitConverter.ToInt32(msg, i); i += 4;
        m_nStageGatherVal = BitConverter.ToInt32(msg, i); i += 4;

        nResPrefer = BitConverter.ToInt32(msg, i); i += 4;

        return i;
    }

    public int m_nResPointID;
    public byte m_byStatus;
    public float m_fFCwhenFall;
    public byte m_byActivePice;
    public long m_lSafeStartTime;
    public int m_nSafeTime;
    public int m_nStageGatherVal;
    public int nResPrefer;
}

/// <summary>
/// Both writes and reads the same body (id then piece id), so the byte order in GetPacketBytes and
/// ParseBytes must change together.
/// </summary>
public class CMsgActiveMapPiece : CGameMessage
{
    public CMsgActiveMapPiece()
        : base()
    {
        this.m_wMsgId = (int)EGameMessageType.EGAME_MSG_PIECE_ACTIVE;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        // The cursor starts after the header so the body lands behind it; the header's length slot
        // is filled only at the end, once the total is known.
        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy( bytes, 0, msg, i, bytes.Length ); i += 2;

        // index
        bytes = BitConverter.GetBytes(m_pieceId);
        // m_pieceId is a UInt16, so GetBytes yields exactly the two bytes the cursor advances by.
        Buffer.BlockCopy( bytes, 0, msg, i, bytes.Length ); i += 2;

        // At this point i is GameMessageHeadSize + 4, and that total (header included) is stored
        // as a four-byte int at GameMessageHeadOffset and also returned.
        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy( bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length );

        return i;
    }

    /// <summary>
    /// Reads from index 0 and returns 4. Unlike GetPacketBytes, that count does not include any
    /// header.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int i = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, i); i += 2;

        m_pieceId = BitConverter.ToUInt16(msg, i); i += 2;

        return i;
    }

    public UInt16 m_pieceId;
}

public class CMsgMercenaryStatus : CGameMessage
{
    public CMsgMercenaryStatus()
        : base()
    {
        this.confirmRev = false;
        this.m_wMsgId = (int)EGameMessageType.EGAME_MSG_MERCENARY_STATUS;
        m_nMercenaryId = 0;
        m_nHP = 0;
        m_byClue = 0;
        m_lDeathTime = 0;
        m_dwStatus = 0;
    }

    /// <summary>
    /// Layout is id 2, mercenary id 4, HP 4, clue 1, death time 8, status flags 4, so a full read
    /// returns 23.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int i = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, i); i += 2;

        m_nMercenaryId = BitConverter.ToInt32(msg, i); i += 4;
        m_nHP = BitConverter.ToInt32(msg, i); i += 4;
        m_byClue = msg[i++];
        m_lDeathTime = BitConverter.ToInt64(msg, i); i += 8;
        m_dwStatus = BitConverter.ToUInt32(msg, i); i += 4;

        return i;
    }

    public int m_nMercenaryId;
    public int m_nHP;
    public byte m_byClue;
    public long m_lDeathTime;
    public uint m_dwStatus;
}

public class CMsgActiveMapPieceReq : CGameMessage
{
    public CMsgActiveMapPieceReq()
        : base()
    {
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_PIECE_ACTIVATE_REQ;
        m_nID = 0;
    }

    /// <summary>
    /// Body is the id followed by the two-byte m_nID; the returned total is GameMessageHeadSize +
    /// 4.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy( bytes, 0, msg, i, bytes.Length ); i += 2;

        bytes = BitConverter.GetBytes(m_nID);
        Buffer.BlockCopy( bytes, 0, msg, i, bytes.Length ); i += 2;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy( bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length );

        return i;
    }

    public UInt16 m_nID;
}

public class CMsgActiveMapPieceRes : CGameMessage
{
    public CMsgActiveMapPieceRes()
        : base()
    {
        this.m_wMsgId = (int)EGameMessageType.EGAME_MSG_PIECE_ACTIVATE_RES;
        m_wLocation = 0;
        m_wPieceCount = 0;
    }

    /// <summary>
    /// Reads three consecutive UInt16 values (id, location, piece count) and returns 6.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int i = 0;

        // ID
        m_wMsgId = BitConverter.ToUInt16(msg, i); i += 2;
        
        m_wLocation = BitConverter.ToUInt16(msg, i); i += 2;
        m_wPieceCount = BitConverter.ToUInt16(msg, i); i += 2;

        return i;
    }

    public ushort m_wLocation;
    public ushort m_wPieceCount;
}

public class CMsgUpdateGuideMainReq : CGameMessage
{
    public CMsgUpdateGuideMainReq()
        : base()
    {
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_UPDATE_MAINGUIDE_REQ;
        m_wID = 0;
    }

    /// <summary>
    /// Same shape as CMsgActiveMapPieceReq: id then the two-byte m_wID, for a total of
    /// GameMessageHeadSize + 4.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(m_wID);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public UInt16 m_wID;
}

public class CMsgUpdateGuideSubReq : CGameMessage
{
    public CMsgUpdateGuideSubReq()
        : base()
    {
        // Differs from CMsgUpdateGuideMainReq only by its message id and by setting needResponse
        // to false; the packet layout is identical.
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_UPDATE_SUBGUIDE_REQ;
        m_wID = 0;
        needResponse = false;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(m_wID);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public UInt16 m_wID;
}

public class CMsgDeleteRole : CGameMessage
{
    public CMsgDeleteRole()
        : base()
    {
        m_wMsgId = (ushort)EGameMessageType.EGAME_MSG_DELETE_ROLE;
        needResponse = false;
    }

    /// <summary>
    /// Body is only the two-byte id, so the stored and returned length is GameMessageHeadSize + 2.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }
}

public class CMsgBuyCollectionReq : CGameMessage
{
    public CMsgBuyCollectionReq()
        : base()
    {
        m_wMsgId = (ushort)EGameMessageType.EGAME_MSG_BUY_COLLECTION_REQ;
    }

    /// <summary>
    /// Body after the header is id 2, mercenary id 4, collection id 4, money 8, bullion 4, which is
    /// 22 bytes. Each advance matches the field's BitConverter size (int 4, long 8).
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(nMercenaryId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 4;

        bytes = BitConverter.GetBytes(nCollectionId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 4;

        bytes = BitConverter.GetBytes(llMoney);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 8;

        bytes = BitConverter.GetBytes(nBullion);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 4;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public ushort m_wID;
    public int nMercenaryId;
    public int nCollectionId;
    public long llMoney;
    public int nBullion;
}

public class CMsgBuyCollectionRes : CGameMessage
{
    public CMsgBuyCollectionRes()
        : base()
    {
        m_wMsgId = (ushort)EGameMessageType.EGAME_MSG_BUY_COLLECTION_RES;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        // The flag travels as one byte, 1 for true and 0 for false. ParseBytes below accepts any
        // non-zero byte as true, so a peer sending 2 still reads as success.
        msg[i++] = (byte)(isOk ? 1 : 0);

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    /// <summary>
    /// The layout is the message id, then one result byte. Returns 3.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int i = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, i); i += 2;

        isOk = (msg[i++] > 0 ? true : false);

        return i;
    }

    public bool isOk;
}

public class CMsgGamblingMoney : CGameMessage
{
    public CMsgGamblingMoney()
        : base()
    {
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_GAMBLING_MONEY;
        m_ListMercenaryMoney = new List<MercenaryMoney>();
        needResponse = false;
    }

    /// <summary>
    /// Body is id 2, player money 8, a two-byte entry count, then 12 bytes per entry (id 4, money
    /// 8). With three entries that is 2 + 8 + 2 + 36 = 48 bytes after the header.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(llPlayerMoney);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 8;

        // The list count is cast to ushort. With more than 65535 entries the value wraps (65537
        // becomes 1), and only that many entries are written, so the count and the entries stay
        // consistent.
        ushort nCount = (ushort)m_ListMercenaryMoney.Count;
        bytes = BitConverter.GetBytes(nCount);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;
        // Entries are written in list order; the reader has to consume them in the same order to
        // pair each id with its money.
        for (int j = 0; j < nCount; j++)
        {
            bytes = BitConverter.GetBytes(m_ListMercenaryMoney[j].nMercenaryId);
            Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 4;

            bytes = BitConverter.GetBytes(m_ListMercenaryMoney[j].llMoney);
            Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 8;
        }

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public long llPlayerMoney;
    public ushort m_MercenaryCount;
    public List<MercenaryMoney> m_ListMercenaryMoney;
}

public class CMsgUpdateRadio : CGameMessage
{
    public CMsgUpdateRadio()
        : base()
    {
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_UPDATE_RADIO;
        needResponse = false;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes((short)byUpdateType);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 1;

        bytes = BitConverter.GetBytes(id);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 4;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public byte byUpdateType;
    public int id;
}

public class CMsgIgnoreRadio : CGameMessage
{
    public CMsgIgnoreRadio()
        : base()
    {
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_IGNORE_RADIO;
        needResponse = false;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        // The flag is sent as 1 when ignoring and 2 otherwise, not as 1 and 0.
        bytes = BitConverter.GetBytes(bIngnore ? 1 : 2);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 1;

        // wType is a UInt16, so this field takes two bytes after the flag.
        bytes = BitConverter.GetBytes(wType);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public bool bIngnore;
    public UInt16 wType;
}

public class CMsgAchievementGetReward : CGameMessage
{
    public CMsgAchievementGetReward()
        : base()
    {
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_ACHIEVEMENT_GET_REWARD;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        // The achievement id is an int and takes four bytes, for a total of GameMessageHeadSize +
        // 6.
        bytes = BitConverter.GetBytes(nAchievementId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 4;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public int nAchievementId;
}

public class CMsgAchievementUpdate : CGameMessage
{
    public CMsgAchievementUpdate()
        : base()
    {
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_ACHIEVEMENT_UPDATE;
        needResponse = false;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        // Type (2 bytes) comes before value (4 bytes). The body is 8 bytes including the id.
        bytes = BitConverter.GetBytes(wAchievementType);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(nValue);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 4;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public UInt16 wAchievementType;
    public int nValue;
}

public class CMsgAchieveGetRewardRes : CGameMessage
{
    public CMsgAchieveGetRewardRes()
        : base()
    {
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_ACHIEVEMENT_GET_REWARD_RES;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int i = 0;

        // Reads the id and a four-byte reward id and returns 6.
        m_wMsgId = BitConverter.ToUInt16(msg, i); i += 2;

        id = BitConverter.ToInt32(msg, i); i += 4;

        return i;
    }

    public int id;
}

public class CMsgRankReq : CGameMessage
{
    public CMsgRankReq()
        : base()
    {
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_RANK_REQ;
        byType = 0;
        byGetType = 0;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        // Single bytes are stored directly, with no BitConverter call; the body is 4 bytes (id 2,
        // type 1, get-type 1).
        msg[i++] = byType;
        msg[i++] = byGetType;
        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public byte byType;
    public byte byGetType;
}

public class CMsgTradeReq : CGameMessage
{
    public CMsgTradeReq()
        : base()
    {
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_TRADE_REQ;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        msg[i++] = byType;
        // wCount is declared int, so GetBytes produces four bytes, matching the advance. The body
        // is id 2, type 1, count 4 = 7 bytes.
        bytes = BitConverter.GetBytes(wCount);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 4;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public byte byType;
    public int wCount;
}

public class CMsgTradeRes : CGameMessage
{
    public CMsgTradeRes()
        : base()
    {
        m_wMsgId = (int)EGameMessageType.EGAME_MSG_TRADE_RES;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int i = 0;

        // Layout is id 2, type 1, current oil 4, current value 8 (unsigned), so a full read
        // returns 15.
        m_wMsgId = BitConverter.ToUInt16(msg, i); i += 2;
        byType = msg[i++];
        wCurOil = BitConverter.ToInt32(msg, i); i += 4;
        llCurValue = BitConverter.ToUInt64(msg, i); i += 8;

        return i;
    }

    public byte byType;
    public int wCurOil;
    public ulong llCurValue;
}

public class CMsgSetCurrentFormationReq : CGameMessage
{
    public CMsgSetCurrentFormationReq()
        : base()
    {
        needResponse = false;
        m_wMsgId = (UInt16)EGameMessageType.EGAME_MSG_SET_CURRENT_FORMATION_REQ;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        // The index is a UInt16 and takes two bytes, for a total of GameMessageHeadSize + 4.
        bytes = BitConverter.GetBytes(wIndex);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public UInt16 wIndex;
}

public class CMsgUpdatePlaneOilReq : CGameMessage
{
    public CMsgUpdatePlaneOilReq()
        : base()
    {
        needResponse = false;
        m_wMsgId = (UInt16)EGameMessageType.EGAME_MSG_UPDATE_PLANE_OIL_REQ;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        // Plane id precedes the oil amount, both four-byte ints: 10 bytes after the header.
        bytes = BitConverter.GetBytes(nPlaneId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 4;

        bytes = BitConverter.GetBytes(nUseOil);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 4;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public int nPlaneId;
    public int nUseOil;
}

public class CMsgUpgradePlane : CGameMessage
{
    /// <summary>
    /// There is no explicit base() call here, but C# runs the parameterless CGameMessage
    /// constructor implicitly, as it does for the classes that write it out.
    /// </summary>
    public CMsgUpgradePlane()
    {
        m_wMsgId = (UInt16)EGameMessageType.EGAME_MSG_UPGRADE_PLANE_REQ;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        // Body is the id plus a four-byte plane id, 6 bytes in total after the header.
        bytes = BitConverter.GetBytes(nId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 4;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public int nId;
}

public class CMsgMilitaryActApply : CGameMessage
{
    public CMsgMilitaryActApply()
        : base()
    {
        m_wMsgId = (UInt16)EGameMessageType.EGAME_MSG_MA_APPLY_REQ;
    }

    /// <summary>
    /// A request carrying only its id: the packet is GameMessageHeadSize + 2 bytes.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }
}

public class CMsgGetMAGroupInfo : CGameMessage
{
    public CMsgGetMAGroupInfo()
        : base()
    {
        m_wMsgId = (UInt16)EGameMessageType.EGAME_MSG_MA_GROUP_INFO_REQ;
    }

    /// <summary>
    /// Id-only request with the same GameMessageHeadSize + 2 length as CMsgMilitaryActApply; only
    /// the id differs.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }
}

public class CMsgGetMAReward : CGameMessage
{
    public CMsgGetMAReward()
        : base()
    {
        m_wMsgId = (UInt16)EGameMessageType.EGAME_MSG_MA_GET_REWARD_REQ;
    }

    /// <summary>
    /// Also id-only; the receiver tells these three requests apart solely by m_wMsgId.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }
}

public class CMsgGMReq : CGameMessage
{
    public CMsgGMReq()
        : base()
    {
        m_wMsgId = (ushort)EGameMessageType.EGAME_MSG_GM_REQ;
    }

    /// <summary>
    /// Body is id 2, command type 2, a parameter count, then four bytes per float. With three
    /// parameters that is 2 + 2 + 2 + 12 = 18 bytes after the header.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(wCmdType);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        // count 占两个字节，可能要多收参数呢.
        if (fPrams != null)
        {
            // length is a field, not a local, so when fPrams is null it keeps its current value;
            // on a new object that is zero, so no floats follow the count.
            length = fPrams.Length;
        }
        bytes = BitConverter.GetBytes(length);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;
        for (int j = 0; j < length; j++)
        {
            // Each float is written as its four IEEE 754 bytes in the order of the array.
            bytes = BitConverter.GetBytes(fPrams[j]);
            Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 4;
        }

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public ushort wCmdType;
    public float[] fPrams;
    private int length;
}

public class CMsgGMRes : CGameMessage
{
    public CMsgGMRes()
        : base()
    {
        m_wMsgId = (ushort)EGameMessageType.EGAME_MSG_GM_RES;
    }

    /// <summary>
    /// Layout is id 2, result 2, count 2, then count floats of four bytes each. For example, a
    /// count of 2 gives 6 + 8 = 14 bytes returned.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        
        m_wMsgId = BitConverter.ToUInt16(msg, i); i += 2;

        wResult = BitConverter.ToUInt16(msg, i); i += 2;

        wCount = BitConverter.ToUInt16(msg, i); i += 2;
        // When the count is zero, fPrams is not touched: it stays null on a fresh object, or keeps
        // an array from an earlier ParseBytes on a reused one.
        if (this.wCount > 0)
        {
            // A new array is allocated on every non-empty parse, so callers holding the previous
            // fPrams keep their old values.
            this.fPrams = new float[this.wCount];
            for (int j = 0; j < this.wCount; j++)
            {
                this.fPrams[j] = BitConverter.ToSingle(msg, i); i += 4;
            }
        }

        return i;
    }

    public byte byType;
    public ushort wResult;
    public ushort wCount;
    public float[] fPrams;
}

public class CMsgAccountInfoRes : CGameMessage
{
    public CMsgAccountInfoRes()
        : base()
    {
        m_wMsgId = (ushort)EGameMessageType.EGAME_MSG_MSG_ACCOUNT_INFO_RES;
        confirmRev = false;
    }

    /// <summary>
    /// Layout is id 2, GM privilege 2, increase id 4 (unsigned), so a full read returns 8.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int i = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, i); i += 2;

        wGMPrivilege = BitConverter.ToUInt16(msg, i); i += 2;
        nIncreaseId = BitConverter.ToUInt32(msg, i); i += 4;

        return i;
    }

    public ushort wGMPrivilege;
    public UInt32 nIncreaseId;
}

public class CMsgChatP2PReq : CGameMessage
{
    public CMsgChatP2PReq()
        : base()
    {
        m_wMsgId = (UInt16)EGameMessageType.EGAME_MSG_CHAT_P2P;
    }

    /// <summary>
    /// Body is id 2, target role id 8, a two-byte text length, then the UTF-8 text bytes. The
    /// length is counted in bytes, not characters.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(ddRoleId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 8;

        //length
        bytes = Encoding.UTF8.GetBytes(strChatInfo);
        bytes = BitConverter.GetBytes(bytes.Length);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        // Encoded again for the copy; because the cursor then advances by the encoded length, the
        // stored total always matches the bytes actually written.
        bytes = Encoding.UTF8.GetBytes(strChatInfo);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += bytes.Length;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public UInt64 ddRoleId;
    public string strChatInfo;
}

public class CMsgChatRecordReq : CGameMessage
{
    public CMsgChatRecordReq()
        : base()
    {
        this.needResponse = false;
        m_wMsgId = (UInt16)EGameMessageType.EGAME_MSG_CHAT_RECORD;
    }

    /// <summary>
    /// Only the id is sent, giving a packet of GameMessageHeadSize + 2 bytes.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int i = 0;
        byte[] bytes = null;

        i = GameMessageDefine.GameMessageHeadSize;

        // ID
        bytes = BitConverter.GetBytes(this.m_wMsgId);
        Buffer.BlockCopy(bytes, 0, msg, i, bytes.Length); i += 2;

        bytes = BitConverter.GetBytes(i);
        Buffer.BlockCopy(bytes, 0, msg, GameMessageDefine.GameMessageHeadOffset, bytes.Length);

        return i;
    }

    public string strChatInfo;
}

public class CMsgRefreshChatRes : CGameMessage
{
    public CMsgRefreshChatRes()
        : base()
    {
        m_wMsgId = (UInt16)EGameMessageType.EGAME_MSG_CHAT_RECORD_RES;
    }

    /// <summary>
    /// Layout is id 2, own-word flag 1, type 2, role id 8, a fixed 64-byte name slot, time 8, text
    /// length 2, then the text. That is 87 bytes plus the text length; for example, 10 bytes of
    /// text returns 97.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int i = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, i); i += 2;

        this.bMyWord = msg[i++];
        this.wType = BitConverter.ToUInt16(msg, i); i += 2;
        this.ddRoleId = BitConverter.ToUInt64(msg, i); i += 8;

        // The decoded name is capped at MaxNameLength by Math.Min, so it never reads beyond its
        // slot.
        int strlen = Math.Min(MsgTools.GetStringLength(msg, i), (int)MaxNameLength);
        strName = Encoding.UTF8.GetString(msg, i, strlen);
        // The cursor skips the whole 64-byte slot whatever the name's length, so the timestamp is
        // always read 77 bytes into msg.
        i += MaxNameLength;

        this.tmTime = BitConverter.ToInt64(msg, i); i += 8;

        this.wLen = BitConverter.ToUInt16(msg, i); i += 2;
        // With a zero length strChatInfo is not assigned: it stays null on a fresh object, or
        // keeps earlier text on a reused one. Encoding.GetString throws
        // ArgumentOutOfRangeException if wLen runs past the buffer.
        if (this.wLen > 0)
        {
            strChatInfo = Encoding.UTF8.GetString(msg, i, this.wLen);
            i += this.wLen;
        }

        return i;
    }

    public UInt16 wMsgId;
    public byte bMyWord;
    public UInt16 wType;
    public UInt64 ddRoleId;
    public string strName;
    public Int64 tmTime;
    public UInt16 wLen;
    public string strChatInfo;

    /// <summary>
    /// Fixed width of the name slot in bytes; both the decode cap and the cursor advance depend on
    /// it, so changing it shifts every later field.
    /// </summary>
    private UInt16 MaxNameLength = 64;
}

public class CMsgMyP2pChatInfoRes : CGameMessage
{
    public CMsgMyP2pChatInfoRes()
        : base()
    {
        m_wMsgId = (UInt16)EGameMessageType.EGAME_MSG_P2P_CHAT_RES;
    }

    /// <summary>
    /// Layout is id 2, role id 8, time 8, text length 2, then the UTF-8 text: 20 bytes plus the
    /// text length. Unlike CMsgRefreshChatRes, there is no flag, type or name slot here.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int i = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, i); i += 2;

        this.ddRoleId = BitConverter.ToUInt64(msg, i); i += 8;
        this.tmTime = BitConverter.ToInt64(msg, i); i += 8;

        this.wLen = BitConverter.ToUInt16(msg, i); i += 2;
        // As in CMsgRefreshChatRes, a zero length leaves strChatInfo unassigned, so it keeps its
        // earlier value.
        if (this.wLen > 0)
        {
            strChatInfo = Encoding.UTF8.GetString(msg, i, this.wLen);
            i += this.wLen;
        }

        return i;
    }

    public UInt16 wMsgId;
    public UInt64 ddRoleId;
    public Int64 tmTime;
    public UInt16 wLen;
    public string strChatInfo;
}
