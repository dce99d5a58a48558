/*
 * Builds the head-shot request for one mercenary: a 4-byte length, the 2-byte message id and the
 * 4-byte mercenary id. That is 10 bytes in all, which GetPacketBytes returns.
 */
using System;
public class CMsgHeadShotReq : CGameMessage
{
    public int m_nMercenaryId;

    public CMsgHeadShotReq()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Head_Shot_Req;
        m_nMercenaryId = 0;
    }
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        Byte[] Bytemsg = null;
        iPos = sizeof(int);

        Bytemsg = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(UInt16);

        Bytemsg = BitConverter.GetBytes(m_nMercenaryId);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);

        // Written at offset 0 after the fields, filling the space that iPos = sizeof(int)
        // reserved.
        Bytemsg = BitConverter.GetBytes(iPos);
        Buffer.BlockCopy(Bytemsg, 0, msg, 0, Bytemsg.Length);

        return iPos;
    }


}
