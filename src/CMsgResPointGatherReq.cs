/*
 * Builds the gather request for a resource point. GetPacketBytes writes a 4-byte length and the
 * 2-byte message id. It then writes the point id, five mercenary id slots and a people count, each
 * as a 4-byte int, and returns the frame size.
 */
using System;
public class CMsgResPointGatherReq : CGameMessage
{
    public int m_nResPointId;
    /// <summary>
    /// All five slots are always sent, and any slot the caller leaves unset goes out as the
    /// constructor's 0.
    /// </summary>
    public int m_nMercId1;
    public int m_nMercId2;
    public int m_nMercId3;
    public int m_nMercId4;
    public int m_nMercId5;
    /// <summary>
    /// Sent after the five slots; the code does not check it against how many slots are non-zero.
    /// </summary>
    public int m_nPeopleNum;

    public CMsgResPointGatherReq()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Respoint_Gather_Req;
        m_nResPointId = 0;
        m_nMercId1 = 0;
        m_nMercId2 = 0;
        m_nMercId3 = 0;
        m_nMercId4 = 0;
        m_nMercId5 = 0;
        m_nPeopleNum = 0;
    }
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        Byte[] Bytemsg = null;
        iPos = sizeof(int);

        Bytemsg = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(UInt16);

        Bytemsg = BitConverter.GetBytes(m_nResPointId);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);

        Bytemsg = BitConverter.GetBytes(m_nMercId1);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);

        Bytemsg = BitConverter.GetBytes(m_nMercId2);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);

        Bytemsg = BitConverter.GetBytes(m_nMercId3);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);

        Bytemsg = BitConverter.GetBytes(m_nMercId4);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);

        Bytemsg = BitConverter.GetBytes(m_nMercId5);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);

        Bytemsg = BitConverter.GetBytes(m_nPeopleNum);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);


        // The total is 4 + 2 + 7 × 4 = 34 bytes, so the caller's buffer must hold that many.
        Bytemsg = BitConverter.GetBytes(iPos);
        Buffer.BlockCopy(Bytemsg, 0, msg, 0, Bytemsg.Length);


        return iPos;
    }


}
