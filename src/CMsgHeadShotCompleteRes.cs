/*
 * Decodes the head-shot completion reply. Starting at byte 0 of msg, ParseBytes reads a 2-byte
 * message id and four 4-byte ints (result, mercenary id, head-shot level, oil), then returns 18.
 */
using System;

public class CMsgHeadShotCompleteRes : CGameMessage
{
    public int m_nResult;
    public int m_nMercenaryId;
    public int m_nHeadShotLv;
    public int m_nOil;

    public CMsgHeadShotCompleteRes()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Head_Shot_Complete_Res;
        m_nResult = 0;
        m_nMercenaryId = 0;
        m_nHeadShotLv = 0;
        m_nOil = 0;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, iPos); iPos += 2;
        m_nResult = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nMercenaryId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nHeadShotLv = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nOil = BitConverter.ToInt32(msg, iPos); iPos += 4;

        return iPos;
    }

};
