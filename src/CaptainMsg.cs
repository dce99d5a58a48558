/*
 * Builds and reads the binary bodies of game messages exchanged with the server, with one
 * CGameMessage subclass per message id. Request classes override GetPacketBytes. Each starts
 * writing at m_nHeadLen, puts the 2-byte message id first, appends its fields with BitConverter in
 * machine byte order, then writes the finished total length as a 4-byte int at index 0 and returns
 * that total. Response classes override ParseBytes. Each reads msg from index 0, starting with the
 * 2-byte id, copies fields into public members and returns the count of bytes consumed. Strings
 * travel either as UTF-8 behind a length field or in fixed-width slots.
 */
using System.Collections.Generic;
using System.Text;
using System;

public class CMsgChatMilitaryAction : CGameMessage
{
    /// <summary>
    /// Encoded to UTF-8 when the packet is built; a null value makes Encoding.UTF8.GetBytes throw
    /// ArgumentNullException.
    /// </summary>
    public string strChatInfo;

    public CMsgChatMilitaryAction()
    {
        m_wMsgId = (ushort)MsgID.MSG_CHAT_ACTION;           //聊天的行动信息
    }

    /// <summary>
    /// Lays out the id, the text length and the text bytes. The caller's msg must have room for
    /// m_nHeadLen plus the body, and the returned value is the whole packet length, header
    /// included.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        byte[] byTemp = null;

        // The body starts after the header. The header's first 4 bytes are filled last, once the
        // total is known.
        nOffset = m_nHeadLen;
        //消息ID占用2个byte
        byTemp = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        //数据区
        //信息长度
        byTemp = Encoding.UTF8.GetBytes(strChatInfo);
        // The length field holds the UTF-8 byte count computed above, not the character count: 你好
        // is 2 characters but 6 bytes.
        byTemp = BitConverter.GetBytes(byTemp.Length);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);
        //信息内容
        byTemp = Encoding.UTF8.GetBytes(strChatInfo);
        // byTemp was overwritten by the length bytes, so the text is encoded again to get its
        // bytes for copying.
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += byTemp.Length;

        //消息长度为消息头4字节 + 消息体
        byTemp = BitConverter.GetBytes(nOffset);
        // The total, header plus body, is known only at this point, so it goes last into the first
        // 4 bytes of msg.
        Buffer.BlockCopy(byTemp, 0, msg, 0, byTemp.Length);
        return nOffset;
    }
}
/********************************************************************/

//聊天登陆的返回包
public class CMsgChatLoginRes : CGameMessage
{
    //消息ID
    public ushort wMsgId;
    //返回值
    public int nResult;

    /// <summary>
    /// Clears the base flag confirmRev and fixes the id this class stands for. ParseBytes then
    /// replaces m_wMsgId with the id carried in the body.
    /// </summary>
    public CMsgChatLoginRes()
    {
        confirmRev = false;
        m_wMsgId = (ushort)MsgID.MSG_CHATLOGIN_RES;           //聊天登陆返回
    }
    /// <summary>
    /// Reads a 6-byte body: the 2-byte id, then a 4-byte int result. Bytes after offset 6 are
    /// ignored, and a body shorter than 6 bytes makes BitConverter throw.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        //消息ID
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        //返回结果
        nResult = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        return nOffset;
    }
}
//快聊的返回包
public class CMsgChatFastLoginRes : CGameMessage
{
    //消息ID
    public ushort wMsgId;
    //返回值
    public int nResult;

    /// <summary>
    /// Unlike CMsgChatLoginRes, this constructor leaves confirmRev at its base value.
    /// </summary>
    public CMsgChatFastLoginRes()
    {
        m_wMsgId = (ushort)MsgID.MSG_CHATFASTLOGIN_RES;      //快聊登陆返回
    }
    /// <summary>
    /// Same 6-byte layout as CMsgChatLoginRes: the id, then a 4-byte int result.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        //消息ID
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        //返回结果
        nResult = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        return nOffset;
    }
}
/********************************************************************/
//接收其他玩家聊天信息

