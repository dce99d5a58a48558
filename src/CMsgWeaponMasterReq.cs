/*
 * Builds the weapon-master request. GetPacketBytes writes a 4-byte length, the 2-byte message id,
 * then mercenary id, item id and item count as 4-byte ints, and returns the frame size.
 */
using System;
public class CMsgWeaponMasterReq : CGameMessage
{
    public int m_nMercenaryId;
    public int m_nItemId;
    public int m_nItemNum;

    public CMsgWeaponMasterReq()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Weapon_Master_Req;
        m_nMercenaryId = 0;
        m_nItemId = 0;
        m_nItemNum = 0;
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

        Bytemsg = BitConverter.GetBytes(m_nItemId);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);

        Bytemsg = BitConverter.GetBytes(m_nItemNum);
        Buffer.BlockCopy(Bytemsg, 0, msg, iPos, Bytemsg.Length); iPos += sizeof(int);

        // The total is 4 + 2 + 3 × 4 = 18. BitConverter uses the host byte order, so the receiver
        // must read the same order.
        Bytemsg = BitConverter.GetBytes(iPos);
        Buffer.BlockCopy(Bytemsg, 0, msg, 0, Bytemsg.Length);


        return iPos;

    }
}
