/*
 * Decodes the training reply from byte 0 of msg. ParseBytes reads a 2-byte message id, then
 * result, point id and mercenary id as 4-byte ints, an 8-byte start time and a 4-byte training
 * time. Next come the 2-byte m_wDoubleExp, then food and bullets as 4-byte ints.
 */
using System;

public class CMsgResPointTrainRes : CGameMessage
{
    public int m_nResult;
    public int m_nResPointId;
    public int m_nMercenaryId;
    public long m_lStartTrainTime;
    public int m_nTrainTime;
    public UInt16 m_wDoubleExp;
    public int m_nFood;
    public int m_nBullets;

    public CMsgResPointTrainRes()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Respoint_Train_Res;
        m_nResult = 0;
        m_nResPointId = 0;
        m_nMercenaryId = 0;
        m_lStartTrainTime = 0;
        m_nTrainTime = 0;
        m_wDoubleExp = 0;
        m_nFood = 0;
        m_nBullets = 0;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        // Bytes consumed: 2 + 12 + 8 + 4 + 2 + 8 = 36, which is the value returned.
        int iPos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, iPos); iPos += 2;
        m_nResult = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nResPointId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nMercenaryId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_lStartTrainTime = BitConverter.ToInt64(msg, iPos); iPos += 8;
        m_nTrainTime = BitConverter.ToInt32(msg, iPos); iPos += 4;
        // A 2-byte field mid-record: it occupies bytes 26 to 27 and advances iPos by 2, so food
        // starts at byte 28 and bullets at byte 32.
        m_wDoubleExp = BitConverter.ToUInt16(msg, iPos); iPos += 2;
        m_nFood = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nBullets = BitConverter.ToInt32(msg, iPos); iPos += 4;

        return iPos;
    }

};