public class CMsgRefreshMAChatRes : CGameMessage
{
    //消息ID
    public ushort wMsgId;          //消息	
    /// <summary>
    /// Stored as the raw byte received; nothing here maps its values.
    /// </summary>
    public byte bMyWord;           //区分发自己的还是发自他人的
    public ushort wType;            //聊天类型
    public UInt64 ddRoleId;         //发送者的ID
    /// <summary>
    /// Taken from a fixed 16-byte slot rather than a length-prefixed field.
    /// </summary>
    public string strName;
    public Int64 tmTime;
    public ushort wLen;             //信息长度
    public string strChatInfo;      //对话内容
    /// <summary>
    /// Width of the name slot. The parser always skips exactly this many bytes, whether or not the
    /// name fills them.
    /// </summary>
    ushort MaxNameLength = 16;      //玩家名字最大长度

    public CMsgRefreshMAChatRes()
    {
        m_wMsgId = (ushort)MsgID.MSG_REFRESH_MACHAT_RES;           //刷新聊天信息
    }
    /// <summary>
    /// The fixed part is 39 bytes: id 2, flag 1, type 2, sender id 8, name 16, time 8, text length
    /// 2. The text follows it. With wLen 5 the body ends at offset 44, which is the value returned.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        //消息ID
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        //同类型的消息不同类型区分
        bMyWord = msg[nOffset++];
        //聊天类型  
        wType = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        //发送者的rodeID
        ddRoleId = BitConverter.ToUInt64(msg, nOffset);
        nOffset += 8;
        //发送者的名字
        strName = Encoding.UTF8.GetString(msg, nOffset, MaxNameLength);
        // The whole slot is decoded above, zero padding included, and the offset moves past all of
        // it here.
        nOffset += (int)MaxNameLength;
        //时间
        tmTime = BitConverter.ToInt64(msg, nOffset);
        nOffset += 8;
        //信息长度
        wLen = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        //传输信息内容
        if (wLen > 0)
        {
            // When wLen is 0 no text is read, and strChatInfo keeps its earlier value, which is
            // null on a fresh instance.
            strChatInfo = Encoding.UTF8.GetString(msg, nOffset, wLen);
            nOffset += wLen;
        }
        return nOffset;
    }
}
/********************************** 认证流水  开始 ***************************************/
public class CMsgSendAesKey : CGameMessage
{
    /// <summary>
    /// Set from byKey.Length, cast to ushort, on each GetPacketBytes call.
    /// </summary>
    private ushort m_wlen = 0;
    public byte[] byKey;
    /// <summary>
    /// Clears the base flags needResponse and needEncrypt for this message.
    /// </summary>
    public CMsgSendAesKey()
    {
        m_wMsgId = (ushort)MsgID.MSG_SEND_AES_KEY;
        needResponse = false;
        needEncrypt = false;
    }

    /// <summary>
    /// With a 16-byte key the packet is m_nHeadLen + 2 (id) + 2 (length) + 16 bytes. With a null or
    /// empty key both the length field and the key are left out, so only the id follows the header.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        byte[] byTemp = null;

        nOffset = m_nHeadLen;
        //消息ID占用2个byte
        byTemp = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);


        // A null key and an empty key are handled alike: both give m_wlen 0.
        if (byKey == null)
        {
            m_wlen = 0;
        }
        else {
            m_wlen = (ushort)byKey.Length;
        }
        if (m_wlen > 0) {

            //消息体长度
            byTemp = BitConverter.GetBytes(m_wlen);
            Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
            nOffset += sizeof(ushort);

            //message内容
            Buffer.BlockCopy(byKey, 0, msg, nOffset, byKey.Length);
            nOffset += byKey.Length;
        }
        
        

        //消息长度为消息头4字节 + 消息体。
        byTemp = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(byTemp, 0, msg, 0, byTemp.Length);
        return nOffset;
    }


}
/// <summary>
/// The body is only the 2-byte id, so the returned length is m_nHeadLen + 2. needEncrypt is cleared
/// for this message.
/// </summary>
public class CMsgConnnectReq : CGameMessage {
    //连接请求
    public CMsgConnnectReq()
    {
        m_wMsgId = (ushort)MsgID.MSG_CONNNCT_REQ;
        needEncrypt = false;
    }
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        byte[] byTemp = null;

