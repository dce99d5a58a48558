/*
 * Builds the resource-point upgrade request: GetPacketBytes writes a 4-byte length, the 2-byte
 * message id and the 4-byte point id, then returns 10.
 */
using System;

public class CMsgResPointUpgradeReq : CGameMessage
{
    public int m_nResPointId;

    public CMsgResPointUpgradeReq()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Respoint_Upgrade_Req;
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

        // The length written here is 10, and it includes its own four bytes.
        Bytemsg = BitConverter.GetBytes(iPos);
        Buffer.BlockCopy(Bytemsg, 0, msg, 0, Bytemsg.Length);

        return iPos;
    }

}
