/*
 * Decodes the reply to a chat send: a 2-byte id, a 2-byte result code and a 4-byte remaining time,
 * read from index 0; returns 8.
 */
using System;

public class CMsgMaChatRes : CGameMessage
{
    public ushort wMsgId;
    public ushort wResult;
    public Int32 RemainTime;

    public CMsgMaChatRes()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.MSG_MA_CHAT_RES;//Uint16     消息类型。 
    }
    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        wResult = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        RemainTime = BitConverter.ToInt32(msg, nOffset);
        nOffset += 4;
        return (nOffset);
    }
}
