/*
 * Builds the head-shot completion request for one mercenary. GetPacketBytes writes a 4-byte
 * length, the 2-byte message id, the 4-byte mercenary id and the 2-byte m_wBuyOil value, then
 * returns the size.
 */
using System;
public class CMsgHeadShotCompleteReq : CGameMessage
{
    public int m_nMercenaryId;
    /// <summary>
    /// The constructor does not set this field, so it keeps the default 0 and is sent as 0 unless
    /// the caller assigns it.
    /// </summary>
    public UInt16 m_wBuyOil;

    public CMsgHeadShotCompleteReq()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Head_Shot_Complete_Req;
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

        Bytemsg = BitConverter.GetBytes(m_wBuyOil);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(UInt16);

        // The frame size is 4 + 2 + 4 + 2 = 12, and the 16-bit field ends the frame with no
        // padding.
        Bytemsg = BitConverter.GetBytes(iPos);
        Buffer.BlockCopy(Bytemsg, 0, msg, 0, Bytemsg.Length);

        return iPos;
    }

}