        nOffset = m_nHeadLen;
        //消息ID占用2个byte
        byTemp = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        //消息长度为消息头4字节 + 消息体。
        byTemp = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(byTemp, 0, msg, 0, byTemp.Length);
        return nOffset;
    }


}
/// <summary>
/// Parses a body made of a 2-byte id, a 2-byte key length and then that many key bytes.
/// </summary>
public class CMsgMsgReturnRsaPublicKey : CGameMessage {
    //消息ID
    public ushort wMsgId;
    //消息长度
    public ushort wLen;
    
    /// <summary>
    /// Gets a new array on each parse where the length is nonzero; left unchanged when the length
    /// is 0.
    /// </summary>
    public byte[] AesKey;

    public CMsgMsgReturnRsaPublicKey()
    {
        confirmRev = false;
        m_wMsgId = (ushort)MsgID.MSG_RETURN_CONNECT_AESKEY;           //服务器返回Aes密钥
    }
    /// <summary>
    /// A length field of 16 gives a 16-byte AesKey and a return of 20. A length larger than the
    /// bytes left in msg makes Buffer.BlockCopy throw ArgumentException.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        //消息ID
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        //密钥长度
        wLen = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        if (wLen > 0)
        {
            AesKey = new byte[wLen];
            Buffer.BlockCopy(msg, nOffset, AesKey, 0, wLen);
            nOffset += wLen;
        }
        return nOffset;
    }
}
/********************************** 认证流水  结束 ***************************************/
/******************************登录成功后服务器将相关内容返回**************************/
public class CMsgOrderReq : CGameMessage {
    /// <summary>
    /// Encoded as UTF-8 when the packet is built; a null value throws there, as does a null strUid.
    /// </summary>
    public string strTradeNo; //订单编号
    public string strUid;        //账号
    public ushort wMsgId;
    /// <summary>
    /// This and uidLen are byte lengths, recomputed on every GetPacketBytes call.
    /// </summary>
    private ushort tradeNoLen;
    private ushort uidLen;
    public int nItemId;
    private byte[] szData;

    public CMsgOrderReq() {
        m_wMsgId = (ushort)MsgID.MSG_BUY_DIAMOND_NEW_REQ;
    }

    /// <summary>
    /// After the id come the trade-number byte length (2), the account byte length (2) and the item
    /// id (4), then both strings back to back with no separator. The receiver splits the strings by
    /// the two lengths. "T9" and "u" give lengths 2 and 1, and a body of 2+2+2+4+3 = 13 bytes after
    /// the header.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0) {
        int nOffset = 0;
        byte[] byTemp = null;

        nOffset = m_nHeadLen;
        //消息ID占用2个byte
        byTemp = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        //订单编号长度
        tradeNoLen = (ushort)Encoding.UTF8.GetBytes(strTradeNo).Length;
        byTemp = BitConverter.GetBytes(tradeNoLen);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        //账号长度
        uidLen = (ushort)Encoding.UTF8.GetBytes(strUid).Length;
        byTemp = BitConverter.GetBytes(uidLen);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);
        //物品ID
        byTemp = BitConverter.GetBytes(nItemId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(int);

        // The string bytes are written only when both strings are non-empty; otherwise the body
        // stops after the item id.
        if (tradeNoLen > 0 && uidLen > 0)
        {
            //订单编号
            byTemp = Encoding.UTF8.GetBytes(strTradeNo);
            Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
            nOffset += tradeNoLen;

            byTemp = Encoding.UTF8.GetBytes(strUid);
            Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
            nOffset += uidLen;
        }

        //消息长度为消息头4字节 + 消息体
        byTemp = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(byTemp, 0, msg, 0, byTemp.Length);
        return nOffset;
    }
}

