/*
 * Decodes the rescue reply. Starting at byte 0 of msg, ParseBytes reads a 2-byte message id, then
 * result, mercenary id and hp as 4-byte ints, and returns 14.
 */
using System;

public class CMsgRescueMercenaryRes : CGameMessage
{
    public int m_nResult;
    public int m_nMercenaryId;
    public int m_nHp;

    public CMsgRescueMercenaryRes()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Rescue_Mercenary_Res;
        m_nResult = 0;
        m_nMercenaryId = 0;
        m_nHp = 0;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, iPos); iPos += 2;
        m_nResult = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nMercenaryId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nHp = BitConverter.ToInt32(msg, iPos); iPos += 4;

        return iPos;
    }

};
