/*
 * Decodes an emotion reply from byte 0 of msg: a 2-byte message id, a 4-byte result, a 4-byte
 * emotion id, an 8-byte start time and a 4-byte keep-on duration. ParseBytes returns 2 + 4 + 4 + 8
 * + 4 = 22.
 */
using System;

public class CMsgEmotionRes : CGameMessage
{
    public int m_nResult;
    public int m_nEmotionId;
    public long m_tmEmotionStartTime;
    public int m_nKeepOnTime;

    public CMsgEmotionRes()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Emotion_Res;
        m_nResult = 0;
        m_nEmotionId = 0;
        m_tmEmotionStartTime = 0;
        m_nKeepOnTime = 0;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, iPos); iPos += 2;
        m_nResult = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nEmotionId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        // The start time is the only 8-byte field, so it advances iPos by 8 rather than 4.
        m_tmEmotionStartTime = BitConverter.ToInt64(msg, iPos); iPos += 8;
        m_nKeepOnTime = BitConverter.ToInt32(msg, iPos); iPos += 4;

        return iPos;
    }

};