/// <summary>
/// Reads a 7-byte body: id 2, a result byte, then a 4-byte int item id.
/// </summary>
public class CMsgOrderRes : CGameMessage {
    public byte byResult;
    public int nItemId;
    public CMsgOrderRes() {
        m_wMsgId = (ushort)MsgID.MSG_BUY_DIAMOND_NEW_RES;
    }
    public override int ParseBytes(byte[] msg, int offset = 0) {
        int nOffset = 0;
        //消息ID
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        //返回结果
        byResult = msg[nOffset++];
        //返回的物品ID
        nItemId = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        return nOffset;
    }
}
/***************************************账号的绑定*************************************/
public class CMsgBindAccountReq : CGameMessage
{
    /// <summary>
    /// Written as 2 bytes right after the id.
    /// </summary>
    public ushort wPlatform;//玩家平台
    /// <summary>
    /// A fixed 64-byte slot, zero-filled at construction and sent whole every time.
    /// </summary>
    private byte[] m_szPlatformUId;//平台UID ，发送唯一表示   64

    public CMsgBindAccountReq()
    {
        m_wMsgId = (ushort)MsgID.MSG_BIND_ACCOUNT_REQ;//绑定账号请求
        m_szPlatformUId = new byte[64];
    }

    /// <summary>
    /// The body is always 68 bytes: id 2, platform 2 and the 64-byte uid slot. SetPlatformUid has
    /// to be called first for the slot to carry the uid.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        byte[] byTemp = null;

        nOffset = m_nHeadLen;
        //消息ID占用2个byte
        byTemp = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        byTemp = BitConverter.GetBytes(wPlatform);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        Buffer.BlockCopy(m_szPlatformUId, 0, msg, nOffset, m_szPlatformUId.Length);
        nOffset += m_szPlatformUId.Length;

        //消息长度为消息头4字节 + 消息体
        byTemp = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(byTemp, 0, msg, 0, byTemp.Length);
        return nOffset;
    }
    /// <summary>
    /// Copies at most 63 bytes, so the slot's last byte keeps its value, which is zero from
    /// construction. A 70-byte uid is cut to its first 63 bytes; a 10-byte uid fills bytes 0 to 9.
    /// </summary>
    public void SetPlatformUid(byte[] arrPlatformUid)
    {
        int nLen = arrPlatformUid.Length;
        if (nLen >= 64)
        {
            nLen = 63;
        }
        Array.Copy(arrPlatformUid, m_szPlatformUId, nLen);
    }
}
/// <summary>
/// Reads a 3-byte body: the 2-byte id and one result byte.
/// </summary>
public class CMsgBindAccountRes : CGameMessage
{
    public byte byResult;       //结果

    public CMsgBindAccountRes()
    {
        m_wMsgId = (ushort)MsgID.MSG_BIND_ACCOUNT_RES;
    }
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        //消息ID
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        //返回结果
        byResult = msg[nOffset++];

        return nOffset;
    }
}
/***************************************礼包信息*************************************/
public class MsgGiftPkgInfoRes : CGameMessage {
    /// <summary>
    /// Filled by ParseBytes; each call appends to this list.
    /// </summary>
    public List<_tagTableGiftBag> bags = new List<_tagTableGiftBag>();

    public MsgGiftPkgInfoRes()
    {
        confirmRev = false;
        m_wMsgId = (ushort)MsgID.MSG_GIFT_PKG_INFO_RES;
    }

    /// <summary>
    /// The body holds id 2 and bag count 2, then for each bag a fixed record: id 4, a name slot of
    /// LengthDefine.GiftPkgName bytes, remaining count 4, pay id 4, and six item pairs of 4+4
    /// bytes. Each bag therefore takes 60 + LengthDefine.GiftPkgName bytes. With 3 bags the return
    /// is 4 plus three times that size.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int Offset = 0;

        //消息ID
        m_wMsgId = BitConverter.ToUInt16(msg, Offset);
        Offset += 2;

        //礼包个数
        var bagCount = BitConverter.ToUInt16(msg, Offset);
        Offset += 2;

