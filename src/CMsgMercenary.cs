/*
 * Decodes three server messages from raw byte buffers into table objects: a list of resource
 * items, a single resource item, and the full mercenary list. Each ParseBytes starts at byte 0 of
 * msg, reads the 2-byte message id, then moves one cursor through fixed-width fields in a set
 * order and returns the number of bytes consumed. Values are read with BitConverter in the
 * platform's native byte order. Field order and widths must match the sender exactly, because one
 * wrong width shifts every later field. Constructors only set the message id, base-class flags and
 * empty collections.
 */
using System;
using System.Collections.Generic;
using System.Text;
public class CMsgResourceItem : CGameMessage
{
    public ushort m_wCount;
    public List<TableResourceItem> m_listItem;
    public CMsgResourceItem()
    {
        confirmRev = false;
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_RES_ITEM_ADD;
        m_wCount = 0;
        m_listItem = new List<TableResourceItem>();
    }
    /// <summary>
    /// Layout is id (2), count (2), then m_wCount records. Each record is an int item id, an int
    /// resource point id, one type byte and a fixed-width name, so it takes 9 +
    /// LengthDefine.GiftPkgName bytes. Records are appended to m_listItem, which is not cleared
    /// here, so a second call on the same object adds to the existing list.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        m_wCount = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        for (int i = 0; i < m_wCount; i++)
        {
            TableResourceItem pItem = new TableResourceItem();

            pItem.nItemID = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pItem.nResPointId = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pItem.nType = msg[nIndex++];

            // All GiftPkgName bytes are decoded, so zero padding after the name stays in szName as
            // NUL characters.
            pItem.szName = Encoding.UTF8.GetString(msg, nIndex, LengthDefine.GiftPkgName);
            nIndex += LengthDefine.GiftPkgName;

            m_listItem.Add(pItem);
        }

        return nIndex;
    }
}

public class CMsgResourceItemOne : CGameMessage
{
    public int nId;
    public int nResPointId;
    public byte nType;
    public string szName;
    public CMsgResourceItemOne()
    {
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_RES_ITEM_ONE;
    }
    /// <summary>
    /// Same layout as one CMsgResourceItem record but with no count field: the 2-byte id is
    /// followed directly by 9 + GiftPkgName bytes.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        nId = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        nResPointId = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        nType = msg[nIndex++];

        szName = Encoding.UTF8.GetString(msg, nIndex, LengthDefine.GiftPkgName);
        nIndex += LengthDefine.GiftPkgName;

        return nIndex;
    }
}
public class CMsgMercenary : CGameMessage
{
    public ushort m_wCount;
    public List<TableMercenary> m_listMercenary;
    public CMsgMercenary()
    {
        confirmRev = false;
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_MERCENARY_ALL;
        m_wCount = 0;
        m_listMercenary = new List<TableMercenary>();
    }
    /// <summary>
    /// Each record has a 143-byte fixed part (ints, three 8-byte times, 8-byte money, a clue byte,
    /// a 20-byte collection block and two string lengths), followed by the two variable strings. A
    /// record with a 5-byte weapon string and no emotion data therefore takes 148 bytes. Records
    /// are appended to m_listMercenary, which this method does not clear.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        m_wCount = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        TableMercenary pTableMercenary;

        // Both lengths are read before either string because on the wire the two lengths sit
        // together ahead of both strings.
        ushort wUsedWeaponLen = 0;
        ushort wEmotionDataLen = 0;

        for (int i = 0; i < m_wCount; i++)
        {
            pTableMercenary = new TableMercenary();
		
	       pTableMercenary.nMercenaryID = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.nExp = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.nBodyLevel = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.nHP = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.tmStartHeadShotTrainTime = BitConverter.ToInt64(msg, nIndex);
            nIndex += 8;

            pTableMercenary.nWeaponMasterExp = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.nHeadShotLv = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.nWeaponId = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.nLevel = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.tmDeathTime = BitConverter.ToInt64(msg, nIndex);
            nIndex += 8;

            pTableMercenary.nEmotionId = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.tmEmotionStartTime = BitConverter.ToInt64(msg, nIndex);
            nIndex += 8;

            pTableMercenary.nKeepOnTime = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.dwStatus = BitConverter.ToUInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.byClue = msg[nIndex++];

            pTableMercenary.lMoney = BitConverter.ToInt64(msg, nIndex);
            nIndex += 8;

            pTableMercenary.dwBullion = BitConverter.ToUInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.wCollCount = BitConverter.ToUInt16(msg, nIndex);
            nIndex += 2;

            pTableMercenary.m_listCollection = new List<uint>();
            // Exactly five uint slots are read whatever wCollCount holds, so this block is always
            // 20 bytes.
            for (int j = 0; j < 5; j++)
            {
                pTableMercenary.m_listCollection.Add(BitConverter.ToUInt32(msg, nIndex));
                nIndex += 4;
            }

            pTableMercenary.nKillZombie = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.nMaxShot = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.nShotHead = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.nUseSpecialSkill = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.nDying = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.nBattleNum = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.nGatherNum = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.nFindCollection = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pTableMercenary.nGamblingWin = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            wUsedWeaponLen = BitConverter.ToUInt16(msg, nIndex);
            nIndex += 2;
            wEmotionDataLen = BitConverter.ToUInt16(msg, nIndex);
            nIndex += 2;

            // A zero length consumes no bytes and leaves the string at the new TableMercenary's
            // initial value; the same holds for the emotion data below.
            if (wUsedWeaponLen > 0)
            {
                pTableMercenary.sUsedWeapId = Encoding.UTF8.GetString(msg, nIndex, wUsedWeaponLen);
                nIndex += wUsedWeaponLen;             
            }

            if (wEmotionDataLen > 0)
            {
                pTableMercenary.sEmotionData = Encoding.UTF8.GetString(msg, nIndex, wEmotionDataLen);
                nIndex += wEmotionDataLen;
            }

            m_listMercenary.Add(pTableMercenary);
        }
        return nIndex;
    }
}
