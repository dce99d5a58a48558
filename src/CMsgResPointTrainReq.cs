/*
 * Builds the training request for a mercenary at a resource point. GetPacketBytes writes a 4-byte
 * length and the 2-byte message id. It then writes point id, mercenary id and training time as
 * 4-byte ints, then the 2-byte m_wDoubleExp value, and returns the size.
 */
using System;
public class CMsgResPointTrainReq : CGameMessage
{
    public int m_nResPointId;
    /// <summary>
    /// The constructor sets only the point id, so this field and the next two keep their default 0
    /// unless assigned.
    /// </summary>
    public int m_nMercenaryId;
    public int m_nTrainTime;
    public UInt16 m_wDoubleExp;


    public CMsgResPointTrainReq()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Respoint_Train_Req;
        m_nResPointId = 0;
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

        Bytemsg = BitConverter.GetBytes(m_nMercenaryId);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);

        Bytemsg = BitConverter.GetBytes(m_nTrainTime);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);

        Bytemsg = BitConverter.GetBytes(m_wDoubleExp);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(UInt16);

        // The total is 4 + 2 + 3 × 4 + 2 = 20 bytes.
        Bytemsg = BitConverter.GetBytes(iPos);
        Buffer.BlockCopy(Bytemsg, 0, msg, 0, Bytemsg.Length);


        return iPos;
    }

}