        for (var index = 0; index < bagCount; ++index)
        {
            var bag = new _tagTableGiftBag();

            //礼包id
            bag.nId = BitConverter.ToInt32(msg, Offset);
            Offset += 4;

            //礼包名称
            bag.szName = Encoding.UTF8.GetString(msg, Offset, Math.Min(MsgTools.GetStringLength(msg, Offset), LengthDefine.GiftPkgName));
            // At most the slot width is decoded above, and fewer bytes when
            // MsgTools.GetStringLength returns less. The offset still moves by the full slot.
            Offset += LengthDefine.GiftPkgName;

            //剩余次数
            bag.nRemainTime = BitConverter.ToInt32(msg, Offset);
            Offset += 4;

            //支付ID
            bag.nPayId = BitConverter.ToInt32(msg, Offset);
            Offset += 4;

            bag.Item = new List<_tagTableItem>();
            // Six item slots per bag is fixed here and is not read from the message.
            for (var index2 = 0; index2 < 6; ++index2)
            {
                var item = new _tagTableItem();

                //类型
                item.nItemType = BitConverter.ToInt32(msg, Offset);
                Offset += 4;

                //数量
                item.nItemNum = BitConverter.ToInt32(msg, Offset);
                Offset += 4;

                bag.Item.Add(item);
            }

            bags.Add(bag);
        }

        return Offset;
    }
}
/***************************************资源点产生食物相关的消息*************************************/
public class CMsgC2GSGetResFoodReq : CGameMessage {
    /// <summary>
    /// Sent as a 4-byte int right after the id.
    /// </summary>
    public int nResPointId;  //资源点的ID
    public CMsgC2GSGetResFoodReq()
    {
        m_wMsgId = (ushort)MsgID.MSG_C2GS_GET_RES_FOOD_REQ;
    }

    /// <summary>
    /// The body is the id (2) and the resource point id (4), so the packet is m_nHeadLen + 6 bytes.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        byte[] byTemp = null;

        nOffset = m_nHeadLen;
        //消息ID占用2个byte
        byTemp = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        byTemp = BitConverter.GetBytes(nResPointId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(int);

        //消息长度为消息头4字节 + 消息体
        byTemp = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(byTemp, 0, msg, 0, byTemp.Length);
        return nOffset;
    }
}

/// <summary>
/// Reads a 22-byte body: id 2, point id 4, food got 4, time 8, food produced 4. tmGetFoodTime is
/// kept as the raw Int64.
/// </summary>
public class MsgGetResourceFoodRes : CGameMessage {
    public int nResPointId;   //uid 资源ID
    public Int32 nGetFood;    //获取的食物
    public Int64 tmGetFoodTime;   //获取食物的时间
    public Int32 nProduceFood;    //产出的食物
    public MsgGetResourceFoodRes()
    {
        m_wMsgId = (ushort)MsgID.MSG_GET_RESURCE_FOOD_RES; ;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        //消息ID
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        nResPointId = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        nGetFood = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        tmGetFoodTime = BitConverter.ToInt64(msg, nOffset);
        nOffset += 8;

        nProduceFood = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;

        return nOffset;
    }


}

/**************************** 消息控制 ***********************************/
public class CMsgC2GSReadZombieManual : CGameMessage {

    /// <summary>
    /// The packet is only the header and the 2-byte id, and needResponse is cleared for it.
    /// </summary>
    public CMsgC2GSReadZombieManual()
    {
        //不需要返回
        needResponse = false;
        m_wMsgId = (ushort)MsgID.MSG_C2GS_READ_ZOMBIE_MANUAL;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        byte[] byTemp = null;

        nOffset = m_nHeadLen;
        //消息ID占用2个byte
        byTemp = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        //消息长度为消息头4字节 + 消息体
        byTemp = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(byTemp, 0, msg, 0, byTemp.Length);
        return nOffset;
    }
}
/**************************** 公告信息 ***********************************/
public class MsgNoticeInfo : CGameMessage {
    public int id;
    public string title;
    public long time;
    public string content;

    public MsgNoticeInfo()
    {
        m_wMsgId = (ushort)MsgID.MSG_NOTICE_INFO_RES;
    }

    /// <summary>
    /// The body holds id 2, notice id 4, a 64-byte title slot, time 8 and a 4-byte content length,
    /// then the content. The fixed part is 82 bytes, so a content length of 100 gives a return of
    /// 182.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int Offset = 0;

        //消息ID
        m_wMsgId = BitConverter.ToUInt16(msg, Offset);
        Offset += 2;

        //id
        id = BitConverter.ToInt32(msg, Offset);
        Offset += 4;

        //标题
        int nLen = Math.Min(MsgTools.GetStringLength(msg, Offset), 64);
        // Decodes up to the smaller of MsgTools.GetStringLength and 64 bytes. The offset then
        // skips the whole 64-byte slot.
        title = Encoding.UTF8.GetString(msg, Offset, nLen);
        Offset += 64;

