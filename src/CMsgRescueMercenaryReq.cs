/*
 * Builds the rescue request for one mercenary: a 4-byte length, the 2-byte message id and the
 * 4-byte mercenary id, all in the host's byte order. GetPacketBytes returns 10.
 */
using System;
public class CMsgRescueMercenaryReq : CGameMessage
{
    public int m_nMercenaryId;

    public CMsgRescueMercenaryReq()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Rescue_Mercenary_Req;
        m_nMercenaryId = 0;
    }
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        Byte[] Bytemsg = null;
        // Reserves the first four bytes for the length, which is filled in at the end.
        iPos = sizeof(int);

        Bytemsg = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(UInt16);

        Bytemsg = BitConverter.GetBytes(m_nMercenaryId);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);

        Bytemsg = BitConverter.GetBytes(iPos);
        Buffer.BlockCopy(Bytemsg, 0, msg, 0, Bytemsg.Length);

        return iPos;
    }

}
