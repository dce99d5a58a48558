/*
 * Defines the resource point record, decodes a series of server messages from raw buffers and
 * builds three outgoing requests. Each ParseBytes starts at byte 0 with the 2-byte message id and
 * moves one cursor through fixed-width fields read with BitConverter in native byte order. It
 * fills its own fields or table objects and returns the bytes consumed. Each GetPacketBytes works
 * the other way: it leaves MSG_HEAD_SIZE bytes free at the front, writes the id and body, and then
 * stores the total length as a 4-byte int at offset 0. Parsed buffers therefore begin at the
 * message id, while built packets carry the header.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Plain holder filled by CMsgResourcePoint. Its field order mirrors the wire order, which takes
/// 138 bytes per record.
/// </summary>
public class TableResourcePoint
{
    public int nResPointID;
    public byte byType;
    public byte status;
    public byte byAttackedOnce;
    public float fFCwhenFall;
    public int nCurrentStage;
    public long tmSafeStartTime;		//安全时段开始时间
    public int nSafeTime;				//安全时段的时长
    public int nActivePice;				//活跃度零件的数量
    public int nPeopleCount;
    public long tmUpgradeStartTime;//升级开始时间
    public int nUpgradeTime;	//升级需要消耗的时间
    public UInt16 dbLevel;
    public long tmTrainStartTime;		//训练开始时间
    public int nTrainTime;
    public int nTrainId;
    public byte byTrainSpeedUp;
    public long tmRecoverStartTime;//恢复开始时间
    public int nRecoverTime;	//持续时间
    public int nRecoverId;
    public int nMer1;
    public int nMer2;
    public int nMer3;
    public int nMer4;
    public int nMer5;
    public long tmGatherStartTime;		//搜集开始时间
    public int nGatherTime;
    public int nStageGatherVal;
    public int nResourceId;
    public int nBestBattlePoint;
    public long tmPreGetFoodTime;
    public int nFinishUpgradeFood;
    public TableResourcePoint()
    {
    }
};
public class CMsgResourcePoint : CGameMessage
{
    public UInt16 m_wCount;
    /// <summary>
    /// Created inline, so the list exists before the first parse; ParseBytes only appends to it.
    /// </summary>
    public List<TableResourcePoint> m_listResPoint = new List<TableResourcePoint>();
    public CMsgResourcePoint()
    {
        confirmRev = false;
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_RESOURCE_POINT_INFO;
    }
    /// <summary>
    /// Layout is id (2), count (2), then m_wCount records of 138 bytes each. For example, three
    /// points consume 4 + 3 × 138 = 418 bytes. Records are appended to m_listResPoint, which is not
    /// cleared between calls.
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
            TableResourcePoint pResPoint = new TableResourcePoint();

            pResPoint.nResPointID = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.byType = msg[nIndex++];
            pResPoint.status = msg[nIndex++];
            pResPoint.byAttackedOnce = msg[nIndex++];

            // This is a 4-byte IEEE float, read with ToSingle unlike the ints around it.
            pResPoint.fFCwhenFall = BitConverter.ToSingle(msg, nIndex);
            nIndex += 4;

            pResPoint.nCurrentStage = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.tmSafeStartTime = BitConverter.ToInt64(msg, nIndex);
            nIndex += 8;

            pResPoint.nSafeTime = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.nActivePice = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.nPeopleCount = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.tmUpgradeStartTime = BitConverter.ToInt64(msg, nIndex);
            nIndex += 8;

            pResPoint.nUpgradeTime = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            // Level is only 2 bytes and sits between 4- and 8-byte fields; reading it with any
            // other width would shift every later field of the record.
            pResPoint.dbLevel = BitConverter.ToUInt16(msg, nIndex);
            nIndex += 2;

            pResPoint.tmTrainStartTime = BitConverter.ToInt64(msg, nIndex);
            nIndex += 8;

            pResPoint.nTrainTime = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.nTrainId = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.byTrainSpeedUp = msg[nIndex++];

            pResPoint.tmRecoverStartTime = BitConverter.ToInt64(msg, nIndex);
            nIndex += 8;

            pResPoint.nRecoverTime = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.nRecoverId = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            // The five mercenary slots are separate consecutive ints, 20 bytes in all.
            pResPoint.nMer1 = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.nMer2 = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.nMer3 = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.nMer4 = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.nMer5 = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.tmGatherStartTime = BitConverter.ToInt64(msg, nIndex);
            nIndex += 8;

            pResPoint.nGatherTime = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.nStageGatherVal = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.nResourceId = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.nBestBattlePoint = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pResPoint.tmPreGetFoodTime = BitConverter.ToInt64(msg, nIndex);
            nIndex += 8;
            pResPoint.nFinishUpgradeFood = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            m_listResPoint.Add(pResPoint);
        }

        return nIndex;
    }
}

public class CMsgOilWellInfo : CGameMessage
{
    public UInt16 m_wCount;
    public TableOilWell m_tblOilWell;
    public CMsgOilWellInfo()
    {
        confirmRev = false;
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_OILWELL_INFO;
        m_wCount = 0;
        m_tblOilWell = new TableOilWell();
    }
    /// <summary>
    /// Parses one well, not a list: m_wCount is stored, but the record is read once. The fixed part
    /// up to and including the record count is 54 bytes, followed by 2 bytes per recorded value, so
    /// 3 values give 60 bytes.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        m_wCount = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        // Four single-byte fields come in a row before the ints.
        m_tblOilWell.byStatus = msg[nIndex++];
        m_tblOilWell.byDevelopeMode = msg[nIndex++];
        m_tblOilWell.byIntervalLayer = msg[nIndex++];
        m_tblOilWell.byOilWellTip = msg[nIndex++];
        m_tblOilWell.nCurDepth = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        m_tblOilWell.nDestDepth = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        m_tblOilWell.nCurOil = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        m_tblOilWell.nLastOilStorage = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        m_tblOilWell.nFreshTime = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        m_tblOilWell.nExploitTime = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        m_tblOilWell.tmStartTime = BitConverter.ToInt64(msg, nIndex);
        nIndex += 8;

        m_tblOilWell.nMaxTotalOil = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        // pos is rebuilt from two 4-byte floats, x first and then y.
        m_tblOilWell.pos = new Vector2();
        m_tblOilWell.pos.x = BitConverter.ToSingle(msg, nIndex);
        nIndex += 4;

        m_tblOilWell.pos.y = BitConverter.ToSingle(msg, nIndex);
        nIndex += 4;

        m_tblOilWell.wCount = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        // listRecored is only replaced when wCount is positive. With zero it keeps whatever the
        // table held before, since m_tblOilWell is the same object across calls.
        if (m_tblOilWell.wCount > 0)
        {
            ushort val = 0;
            m_tblOilWell.listRecored = new List<ushort>();
            for (ushort i = 0; i < m_tblOilWell.wCount; ++i)
            {
                val = BitConverter.ToUInt16(msg, nIndex);
                nIndex += 2;

                m_tblOilWell.listRecored.Add(val);
            }
        }

        return nIndex;
    }
}

public class CMsgGuideInfo : CGameMessage
{
    /// <summary>
    /// Width of the fixed name block, in bytes.
    /// </summary>
    const ushort MAX_GUIDE_SUB = 64;
    public UInt16 m_wGuideMainStep;
    public string m_sName;
    public CMsgGuideInfo()
    {
        confirmRev = false;
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_GUIDE_INFO;
        m_wGuideMainStep = 0;
        m_sName = string.Empty;
    }
    /// <summary>
    /// The message is always 70 bytes: id, a 2-byte slot, the main step and a 64-byte name.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex;

        nIndex = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        // This 2-byte slot is stepped over without being stored.
        nIndex += 2;

        m_wGuideMainStep = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        // The whole 64-byte block is decoded, so trailing zero bytes remain in m_sName as NUL
        // characters.
        m_sName = Encoding.UTF8.GetString(msg, nIndex, MAX_GUIDE_SUB);
        nIndex += MAX_GUIDE_SUB;

        return nIndex;
    }
}

public class CMsgDeadTideInfo : CGameMessage
{
    public TableDeadTide m_tblDeadTide;
    public CMsgDeadTideInfo()
    {
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_DEADTIDE_INFO;
        m_tblDeadTide = new TableDeadTide();
    }
    /// <summary>
    /// The message is always 20 bytes: id, count, two single bytes, a 2-byte warning time, an
    /// 8-byte base time and an int refuge id.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        // The count is read only to step past its 2 bytes; it is not kept.
        ushort wCount = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        m_tblDeadTide.byStatus = msg[nIndex++];
        m_tblDeadTide.bySafeTime = msg[nIndex++];
        m_tblDeadTide.wWarningTime = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        m_tblDeadTide.tmBase = BitConverter.ToInt64(msg, nIndex);
        nIndex += 8;

        m_tblDeadTide.nRefugeId = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        return nIndex;
    }
}

public class CMsgUnlimitedMode : CGameMessage
{
    public UInt16 m_wCount;
    public TableUnlimitedMode m_tblUnlimitedMode;
    public CMsgUnlimitedMode()
    {
        confirmRev = false;
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_UNLIMITED_MODE_INFO;
        // Holds 1 until ParseBytes overwrites it with the wire value.
        m_wCount = 1;
        m_tblUnlimitedMode = new TableUnlimitedMode();
    }
    /// <summary>
    /// The message is always 44 bytes: id and count, six 4-byte ints, an 8-byte safe start time,
    /// then two more ints.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex;

        nIndex = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        m_wCount = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        m_tblUnlimitedMode.nCurrentKill = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        m_tblUnlimitedMode.nRecentKill = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        m_tblUnlimitedMode.nBestKill = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        m_tblUnlimitedMode.nPrePlayerKill = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        m_tblUnlimitedMode.nStageID = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        m_tblUnlimitedMode.fParam = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        m_tblUnlimitedMode.tmStartSafeTime = BitConverter.ToInt64(msg, nIndex);
        nIndex += 8;

        m_tblUnlimitedMode.nSafeTime = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        m_tblUnlimitedMode.nVictoryCount = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        return nIndex;
    }
}

public class CMsgCollection : CGameMessage
{
    public ushort m_wCount;
    public List<TableCollection> m_listItem;
    public CMsgCollection()
    {
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_COLLECTION_ALL;
        m_wCount = 0;
        m_listItem = new List<TableCollection>();
    }
    /// <summary>
    /// Each record is two ints, so n records consume 4 + 8n bytes. Entries are appended to
    /// m_listItem.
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
           TableCollection pRes = new TableCollection();

            pRes.nCollectionId = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pRes.nCollectionNum = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            m_listItem.Add(pRes);
        }

        return nIndex;
    }
}

public class CMsgRadioMsgInfo : CGameMessage
{
    public ushort m_wCount;
    public List<TableRadio> m_listItem;
    public CMsgRadioMsgInfo()
    {
        confirmRev = false;
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_RADIO_INFO;
        m_listItem = new List<TableRadio>();
    }
    /// <summary>
    /// Each record holds an int id, a 2-byte type, a new-flag byte, an 8-byte start time and a
    /// 2-byte detail count. These are followed by that many ints and then a 2-byte description
    /// length. For 2 details and a 10-byte description the record takes 17 + 8 + 2 + 10 + 64 = 101
    /// bytes.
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
            TableRadio pRadio = new TableRadio();

            pRadio.nRadioId = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pRadio.wType = BitConverter.ToUInt16(msg, nIndex);
            nIndex += 2;

            pRadio.byIsNew = msg[nIndex++];

            pRadio.nStartTime = BitConverter.ToInt64(msg, nIndex);
            nIndex += 8;


            pRadio.nDetailNum = BitConverter.ToUInt16(msg, nIndex);
            nIndex += 2;

            // The array is sized from the wire count, so a zero count yields an empty array rather
            // than null.
            pRadio.arrDetailInfo = new int[pRadio.nDetailNum];

            for (int j = 0; j < pRadio.nDetailNum; j++)
            {
                pRadio.arrDetailInfo[j] = BitConverter.ToInt32(msg, nIndex);
                nIndex += 4;
            }

            ushort shLen = BitConverter.ToUInt16(msg, nIndex);
            nIndex += 2;
            // The description and the 64-byte title block after it are read only when shLen is
            // positive. With zero, neither is read and the cursor stops just past the length.
            if (shLen > 0)
            {
                pRadio.des = Encoding.UTF8.GetString(msg, nIndex, shLen);
                nIndex += shLen;

                // Decodes up to the length MsgTools.GetStringLength reports, capped at 64, but
                // always skips the whole 64-byte block so the next record starts in the right
                // place.
                int len = Math.Min(MsgTools.GetStringLength(msg, nIndex),64);
                pRadio.title = Encoding.UTF8.GetString(msg, nIndex, len);
                nIndex += 64;
            }

            m_listItem.Add(pRadio);
        }

        return nIndex;
    }
}
public class CMsgRadioState : CGameMessage
{
    public ushort m_wCount;
    public List<ushort> m_listItem;
    public CMsgRadioState()
    {
        confirmRev = false;
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_RADIO_INFO_STATE;
        m_listItem = new List<ushort>();
    }
    /// <summary>
    /// m_wCount is stored, but the loop runs on the separate 2-byte nNum that follows it. Each
    /// entry is one ushort appended to m_listItem, so nNum 3 gives 6 + 6 = 12 bytes.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        m_wCount = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        int nNum = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        for (int i = 0; i < nNum; i++)
        {
            m_listItem.Add(BitConverter.ToUInt16(msg, nIndex));
            nIndex += 2;
        }
        return nIndex;
    }
}

public class CMsgAchievementInfo : CGameMessage
{
    public UInt16 m_wCount;
    public List<TableAchievement> m_listItem;
    public CMsgAchievementInfo()
    {
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_ACHIEVEMENT_INFO;
        m_listItem = new List<TableAchievement>();
        confirmRev = false;
    }
    /// <summary>
    /// Each record is 9 bytes (two ints and a reward byte) and is appended to m_listItem.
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
            TableAchievement pAchieve = new TableAchievement();

            pAchieve.nAchievementId = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pAchieve.nProgress = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pAchieve.byGetReward = msg[nIndex++];

            m_listItem.Add(pAchieve);
        }
        return nIndex;
    }
}

public class CMsgAchievementFresh : CGameMessage
{
    public UInt16 m_wCount;
    public TableAchievement ti;
    public CMsgAchievementFresh()
    {
        confirmRev = false;
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_ACHIEVEMENT_FRESH;
        ti = new TableAchievement();
    }
    /// <summary>
    /// There is no count field: the single record follows the id directly, 11 bytes in total.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        // ti is replaced with a new object on each call, so a reference taken from an earlier
        // parse keeps its old values.
        ti = new TableAchievement();
        ti.nAchievementId = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        ti.nProgress = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;

        ti.byGetReward = msg[nIndex++];

        return nIndex;
    }
}

public class CMsgRankRes : CGameMessage
{
    public List<RankInfo> rankInfoList;
    /// <summary>
    /// Serves both as the cap on the decoded name length and as the fixed width the cursor skips.
    /// </summary>
    ushort MAX_RoleName_SUB = 64;
    public CMsgRankRes()
    {
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_ADD_NEW_POINT_RANK_RES;
        rankInfoList = new List<RankInfo>();
    }
    /// <summary>
    /// Each record is 8 + 64 + 4 + 4 = 80 bytes: role id, name block, points and rank. The count is
    /// a local and is not kept.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int index = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, index);
        index += 2;

        ushort num = BitConverter.ToUInt16(msg, index);
        index += 2;

        for (ushort i = 0; i < num; i++)
        {
            RankInfo rankInfo = new RankInfo();
            rankInfo.roleId = BitConverter.ToUInt64(msg, index);
            index += 8;

            // Only the measured part of the name is decoded, capped at 64, while the cursor always
            // moves the full 64.
            int len = Math.Min(MsgTools.GetStringLength(msg, index), MAX_RoleName_SUB);
            rankInfo.roleName = Encoding.UTF8.GetString(msg, index, len);
            index += MAX_RoleName_SUB;

            rankInfo.rankPoint = BitConverter.ToInt32(msg, index);
            index += 4;

            rankInfo.rank = BitConverter.ToInt32(msg, index);
            index += 4;

            rankInfoList.Add(rankInfo);
        }
        return index;
    }
}

public class CMsgZombieManualInfo : CGameMessage
{
    public UInt16 wCount;
    public bool hasNew;
    public List<ZombieIdInfo> nZombiedIdsList;
    public CMsgZombieManualInfo()
    {
        confirmRev = false;
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_ZOMBIE_MANUAL_INFO;
        nZombiedIdsList = new List<ZombieIdInfo>();
    }
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        wCount = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        // A single flag byte sits between the count and the records, and any nonzero value reads
        // as true.
        hasNew = msg[nIndex++] > 0;

        for (ushort i = 0; i < wCount; i++)
        {
            ZombieIdInfo info = new ZombieIdInfo();
            info.zombied = BitConverter.ToInt16(msg, nIndex);
            nIndex += 4;

            nZombiedIdsList.Add(info);
        }
        return nIndex;
    }
}

public class CMsgUnlockZombieManual : CGameMessage
{
    public UInt16 wCount;
    public List<int> nZombiedIds;
    public CMsgUnlockZombieManual()
    {
        m_wMsgId = ((ushort)GameDefine.MsgID_ZombieManual_Req.REQ_UNLOCK_MANUAL);
        needResponse = false;
    }
    /// <summary>
    /// nZombiedIds is not created by the constructor, so it must be assigned before this call. The
    /// method writes the id, the list count as a ushort, then each id as 4 bytes, so 3 ids give
    /// MSG_HEAD_SIZE + 2 + 2 + 12 bytes.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int nIndex;
        byte[] arr;

        nIndex = CGameMessage.MSG_HEAD_SIZE;

        arr = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(arr, 0, msg, nIndex, arr.Length);
        nIndex += 2;

        // wCount is refreshed from the list on every build, overwriting any earlier value.
        wCount = (ushort)nZombiedIds.Count;
        arr = BitConverter.GetBytes(wCount);
        Buffer.BlockCopy(arr, 0, msg, nIndex, arr.Length);
        nIndex += 2;

        for (int i = 0; i < wCount; i++)
        {
            arr = BitConverter.GetBytes(nZombiedIds[i]);
            Buffer.BlockCopy(arr, 0, msg, nIndex, arr.Length);
            nIndex += 4;
        }
        // The total length, header included, is written into the first 4 bytes last, once the body
        // length is known.
        arr = BitConverter.GetBytes(nIndex);
        Buffer.BlockCopy(arr, 0, msg, 0, arr.Length);

        return nIndex;
    }
}

public class CMsgFightPlanetInfo : CGameMessage
{
    public ushort m_wCount;
    public List<TableFightPlane> m_listItem;
    public CMsgFightPlanetInfo()
    {
        confirmRev = false;
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_FIGHT_PLANET_INFO;
        m_listItem = new List<TableFightPlane>();
    }
    /// <summary>
    /// Each record is 10 bytes: an int id, a 2-byte level and an int oil value, appended to
    /// m_listItem.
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
            TableFightPlane pString = new TableFightPlane();

            pString.nId = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            pString.wLevel = BitConverter.ToUInt16(msg, nIndex);
            nIndex += 2;

            pString.nOil = BitConverter.ToInt32(msg, nIndex);
            nIndex += 4;

            m_listItem.Add(pString);
        }

        return nIndex;
    }
}

public class CMsgUpgradePlanRes : CGameMessage
{
    public ushort wResult;
    public CMsgUpgradePlanRes()
    {
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_ACHIEVEMENT_UPGRADE_PLAN_RES;
    }
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex;
        nIndex = 0;

        m_wMsgId = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        wResult = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        return nIndex;
    }
}

public class CMsgMilitaryActionInfo : CGameMessage
{
    public byte m_byIsApply;
    public byte m_byStatus;
    public int m_nRemainSecond;
    public byte m_byGetAward;
    public CMsgMilitaryActionInfo()
    {
        confirmRev = false;
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_MILITARY_ACTION_INFO;
    }
    /// <summary>
    /// The message is always 9 bytes: id, two flag bytes, a 4-byte remaining-seconds int and an
    /// award byte.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex;

        nIndex = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, nIndex);
        nIndex += 2;

        m_byIsApply = msg[nIndex++];
        m_byStatus = msg[nIndex++];
        m_nRemainSecond = BitConverter.ToInt32(msg, nIndex);
        nIndex += 4;
        m_byGetAward = msg[nIndex++];
        return nIndex;
    }
}

public class CMsgMAGroupInfo : CGameMessage
{
    public List<MARankInfo> MilitaryrankInfoList;
    public UInt16 m_wCount;
    UInt16 MAX_MilRoleName_SUB = 64;
    public CMsgMAGroupInfo()
    {
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_MILITARY_INFO_RES;
        MilitaryrankInfoList = new List<MARankInfo>();
    }
    /// <summary>
    /// Each record is 84 bytes: role id, a 64-byte name, a kill count and an 8-byte sign time.
    /// Unlike CMsgRankRes, the name is decoded whole, so its padding stays in the string.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int index = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, index);
        index += 2;

        m_wCount = BitConverter.ToUInt16(msg, index);
        index += 2;

        for (UInt16 i = 0; i < m_wCount; i++)
        {
            MARankInfo militaryrankInfo = new MARankInfo();
            militaryrankInfo.roleId = BitConverter.ToUInt64(msg, index);
            index += 8;

            militaryrankInfo.roleName = Encoding.UTF8.GetString(msg, index, MAX_MilRoleName_SUB);
            index += MAX_MilRoleName_SUB;

            militaryrankInfo.nKillNum = BitConverter.ToInt32(msg, index);
            index += 4;

            militaryrankInfo.tmSignTime = BitConverter.ToInt64(msg, index);
            index += 8;

            MilitaryrankInfoList.Add(militaryrankInfo);
        }
        return index;
    }
}

public class CMsgGetMARewardRes : CGameMessage
{
    public byte byResult;
    public CMsgGetMARewardRes()
    {
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_GET_MILITARY_SCORE_RES;
    }
    /// <summary>
    /// The reply is 3 bytes: the id, then one result byte.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int index = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, index);
        index += 2;

        byResult = msg[index++];

        return index;
    }
}
public class CMsgDeleteRoleRes : CGameMessage
{
    public byte byResult;
    public CMsgDeleteRoleRes()
    {
        m_wMsgId = (ushort)GameDefine.MsgID_Server.MSG_S2C_DELETE_ROLL_RES;
    }
    /// <summary>
    /// Same 3-byte shape as CMsgGetMARewardRes.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int index = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, index);
        index += 2;

        byResult = msg[index++];

        return index;
    }
}

public class CLoginChatReq : CGameMessage
{
    public UInt16 m_wPlatform;
    public UInt16 m_wServerId;
    /// <summary>
    /// This 64-byte block is sent as it is; SetPlatformUid fills its start.
    /// </summary>
    public byte[] m_szPlatformUId;  // char[64]
    public CLoginChatReq()
    {
        m_wMsgId = (ushort)MSGID_ENUM_TYPE.C2CS_LOGIN_REQ;
        m_wPlatform = 0;
        m_wServerId = 0;
        needResponse = false;
        m_szPlatformUId = new byte[64];
    }
    /// <summary>
    /// The body is id, platform, server id and the full 64-byte uid block, so the packet is
    /// MSG_HEAD_SIZE + 70 bytes.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int index;
        byte[] arr;
        index = CGameMessage.MSG_HEAD_SIZE;
        arr = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(arr, 0, msg, index, arr.Length);
        index += 2;
        arr = BitConverter.GetBytes(m_wPlatform);
        Buffer.BlockCopy(arr, 0, msg, index, arr.Length);
        index += 2;
        arr = BitConverter.GetBytes(m_wServerId);
        Buffer.BlockCopy(arr, 0, msg, index, arr.Length);
        index += 2;
        Buffer.BlockCopy(m_szPlatformUId, 0, msg, index, m_szPlatformUId.Length);
        index += m_szPlatformUId.Length;
        arr = BitConverter.GetBytes(index);
        Buffer.BlockCopy(arr, 0, msg, 0, arr.Length);
        return index;
    }
    public void SetPlatform(UInt16 wPlatform)
    {
        m_wPlatform = wPlatform;
    }
    public void SetServerId(UInt16 wServerId)
    {
        m_wServerId = wServerId;
    }
    public void SetPlatformUid(byte[] arrPlatformUid)
    {
        int nSize = arrPlatformUid.Length;
        // At most 63 bytes are copied, so index 63 is never written here. A 70-byte uid copies 63,
        // and a 10-byte uid copies 10 and leaves the rest of the block as it was.
        if (nSize >= 64)
            nSize = 63;
        Array.Copy(arrPlatformUid, m_szPlatformUId, nSize);
    }
};
public class CFastLoginChatReq : CGameMessage
{
    public UInt64 m_ddRoleId;
    public CFastLoginChatReq()
    {
        m_wMsgId = (ushort)MSGID_ENUM_TYPE.C2CS_FAST_LOGIN_REQ;
        m_ddRoleId = 0;
        needResponse = false;
    }
    /// <summary>
    /// The packet is MSG_HEAD_SIZE + 10 bytes: the id and the 8-byte role id.
    /// </summary>
    public override int GetPacketBytes(byte[] msg, int offset = 0)
    {
        int index;
        byte[] arr;
        index = CGameMessage.MSG_HEAD_SIZE;
        arr = BitConverter.GetBytes(m_wMsgId);
        Buffer.BlockCopy(arr, 0, msg, index, arr.Length);
        index += 2;

        arr = BitConverter.GetBytes(m_ddRoleId);
        Buffer.BlockCopy(arr, 0, msg, index, arr.Length);
        index += 8;

        arr = BitConverter.GetBytes(index);
        Buffer.BlockCopy(arr, 0, msg, 0, arr.Length);
        return index;
    }
    /// <summary>
    /// Reads the same id and role id from a buffer that starts at the id, with no header in front,
    /// and returns 10.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int index = 0;
        m_wMsgId = BitConverter.ToUInt16(msg, index);
        index += 2;
        m_ddRoleId = BitConverter.ToUInt64(msg, index);
        index += 8;
        return index;
    }
    public void SetRoleId(UInt64 ddRoleId)
    {
        m_ddRoleId = ddRoleId;
    }
};
