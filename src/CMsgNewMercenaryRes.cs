/*
 * Decodes the notice of a new mercenary: ParseBytes reads a 2-byte message id and a 4-byte
 * mercenary id from byte 0 of msg and returns 6.
 */
using System;

public class CMsgNewMercenaryRes : CGameMessage
{
    public int m_nMercenaryID;

    public CMsgNewMercenaryRes()
    {
        m_wMsgId = (UInt16)MsgType.Msg_New_Mercenary_Res;
        m_nMercenaryID = 0;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int iPos = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, iPos); iPos += 2;
        m_nMercenaryID = BitConverter.ToInt32(msg, iPos); iPos += 4;

        return iPos;
    }

};
