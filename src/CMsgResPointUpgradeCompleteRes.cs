/*
 * Decodes the upgrade-completion reply from byte 0 of msg. ParseBytes reads a 2-byte message id, a
 * 4-byte result and point id, an 8-byte upgrade start time, then a 4-byte point level and oil. It
 * returns 2 + 8 + 8 + 8 = 26.
 */
using System;

public class CMsgResPointUpgradeCompleteRes : CGameMessage
{
    public int m_nResult;
    public int m_nResPointId;
    public long m_lStartUpgradTime;
    public int m_nResPointLv;
    public int m_nOil;

    public CMsgResPointUpgradeCompleteRes()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Respoint_Upgrade_Complete_Res;
        m_nResult = 0;
        m_nResPointId = 0;
        m_lStartUpgradTime = 0;
        m_nResPointLv = 0;
        m_nOil = 0;
    }


    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, iPos); iPos += 2;
        m_nResult = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nResPointId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_lStartUpgradTime = BitConverter.ToInt64(msg, iPos); iPos += 8;
        m_nResPointLv = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nOil = BitConverter.ToInt32(msg, iPos); iPos += 4;

        return iPos;

    }
}
