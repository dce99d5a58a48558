/*
 * Decodes the recovery-completion reply from byte 0 of msg. ParseBytes reads a 2-byte message id,
 * a 4-byte result, point id and mercenary, an 8-byte recovery start time, then a 4-byte hp and
 * oil. It returns 2 + 12 + 8 + 8 = 30.
 */
using System;

public class CMsgResPointRecoverCompleteRes : CGameMessage
{
    public int m_nResult;
    public int m_nResPointId;
    public int m_nMercenary;
    public long m_lStartRecoverTime;
    public int m_nHp;
    public int m_nOil;

    public CMsgResPointRecoverCompleteRes()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Respoint_Recover_Complete_Res;
        m_nResult = 0;
        m_nResPointId = 0;
        m_lStartRecoverTime = 0;
        // The constructor's order differs from the wire order; only the sequence in ParseBytes
        // decides the layout.
        m_nMercenary = 0;
        m_nHp = 0;
        m_nOil = 0;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, iPos); iPos += 2;
        m_nResult = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nResPointId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nMercenary = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_lStartRecoverTime = BitConverter.ToInt64(msg, iPos); iPos += 8;
        m_nHp = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nOil = BitConverter.ToInt32(msg, iPos); iPos += 4;

        return iPos;
    }

}
