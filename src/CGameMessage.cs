/*
 * Defines the messages exchanged with the game server: a base type holding the message id and
 * three behavior flags, request types that write themselves into a byte buffer, and response types
 * that read themselves from one. Requests write a 4-byte length head, then the 2-byte id, then
 * their fields, and last patch the total length into the head. Responses read from the start of
 * the buffer: the 2-byte id, then fixed fields. They return how many bytes they consumed. All
 * numbers go through BitConverter, so they use the platform's byte order.
 */
using System;
using System.Text;
using UnityEngine;

public class CGameMessage
{
  /// <summary>
  /// Size of the length prefix at the start of each outgoing packet. Request serializers begin
  /// writing the id at this offset.
  /// </summary>
  public const int MSG_HEAD_SIZE = 4;
  public int m_nHeadLen = MSG_HEAD_SIZE;
  public ushort m_wMsgId = 0x00;

  /// <summary>
  /// In GSNetMgr.Send, a message with this flag set becomes the pending message that is replayed
  /// after a network error. Connect requests are the exception.
  /// </summary>
  public bool needResponse = true;
  /// <summary>
  /// When a received message has this flag set, GSNetMgr clears its pending message, resets
  /// sendTime and hides the loading indicator.
  /// </summary>
  public bool confirmRev = true;
  public bool needEncrypt = true;

  public CGameMessage()
  {
  }
  /// <summary>
  /// Both defaults return 0 bytes. Request types override GetPacketBytes and response types
  /// override ParseBytes.
  /// </summary>
  public virtual int GetPacketBytes(byte[] msg, int offset = 0)
  {
    return 0;
  }
  public virtual int ParseBytes(byte[] msg, int offset = 0)
  {
    return 0;
  }
}

public class CMsgResponse : CGameMessage
{
  public int m_nResult;
  public ushort m_wLen;
  public byte[] m_data;

  public CMsgResponse()
  {
    m_wMsgId = (ushort)GameMsgOfServer.G_MSG_RESPONSE;
    m_nResult = 0;
    m_wLen = 0;
    m_data = null;
    // With this flag off, receiving a generic response neither clears GSNetMgr's pending message
    // nor resets its send timer and loading indicator.
    confirmRev = false;
  }

  /// <summary>
  /// The layout is id (2), result (4), payload length (2), then that many payload bytes, so the
  /// return value is 8 plus the length. A length of 0 leaves m_data as it was, which is null for a
  /// fresh instance.
  /// </summary>
  public override int ParseBytes(byte[] msg, int offset = 0)
  {
    int nIndex = 0;

    m_wMsgId = System.BitConverter.ToUInt16(msg, nIndex);
    nIndex += 2;

    m_nResult = System.BitConverter.ToInt32(msg, nIndex);
    nIndex += 4;
    m_wLen = System.BitConverter.ToUInt16(msg, nIndex);
    nIndex += 2;
    if (m_wLen > 0)
    {
      m_data = new byte[m_wLen];
      Buffer.BlockCopy(msg, nIndex, m_data, 0, m_wLen);
      nIndex += m_wLen;
    }

    return nIndex;
  }
}

public class CMsgSaleItemReq : CGameMessage
{
  public int m_nID;
  public ushort m_wCount;

  public CMsgSaleItemReq()
  {
    m_wMsgId = (ushort)GameMsg.G_MSG_SALE_ITEM_REQ;

    m_nID = 0;
    m_wCount = 0;
  }

  /// <summary>
  /// The layout is head 4, id 2, m_nID 4, m_wCount 2. A sale request is therefore 12 bytes, and
  /// bytes 0 to 3 end up holding 12. The msg buffer must have room for all of them.
  /// </summary>
  public override int GetPacketBytes(byte[] msg, int offset = 0)
  {
    int nIndex = 0;
    byte[] data = null;

    nIndex = CGameMessage.MSG_HEAD_SIZE;

    data = BitConverter.GetBytes(m_wMsgId);
    Buffer.BlockCopy(data, 0, msg, nIndex, data.Length);
    nIndex += 2;

    data = BitConverter.GetBytes(m_nID);
    Buffer.BlockCopy(data, 0, msg, nIndex, data.Length);
    nIndex += 4;

    data = BitConverter.GetBytes(m_wCount);
    Buffer.BlockCopy(data, 0, msg, nIndex, data.Length);
    nIndex += 2;

    // The length is written last because it is known only after the fields. It counts the 4 head
    // bytes as well.
    data = BitConverter.GetBytes(nIndex);
    Buffer.BlockCopy(data, 0, msg, 0, data.Length);
    return nIndex;
  }
}

public class CMsgSaleItemRes : CGameMessage
{
  public int m_nResult;
  public int m_wID;
  public int m_nCount;
  public long lMoney;

  public CMsgSaleItemRes()
  {
    m_wMsgId = (ushort)GameMsgOfServer.G_MSG_SALE_ITEM_RES;
    m_nResult = 0;
    m_wID = 0;
    m_nCount = 0;
    lMoney = 0;
  }
  /// <summary>
  /// Reads 22 bytes: id 2, result 4, m_wID 4, m_nCount 4, lMoney 8. m_wID is read as a full 4-byte
  /// int.
  /// </summary>
  public override int ParseBytes(byte[] msg, int offset = 0)
  {
    int index = 0;

    m_wMsgId = BitConverter.ToUInt16(msg, index);
    index += 2;

    m_nResult = BitConverter.ToInt32(msg, index);
    index += 4;

    m_wID = BitConverter.ToInt32(msg, index);
    index += 4;

    m_nCount = BitConverter.ToInt32(msg, index);
    index += 4;

    lMoney = BitConverter.ToInt64(msg, index);
    index += 8;

    return index;
  }
}

