/*
 * Builds the request to complete training at a resource point. GetPacketBytes writes a 4-byte
 * length, the 2-byte message id, the 4-byte point id and the 2-byte m_wBuyOil value, then returns
 * 12.
 */
using System;
public class CMsgResPointTrainCompleteReq : CGameMessage
{
    public int m_nResPointId;
    public UInt16 m_wBuyOil;

    public CMsgResPointTrainCompleteReq()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Respoint_Train_Complete_Req;
        m_nResPointId = 0;
        m_wBuyOil = 0;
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

        Bytemsg = BitConverter.GetBytes(m_wBuyOil);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(UInt16);

        // The length is patched in at offset 0 last, once every field is placed and iPos holds the
        // total.
        Bytemsg = BitConverter.GetBytes(iPos);
        Buffer.BlockCopy(Bytemsg, 0, msg, 0, Bytemsg.Length);


        return iPos;
    }

}
