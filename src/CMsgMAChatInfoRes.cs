/*
 * Decodes an incoming chat line with this layout: id, 8-byte role id, 64-byte zero-padded UTF-8
 * name slot, 8-byte time, 2-byte length, then that many UTF-8 bytes of text.
 */
using System;
using System.Text;

public class CMsgMAChatInfoRes : CGameMessage
{
    public ushort wMsgId;
    public UInt64 ddRoleId;//角色Id
    public long tmTime;
    public ushort wLen;
    public string strChatInfo;
    public string strName;
    private ushort MaxNameLength = 64;

    public CMsgMAChatInfoRes()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.MSG_MA_CHAT_INFO_RES;//Uint16     消息类型。 
    }
    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        ddRoleId = BitConverter.ToUInt64(msg, nOffset);
        nOffset += 8;

        int iNameLength = Math.Min(MsgTools.GetStringLength(msg, nOffset), MaxNameLength);
        this.strName = Encoding.UTF8.GetString(msg, nOffset, iNameLength);
        nOffset += MaxNameLength;

        tmTime = BitConverter.ToInt64(msg, nOffset);
        nOffset += 8;
        wLen = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        // With wLen 0 no text is read and strChatInfo keeps its prior value. Otherwise the result
        // is 84 + wLen, e.g. 94 for 10 bytes of text.
        if (wLen > 0)
        {
            strChatInfo = Encoding.UTF8.GetString(msg, nOffset, wLen);
            nOffset += wLen;
        }

        return (nOffset);
    }
}