public class CMsgFreshItem : CGameMessage
{
  public int m_nResult;
  public int m_wID;
  public ushort m_wCount;

  public CMsgFreshItem()
  {
    m_wMsgId = (ushort)GameMsgOfServer.G_MSG_FRESH_ITEM_RES;
    m_nResult = 0;
    m_wID = 0;
    m_wCount = 0;
  }
  /// <summary>
  /// Reads 12 bytes: id 2, result 4, m_wID 4, count 2.
  /// </summary>
  public override int ParseBytes(byte[] msg, int offset = 0)
  {
    int index = 0;

    m_wMsgId = BitConverter.ToUInt16(msg, index);
    index += 2;

    m_nResult = BitConverter.ToInt32(msg, index);
    index += 4;

    m_wID = BitConverter.ToInt32(msg, index);
    index += 4;

    m_wCount = BitConverter.ToUInt16(msg, index);
    index += 2;

    return index;
  }
}

public class CMsgStrengthenWeaponReq : CGameMessage
{
  public int m_nMercenaryId;

  public CMsgStrengthenWeaponReq()
  {
    m_wMsgId = (ushort)GameMsg.G_MSG_STRENGTHED_WEAPON_REQ;
    m_nMercenaryId = 0;
  }

  /// <summary>
  /// Produces a 10-byte packet from head 4, id 2 and mercenary id 4. Bytes 0 to 3 hold 10.
  /// </summary>
  public override int GetPacketBytes(byte[] msg, int offset = 0)
  {
    int nIndex = 0;
    byte[] data = null;

    nIndex = CGameMessage.MSG_HEAD_SIZE;

    data = BitConverter.GetBytes(m_wMsgId);
    Buffer.BlockCopy(data, 0, msg, nIndex, data.Length);
    nIndex += 2;

    data = BitConverter.GetBytes(m_nMercenaryId);
    Buffer.BlockCopy(data, 0, msg, nIndex, data.Length);
    nIndex += 4;

    data = BitConverter.GetBytes(nIndex);
    Buffer.BlockCopy(data, 0, msg, 0, data.Length);
    return nIndex;
  }
}

public class CMsgStrengthenWeaponRes : CGameMessage
{
  public int m_nResult;
  public int m_nMercenaryId;
  public int m_nWeaponId;
  public ushort m_wWeaponLv;

  public CMsgStrengthenWeaponRes()
  {
    m_wMsgId = (ushort)GameMsgOfServer.G_MSG_STRENGTHED_WEAPON_RES;
    m_nWeaponId = 0;
  }

  /// <summary>
  /// Reads 16 bytes: id 2, result 4, mercenary id 4, weapon id 4, level 2.
  /// </summary>
  public override int ParseBytes(byte[] msg, int offset = 0)
  {
    int nIndex = 0;

    m_wMsgId = System.BitConverter.ToUInt16(msg, nIndex);
    nIndex += 2;

    m_nResult = System.BitConverter.ToInt32(msg, nIndex);
    nIndex += 4;

    m_nMercenaryId = System.BitConverter.ToInt32(msg, nIndex);
    nIndex += 4;

    m_nWeaponId = System.BitConverter.ToInt32(msg, nIndex);
    nIndex += 4;
    
    m_wWeaponLv = System.BitConverter.ToUInt16(msg, nIndex);
    nIndex += 2;
    return nIndex;
  }
}

public class CMsgReformWeaponReq : CGameMessage
{
  public int m_nMercenaryId;
  public int m_nWeaponId;

  public CMsgReformWeaponReq()
  {
    m_wMsgId = (ushort)GameMsg.G_MSG_REFORM_WEAPON_REQ;

    m_nMercenaryId = 0;
    m_nWeaponId = 0;
  }

  /// <summary>
  /// Produces a 14-byte packet from head 4, id 2, mercenary id 4 and weapon id 4. Bytes 0 to 3 hold
  /// 14.
  /// </summary>
  public override int GetPacketBytes(byte[] msg, int offset = 0)
  {
    int nIndex = 0;
    byte[] data = null;

    nIndex = CGameMessage.MSG_HEAD_SIZE;

    data = BitConverter.GetBytes(m_wMsgId);
    Buffer.BlockCopy(data, 0, msg, nIndex, data.Length);
    nIndex += 2;

    data = BitConverter.GetBytes(m_nMercenaryId);
    Buffer.BlockCopy(data, 0, msg, nIndex, data.Length);
    nIndex += 4;

    data = BitConverter.GetBytes(m_nWeaponId);
    Buffer.BlockCopy(data, 0, msg, nIndex, data.Length);
    nIndex += 4;

    data = BitConverter.GetBytes(nIndex);
    Buffer.BlockCopy(data, 0, msg, 



0, data.Length);
    return nIndex;
  }
}
