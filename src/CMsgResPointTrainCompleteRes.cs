/*
 * Decodes the training-completion reply from byte 0 of msg. ParseBytes reads a 2-byte message id,
 * then result, point id and mercenary as 4-byte ints, and an 8-byte training start time. Training
 * time, exp and oil follow as 4-byte ints, for a return value of 2 + 12 + 8 + 12 = 34.
 */
using System;

public class CMsgResPointTrainCompleteRes : CGameMessage
{
    public int m_nResult;
    public int m_nResPointId;
    public int m_nMercenary;
    public long m_lStartTrainTime;
    public int m_nTrainTime;
    public int m_nExp;
    public int m_nOil;
    public CMsgResPointTrainCompleteRes()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Respoint_Train_Complete_Res;
        m_nResult = 0;
        m_nResPointId = 0;
        m_lStartTrainTime = 0;
        m_nTrainTime = 0;
        m_nMercenary = 0;
        m_nExp = 0;
        m_nOil = 0;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, iPos); iPos += 2;
        m_nResult = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nResPointId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nMercenary = BitConverter.ToInt32(msg, iPos); iPos += 4;
        // The 8-byte value sits mid-record, so it moves every later offset by 8, not 4.
        m_lStartTrainTime = BitConverter.ToInt64(msg, iPos); iPos += 8;
        m_nTrainTime = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nExp = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nOil = BitConverter.ToInt32(msg, iPos); iPos += 4;

        return iPos;
    }


}
