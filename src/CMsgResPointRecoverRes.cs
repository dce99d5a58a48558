/*
 * Decodes the recovery reply from byte 0 of msg. ParseBytes reads a 2-byte message id, a 4-byte
 * result, point id and mercenary id, an 8-byte recovery start time and a 4-byte total recovery
 * time. It returns 2 + 12 + 8 + 4 = 26.
 */
using System;

public class CMsgResPointRecoverRes : CGameMessage
{
    public int m_nResult;
    public int m_nResPointId;
    public int m_nMercenaryId;
    public long m_lStartRecoverTime;
    public int m_nRecoverAllTime;

    public CMsgResPointRecoverRes()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Respoint_Recover_Res;
        m_nResult = 0;
        m_nResPointId = 0;
        m_nMercenaryId = 0;
        m_lStartRecoverTime = 0;
        m_nRecoverAllTime = 0;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, iPos); iPos += 2;
        m_nResult = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nResPointId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nMercenaryId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        // This is the only 8-byte field, and the offset of the field after it depends on this
        // width.
        m_lStartRecoverTime = BitConverter.ToInt64(msg, iPos); iPos += 8;
        m_nRecoverAllTime = BitConverter.ToInt32(msg, iPos); iPos += 4;

        return iPos;
    }

};
