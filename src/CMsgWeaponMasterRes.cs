/*
 * Decodes the weapon-master reply. From byte 0 of msg, ParseBytes reads a 2-byte message id and
 * five 4-byte ints (result, mercenary id, item id, item count, exp), and returns 22.
 */
using System;

public class CMsgWeaponMasterRes : CGameMessage
{
    public int m_nResult;
    public int m_nMercenaryId;
    public int m_nItemId;
    public int m_nItemNum;
    public int m_nExp;


    public CMsgWeaponMasterRes()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Weapon_Master_Res;
        m_nResult = 0;
        m_nMercenaryId = 0;
        m_nItemId = 0;
        m_nItemNum = 0;
        m_nExp = 0;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, iPos); iPos += 2;
        m_nResult = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nMercenaryId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nItemId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nItemNum = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nExp = BitConverter.ToInt32(msg, iPos); iPos += 4;

        return iPos;
    }

};
