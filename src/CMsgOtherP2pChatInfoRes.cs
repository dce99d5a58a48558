/*
 * Decodes a chat line from another player with the same layout as CMsgMAChatInfoRes: id, role id,
 * 64-byte name slot, time, then length-prefixed UTF-8 text.
 */
using System;
using System.Text;

public class CMsgOtherP2pChatInfoRes : CGameMessage
{
    public ushort wMsgId;
    public UInt64 ddRoleId;//角色Id
    public long tmTime;
    public ushort wLen;
    public string strChatInfo;
    public string strName;
    private ushort MaxNameLength = 64;
    public CMsgOtherP2pChatInfoRes()
        : base()
    {
        m_wMsgId = (ushort)MSG_ID.MSG_OTHER_P2P_CHAT_INFO_RES;//Uint16     消息类型。 
    }
    public override Int32 ParseBytes(byte[] msg, int offset = 0)
    {
        Int32 nOffset = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        ddRoleId = BitConverter.ToUInt64(msg, nOffset);
        nOffset += 8;

        // The name ends at the first zero byte within its slot, but the offset always advances the
        // full 64 bytes.
        int iNameLength = Math.Min(MsgTools.GetStringLength(msg, nOffset), MaxNameLength);
        this.strName = Encoding.UTF8.GetString(msg, nOffset, iNameLength);
        nOffset += MaxNameLength;

        tmTime = BitConverter.ToInt64(msg, nOffset);
        nOffset += 8;
        wLen = BitConverter.ToUInt16(msg, nOffset);
        nOffset += 2;
        // Returns 84 + wLen; strChatInfo is left untouched when wLen is 0.
        if (wLen > 0)
        {
            strChatInfo = Encoding.UTF8.GetString(msg, nOffset, wLen);
            nOffset += wLen;
        }

        return (nOffset);
    }
}
