/*
 * Decodes the reply to the body-level request. ParseBytes reads, from byte 0 of msg, a 2-byte
 * message id and then eight 4-byte ints in fixed order: result, mercenary, drug id and count, item
 * id and count, body level, hp. It returns 2 + 8 × 4 = 34.
 */
using System;

public class CMsgBodyLvRes : CGameMessage
{
    public int m_nResult;
    public int m_nMercenaryId;
    public int m_nDrugId;
    public int m_nDrugNum;
    public int m_nItemId;
    public int m_nItemNum;
    public int m_nBodyLv;
    public int m_nHp;


    public CMsgBodyLvRes()
    {
        m_wMsgId = (UInt16)MsgType.Msg_BodyLv_Res;
        m_nResult = 0;
        m_nMercenaryId = 0;
        m_nDrugId = 0;
        m_nDrugNum = 0;
        m_nItemId = 0;
        m_nItemNum = 0;
        m_nBodyLv = 0;
        m_nHp = 0;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        // Fields must be read in exactly this order, because reordering shifts every later value.
        int iPos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, iPos); iPos += 2;
        m_nResult = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nMercenaryId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nDrugId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nDrugNum = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nItemId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nItemNum = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nBodyLv = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nHp = BitConverter.ToInt32(msg, iPos); iPos += 4;

        return iPos;
    }

};
