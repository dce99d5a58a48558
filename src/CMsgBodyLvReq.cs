/*
 * Builds the request that pairs a mercenary with a drug id. GetPacketBytes lays out a 4-byte
 * length, the 2-byte message id, then both ids as 4-byte ints, and returns the frame size.
 */
using System;
public class CMsgBodyLvReq : CGameMessage
{
    public int m_nMercenaryId;
    public int m_nDrugId;

    public CMsgBodyLvReq()
    {
        m_wMsgId = (UInt16)MsgType.Msg_BodyLv_Req;
        m_nMercenaryId = 0;
        m_nDrugId = 0;
    }
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        Byte[] Bytemsg = null;
        // Skips the first four bytes for the length, which is known only after all fields are
        // written.
        iPos = sizeof(int);

        Bytemsg = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(UInt16);

        Bytemsg = BitConverter.GetBytes(m_nMercenaryId);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);

        Bytemsg = BitConverter.GetBytes(m_nDrugId);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);

        // The total here is 4 + 2 + 4 + 4 = 14. msg must hold at least that many bytes, or
        // Buffer.BlockCopy throws.
        Bytemsg = BitConverter.GetBytes(iPos);
        Buffer.BlockCopy(Bytemsg, 0, msg, 0, Bytemsg.Length);


        return iPos;
    }

}
