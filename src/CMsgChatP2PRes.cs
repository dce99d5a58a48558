/*
 * Decodes the reply to a point-to-point chat send: a 2-byte message id, then a 1-byte result, read
 * from index 0 of msg; returns 3.
 */
using System;

public class CMsgChatP2PRes : CGameMessage
{
    public ushort wMsgId;
    public byte byResult; //结果，0表示第一条成功，其他表示失败
    public CMsgChatP2PRes()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.MSG_CHAT_P2P_RES;//Uint16     消息类型。 
    }

    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        byResult = msg[nOffset++];
        return (nOffset);
    }
}
