/*
 * Builds the outgoing request for one mercenary. GetPacketBytes writes a 4-byte total length, the
 * 2-byte message id and the 4-byte mercenary id into the caller's buffer, then returns the frame
 * size.
 */
using System;
public class CMsgActiveClueReq : CGameMessage
{
    public int m_nMercenaryId;

    public CMsgActiveClueReq()
    {
        m_wMsgId = (UInt16)MsgType.Msg_ActiveClue_Req;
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

        // The length is written last because only now is iPos known: 4 + 2 + 4 = 10, which counts
        // the prefix itself.
        Bytemsg = BitConverter.GetBytes(iPos);
        Buffer.BlockCopy(Bytemsg, 0, msg, 0, Bytemsg.Length);

        return iPos;
    }

}