        //时间
        time = BitConverter.ToInt64(msg, Offset);
        Offset += 8;

        //内容长度
        var contentLength = BitConverter.ToInt32(msg, Offset);
        // The content length is a 4-byte int here, unlike the 2-byte lengths used in other
        // messages. A negative value, or one past the end of msg, makes GetString throw.
        Offset += 4;

        //内容
        content = Encoding.UTF8.GetString(msg, Offset, contentLength);
        Offset += contentLength;

        return Offset;
    }
}
/**************************** 签到 ***********************************/
public class MsgSignReq : CGameMessage {
    /// <summary>
    /// The packet is the header and the 2-byte id, with no fields.
    /// </summary>
    public MsgSignReq()
    {
        m_wMsgId = (ushort)MsgID.MSG_SIGN_REQ;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        byte[] byTemp = null;

        nOffset = m_nHeadLen;
        //消息ID占用2个byte
        byTemp = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        //消息长度为消息头4字节 + 消息体
        byTemp = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(byTemp, 0, msg, 0, byTemp.Length);
        return nOffset;
    }
}
public class MsgSignMissingReq : CGameMessage
{
    /// <summary>
    /// Sent as a single byte, so its values range from 0 to 255.
    /// </summary>
    public byte byDay;
    public MsgSignMissingReq()
    {
        m_wMsgId = (ushort)MsgID.MSG_SIGNMISSING_REQ;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        byte[] byTemp = null;

        nOffset = m_nHeadLen;
        //消息ID占用2个byte
        byTemp = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        msg[nOffset++] = byDay;

        //消息长度为消息头4字节 + 消息体
        byTemp = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(byTemp, 0, msg, 0, byTemp.Length);
        return nOffset;
    }
}
/// <summary>
/// The constructor sets no m_wMsgId; ParseBytes takes it from the body.
/// </summary>
public class MsgSignRes : CGameMessage
{
    public byte byResult;    //签到返回结果
    public UInt16 wCount;            //奖励数目
    public List<DropItem> m_listItem;     //奖励列表

    public MsgSignRes()
    {
        m_listItem = new List<DropItem>();
    }
    /// <summary>
    /// The body holds id 2, result 1 and count 2, then count pairs of item type and item number at
    /// 8 bytes each, so wCount 3 gives 5 + 24 = 29. Items are appended to m_listItem, which is
    /// created once, in the constructor.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        byResult = msg[nOffset++];
        wCount = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        for (int i = 0; i < wCount; i++)
        {
            DropItem item = new DropItem();
            item.nItemType = BitConverter.ToInt32(msg, nOffset);
            nOffset += 4;
            item.nItemNum = BitConverter.ToInt32(msg, nOffset);
            nOffset += 4;
            m_listItem.Add(item);
        }
        return nOffset;
    }
}
/**************************** 谷歌***********************************/
public class MsgGoogleOrderRes : CGameMessage {
    public ushort wItemId;
    public byte byResult;

    public MsgGoogleOrderRes()
    {
        m_wMsgId = (ushort)MsgID.MSG_GOOGLE_ORDER_RES;
    }
    /// <summary>
    /// Reads a 5-byte body: id 2, a 2-byte ushort item id, then a result byte.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        //消息ID
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        //返回物品ID
        wItemId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        //返回结果
        byResult = msg[nOffset];
        nOffset += 1;

        return nOffset;
    }
}
/// <summary>
/// After the id come the item id (2), the token's UTF-8 byte length as a ushort (2) and then the
/// token bytes. The token "abc" gives 2+2+2+3 = 9 body bytes after the header.
/// </summary>
public class MsgGoogleOrderReq : CGameMessage {
    public ushort wItemId;          //物品ID
    public string token;

    private ushort tokenLen;
    public MsgGoogleOrderReq()
    {
        m_wMsgId = (ushort)MsgID.MSG_GOOGLE_ORDER_REQ;
    }

    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        byte[] byTemp = null;

