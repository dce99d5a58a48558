/*
 * Decodes the upgrade reply. From byte 0 of msg, ParseBytes reads a 2-byte message id, a 4-byte
 * result and point id, an 8-byte upgrade start time and a 4-byte upgrade duration. It returns 2 +
 * 8 + 8 + 4 = 22.
 */
using System;

public class CMsgResPointUpgradeRes : CGameMessage
{
    public int m_nResult;
    public int m_nResPointId;
    public long m_lStartUpgradTime;
    public int m_nUpgradTime;

    public CMsgResPointUpgradeRes()
    {
        m_wMsgId = (UInt16)MsgType.Msg_Respoint_Upgrade_Res;
        m_nResult = 0;
        m_nResPointId = 0;
        m_lStartUpgradTime = 0;
        m_nUpgradTime = 0;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, iPos); iPos += 2;
        m_nResult = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_nResPointId = BitConverter.ToInt32(msg, iPos); iPos += 4;
        m_lStartUpgradTime = BitConverter.ToInt64(msg, iPos); iPos += 8;
        m_nUpgradTime = BitConverter.ToInt32(msg, iPos); iPos += 4;

        return iPos;
    }

};
