/*
 * Decodes the head-shot reply from byte 0 of msg. ParseBytes reads a 2-byte message id, a 4-byte
 * result and mercenary id, an 8-byte training start time, then a 4-byte training duration, item id
 * and item count. It returns 2 + 4 + 4 + 8 + 4 + 4 + 4 = 30.
 */
using System;

public class CMsgHeadShotRes : CGameMessage
{
    public int m_nResult;
    public int m_nMercenaryId;
    public long m_lStartHeadShotTrainTime;
    public int m_nHeadShotTrainTime;
    public int m_nItemId;
    public int m_nItemNum;

    public CMsgHeadShotRes()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Head_Shot_Res;
        m_nResult = 0;
        m_nMercenaryId = 0;
        m_lStartHeadShotTrainTime = 0;
        m_nHeadShotTrainTime = 0;
        m_nItemId = 0;
        m_nItemNum = 0;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, iPos); iPos += 2;
        m_nResult = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nMercenaryId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        // This 8-byte start time sits between 4-byte fields, so its width must match the sender or
        // every later field is misread.
        m_lStartHeadShotTrainTime = BitConverter.ToInt64(msg, iPos); iPos += 8;       
        m_nHeadShotTrainTime = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nItemId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nItemNum = BitConverter.ToInt32(msg, iPos); iPos += 4;

        return iPos;
    }

};