        nOffset = m_nHeadLen;
        //消息ID占用2个byte
        byTemp = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        byTemp = BitConverter.GetBytes(wItemId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        // Only the byte count is taken here; the token is encoded again below to get its bytes.
        byTemp = Encoding.UTF8.GetBytes(token);
        byTemp = BitConverter.GetBytes((ushort)byTemp.Length);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        byTemp = Encoding.UTF8.GetBytes(token);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += byTemp.Length;

        //消息长度为消息头4字节 + 消息体
        byTemp = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(byTemp, 0, msg, 0, byTemp.Length);
        return nOffset;
    }
}
//ios的验证
public class MsgIOSOrderReq : CGameMessage {
    public ushort wItemId;          //物品ID
    public string token;

    private ushort tokenLen;
    public MsgIOSOrderReq()
    {
        m_wMsgId = (ushort)MsgID.MSG_GOOGLE_ORDER_REQ_TEST;
    }

    /// <summary>
    /// Same layout as MsgGoogleOrderReq, except the token is Base64 text that goes out as its
    /// decoded raw bytes: a 4-character Base64 token with no padding becomes 3 bytes. A token that
    /// is not valid Base64 makes Convert.FromBase64String throw FormatException.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        byte[] byTemp = null;

        nOffset = m_nHeadLen;
        //消息ID占用2个byte
        byTemp = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        byTemp = BitConverter.GetBytes(wItemId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        byTemp = Convert.FromBase64String(token);
        byTemp = BitConverter.GetBytes((ushort)byTemp.Length);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        byTemp = Convert.FromBase64String(token);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += byTemp.Length;

        //消息长度为消息头4字节 + 消息体
        byTemp = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(byTemp, 0, msg, 0, byTemp.Length);
        return nOffset;
    }
}
/**************************** 兑换码消息 ***********************************/
public class MsgExchangeCodeReq : CGameMessage {
    public string code;
    /// <summary>
    /// Width of the code slot; the code always takes exactly this many bytes in the packet.
    /// </summary>
    const int CodeLength = 16;
    public MsgExchangeCodeReq()
    {
        m_wMsgId = (ushort)MsgID.MSG_USE_EXCHANGE_CODE_REQ;
    }

    /// <summary>
    /// The body is the id (2) and a 16-byte code slot, m_nHeadLen + 18 bytes in all. The UTF-8 code
    /// is copied into a zero-filled buffer: a 10-byte code leaves 6 trailing zeros, and a 20-byte
    /// code keeps only its first 16 bytes.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        byte[] byTemp = null;

        nOffset = m_nHeadLen;
        //消息ID占用2个byte
        byTemp = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(byTemp, 0, msg, nOffset, byTemp.Length);
        nOffset += sizeof(ushort);

        byTemp = Encoding.UTF8.GetBytes(code);
        byte[] codeBuffer = new byte[CodeLength];
        int nLen = byTemp.Length > CodeLength ? CodeLength : byTemp.Length;
        Array.Copy(byTemp, codeBuffer, nLen);
        Buffer.BlockCopy(codeBuffer, 0, msg, nOffset, CodeLength);
        nOffset += CodeLength;

        //消息长度为消息头4字节 + 消息体
        byTemp = BitConverter.GetBytes(nOffset);
        Buffer.BlockCopy(byTemp, 0, msg, 0, byTemp.Length);
        return nOffset;
    }
}

public class MsgExchangeCodeRes : CGameMessage
{
    public byte byResult;
    public UInt16 wCount;       //奖励数目
    public List<DropItem> m_listItem;     //使用兑换码获取奖励列表
    public MsgExchangeCodeRes()
    {
        m_listItem = new List<DropItem>();
    }
    /// <summary>
    /// Same layout as MsgSignRes: id, result, a 2-byte count, then 8-byte item pairs. Rewards build
    /// up in m_listItem across calls.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nOffset = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        byResult = msg[nOffset++];
        wCount = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;

        for (int i = 0; i < wCount; i++)
        {
            DropItem item = new DropItem();
            item.nItemType = BitConverter.ToInt32(msg, nOffset);
            nOffset += 4;
            item.nItemNum = BitConverter.ToInt32(msg, nOffset);
            nOffset += 4;
            m_listItem.Add(item);
        }
        return nOffset;
    }
}
