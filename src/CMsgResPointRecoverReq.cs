/*
 * Builds the recovery request for a mercenary at a resource point: a 4-byte length, the 2-byte
 * message id, then point id and mercenary id as 4-byte ints, 14 bytes in all.
 */
using System;
public class CMsgResPointRecoverReq : CGameMessage
{
    public int m_nResPointId;
    /// <summary>
    /// The constructor does not set this field, so it keeps the int default 0 until the caller
    /// assigns it.
    /// </summary>
    public int m_nMercenaryId;

    public CMsgResPointRecoverReq()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Respoint_Recover_Req;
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

        Bytemsg = BitConverter.GetBytes(iPos);
        Buffer.BlockCopy(Bytemsg, 0, msg, 0, Bytemsg.Length);


        return iPos;
    }

}
