/*
 * Lays out the client's game messages as fixed binary records. Classes that send fill a
 * caller-supplied byte array through GetPacketBytes, and classes that receive fill their fields
 * from a received array through ParseBytes. Each GetPacketBytes here skips the first
 * CGameMessage.MSG_HEAD_SIZE bytes, writes the message id and fields after them, then stores the
 * final write position as a 4-byte int at offset 0, so the total size is known only after
 * everything else is written. Each ParseBytes here reads the message id at index 0, then the
 * fields in wire order, and returns how many bytes it consumed. Numbers go through BitConverter in
 * the host's byte order, and variable parts are sent as a count or byte length followed by that
 * many entries.
 */
using System;
using System.Collections.Generic;
using System.Text;

// 资源点采集开始返回
public class CMsgResPointGatherRes : CGameMessage
{
	public int m_nResult;				// 采集成功
	public int m_nResPointId;			// 资源点iD
	/// <summary>
	/// The five mercenary slots are separate fields, so the wire record carries five ids whatever
	/// dispatch count m_nPeopleNum reports.
	/// </summary>
	public int m_nMercId1;				// 采集佣兵1
	public int m_nMercId2;				// 采集佣兵2
	public int m_nMercId3;				// 采集佣兵3
	public int m_nMercId4;				// 采集佣兵4
	public int m_nMercId5;				// 采集佣兵5
	public int m_nPeopleNum;			// 派遣人数
	public long m_lStartGatherTime;		// 采集开始时间
	public int m_nGatherTime;			// 采集所需时间

	public CMsgResPointGatherRes()
	{
		m_wMsgId			= (ushort)MSGID_ENUM_TYPE.GS2C_RESPOINT_GATHER_RES;
		m_nResult			= 0;
		m_nResPointId		= 0;
		m_nMercId1			= 0;
		m_nMercId2			= 0;
		m_nMercId3			= 0;
		m_nMercId4			= 0;
		m_nMercId5			= 0;
		m_nPeopleNum		= 0;
		m_lStartGatherTime	= 0;
		m_nGatherTime		= 0;
	}
	
	/// <summary>
	/// Reads every field at a fixed position from index 0 in declaration order: 2 + 8×4 + 8 + 4 =
	/// 46 bytes. That is the value returned, so msg must hold at least 46 bytes or BitConverter
	/// throws.
	/// </summary>
	public override int ParseBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		
		m_wMsgId			= BitConverter.ToUInt16(msg, nIndex);					nIndex += 2;
		m_nResult			= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		m_nResPointId		= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		m_nMercId1			= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		m_nMercId2			= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		m_nMercId3			= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		m_nMercId4			= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		m_nMercId5			= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		m_nPeopleNum		= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		// The start time is the only 8-byte field here; moving or resizing any field shifts every
		// offset after it.
		m_lStartGatherTime	= BitConverter.ToInt64(msg, nIndex);					nIndex += 8;
		m_nGatherTime		= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		
		return nIndex;
	}
}

// 资源点采集完成请求
public class CMsgResPointGatherCompleteReq : CGameMessage
{
	public int m_nResPointId;

	/// <summary>
	/// The constructor does not set this field, so it keeps the C# default of 0 and is sent as zero
	/// unless the caller assigns it.
	/// </summary>
	public ushort m_wBuyOil;		// 采集时为保证佣兵饱食度不下降而购买的油量

	public CMsgResPointGatherCompleteReq()
	{
		m_wMsgId		= (ushort)MSGID_ENUM_TYPE.C2GS_RESPOINT_GATHER_COMPLETE_REQ;
		m_nResPointId	= 0;
	}
	
	/// <summary>
	/// The body after the header is 8 bytes: a 2-byte id, a 4-byte point id and a 2-byte oil
	/// amount. With a head size of H, the stored and returned length is H + 8.
	/// </summary>
	public override int GetPacketBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		byte[] byBytes = null;

		nIndex = CGameMessage.MSG_HEAD_SIZE;
		byBytes = BitConverter.GetBytes(m_wMsgId);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;
				
		byBytes = BitConverter.GetBytes(m_nResPointId);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 4;
				
		byBytes = BitConverter.GetBytes(m_wBuyOil);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;

		// This must come last because the length is the final value of nIndex. It lands in the
		// header area at offset 0 and counts the header itself.
		byBytes = BitConverter.GetBytes(nIndex);
		System.Buffer.BlockCopy(byBytes, 0, msg, 0, byBytes.Length);
		
		return nIndex;
	}
}

// 资源点采集完成返回
public class CMsgResPointGatherCompleteRes : CGameMessage
{
	public int m_nResult;															// 采集成功
	public int m_nResPointId;														// 资源点ID
	/// <summary>
	/// ParseBytes fills this with exactly five records. The list is created only in the
	/// constructor, so parsing twice into one instance appends rather than replaces.
	/// </summary>
	public List<GatheredHero> m_listHero;											// 佣兵采集情况
	public int m_nPeopleNum;														// 派遣人数
	public long m_lStartGatherTime;													// 采集开始时间
	public int m_nGatherTime;														// 采集所需时间
	public int m_nOil;																// 采集到的油量
	public int m_nGatherVal;														// 当前采集速度
	public ushort m_wCount;															// 采集到的物品数量
	public List<DropItem> m_listItem;												// 采集到的物品

	public CMsgResPointGatherCompleteRes()
	{
		m_wMsgId			= (ushort)MSGID_ENUM_TYPE.GS2C_RESPOINT_GATHER_COMPLETE_RES;
		m_nResult			= 0;
		m_nResPointId		= 0;
		m_listHero			= new List<GatheredHero>();
		m_nPeopleNum		= 0;
		m_lStartGatherTime	= 0;
		m_nGatherTime		= 0;
		m_nOil				= 0;
		m_nGatherVal		= 0;
		m_wCount			= 0;
		m_listItem			= new List<DropItem>();
	}
	
	/// <summary>
	/// Layout: 10 bytes of id, result and point id; five 32-byte hero records; 26 bytes of totals
	/// ending in the 2-byte item count; then 8 bytes per item. For example, three items give 10 +
	/// 160 + 26 + 24 = 220 returned.
	/// </summary>
	public override int ParseBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		
		m_wMsgId			= BitConverter.ToUInt16(msg, nIndex);										nIndex += 2;
		m_nResult			= BitConverter.ToInt32(msg, nIndex);										nIndex += 4;
		m_nResPointId		= BitConverter.ToInt32(msg, nIndex);										nIndex += 4;
		// Five hero records are read regardless of m_nPeopleNum, which arrives after them. Each
		// record is 4 + 2 + 2 + 5×4 + 4 = 32 bytes.
		for(int i = 0; i < 5; i++)
		{
			GatheredHero gatheredHero	= new GatheredHero();
			gatheredHero.nMercId		= BitConverter.ToInt32(msg, nIndex);								nIndex += 4;
			gatheredHero.wBullion		= BitConverter.ToUInt16(msg, nIndex);								nIndex += 2;
			gatheredHero.wCount			= BitConverter.ToUInt16(msg, nIndex);								nIndex += 2;
			gatheredHero.m_listCollection = new List<uint>();
			// Each hero carries five 4-byte collection slots, also fixed in number rather than
			// taken from wCount.
			for(int j = 0; j < 5; j++)
			{
				uint dwCollection = BitConverter.ToUInt32(msg, nIndex);										nIndex += 4;
				gatheredHero.m_listCollection.Add(dwCollection);
			}
			gatheredHero.nMoney			= BitConverter.ToInt32(msg, nIndex);								nIndex += 4;
			m_listHero.Add(gatheredHero);
		}
		m_nPeopleNum		= BitConverter.ToInt32(msg, nIndex);										nIndex += 4;
		m_lStartGatherTime	= BitConverter.ToInt64(msg, nIndex);										nIndex += 8;
		m_nGatherTime		= BitConverter.ToInt32(msg, nIndex);										nIndex += 4;
		m_nOil				= BitConverter.ToInt32(msg, nIndex);										nIndex += 4;
		m_nGatherVal		= BitConverter.ToInt32(msg, nIndex);										nIndex += 4;
		m_wCount			= BitConverter.ToUInt16(msg, nIndex);										nIndex += 2;
		// m_wCount alone bounds this loop. A zero count leaves m_listItem empty and ends the
		// message at byte 196.
		for(int i = 0; i < (int)m_wCount; i++)
		{
			DropItem TempItem	= new DropItem();
			TempItem.nItemType	= BitConverter.ToInt32(msg, nIndex);										nIndex += 4;
			TempItem.nItemNum	= BitConverter.ToInt32(msg, nIndex);										nIndex += 4;
			m_listItem.Add(TempItem);
		}
		return nIndex;
	}
}

// 派遣人数
public class CMsgDrivePeople : CGameMessage
{
	public int m_nPeopleCount;	// 派遣人数

	public CMsgDrivePeople()
	{
		m_wMsgId		= (ushort)MSGID_ENUM_TYPE.C2GS_DRIVE_PEOPLE_REQ;
		m_nPeopleCount	= 0;
	}

	/// <summary>
	/// Both methods share a 6-byte body: a 2-byte id and a 4-byte count. GetPacketBytes places it
	/// after the header and returns MSG_HEAD_SIZE + 6. ParseBytes expects the body at index 0 and
	/// returns 6.
	/// </summary>
	public override int GetPacketBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		byte[] byBytes = null;

		nIndex = CGameMessage.MSG_HEAD_SIZE;
		byBytes = BitConverter.GetBytes(m_wMsgId);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;
		
		byBytes = BitConverter.GetBytes(m_nPeopleCount);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 4;
		
		byBytes = BitConverter.GetBytes(nIndex);
		System.Buffer.BlockCopy(byBytes, 0, msg, 0, byBytes.Length);
		
		return nIndex;
	}
	
	public override int ParseBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		
		m_wMsgId		= BitConverter.ToUInt16(msg, nIndex);					nIndex += 2;
		m_nPeopleCount	= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		
		return nIndex;
	}
}

// 设置饥饿值
public class CMsgSetHungryVal : CGameMessage
{
	/// <summary>
	/// The field is a float despite its prefix. It travels as a 4-byte IEEE 754 single in both
	/// directions.
	/// </summary>
	public float m_nHungryVal;	// 饥饿值

	public CMsgSetHungryVal()
	{
		m_wMsgId		= (ushort)MSGID_ENUM_TYPE.GS2C_SET_HUNGRY_VAL;
		m_nHungryVal	= 0;
	}
	
	public override int GetPacketBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		byte[] byBytes = null;

		nIndex = CGameMessage.MSG_HEAD_SIZE;
		byBytes = BitConverter.GetBytes(m_wMsgId);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;

		// BitConverter.GetBytes on a float yields 4 bytes, matching the fixed step below and the
		// ToSingle read in ParseBytes.
		byBytes = BitConverter.GetBytes(m_nHungryVal);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 4;
		
		byBytes = BitConverter.GetBytes(nIndex);
		System.Buffer.BlockCopy(byBytes, 0, msg, 0, byBytes.Length);
		
		return nIndex;
	}
	
	public override int ParseBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		
		m_wMsgId		= BitConverter.ToUInt16(msg, nIndex);					nIndex += 2;
		m_nHungryVal	= BitConverter.ToSingle(msg, nIndex);			nIndex += 4;
		
		return nIndex;
	}
}

// 发送玩家昵称
public class CMsgSetName : CGameMessage
{
	public string m_sName;

	public CMsgSetName()
	{
		m_wMsgId	= (ushort)MSGID_ENUM_TYPE.C2GS_SET_NAME_REQ;
		m_sName     = string.Empty;
	}
	
	/// <summary>
	/// The name is sent as a 2-byte byte count followed by the raw UTF-8 bytes, with no terminator.
	/// The packet length is H + 4 + that count, so an empty name gives H + 4.
	/// </summary>
	public override int GetPacketBytes(byte[] msg, int offset = 0)
	{
		int				nIndex  = 0;
		byte[] 			byBytes = null;
		ushort 			wLen = 0;

		nIndex = CGameMessage.MSG_HEAD_SIZE;
		byBytes = BitConverter.GetBytes(m_wMsgId);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;

		// The prefix counts encoded bytes, not characters. "Ann" gives 3, while a name of two CJK
		// characters gives 6.
		byBytes = Encoding.UTF8.GetBytes(m_sName);
		wLen = (ushort)byBytes.Length;
		// byBytes is reused for the 2-byte prefix, so the name is encoded again below before its
		// bytes are copied.
		byBytes = BitConverter.GetBytes(wLen);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;
		byBytes = Encoding.UTF8.GetBytes(m_sName);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += byBytes.Length;
		
		byBytes = BitConverter.GetBytes(nIndex);
		System.Buffer.BlockCopy(byBytes, 0, msg, 0, byBytes.Length);
		
		return nIndex;
	}
}

// 设置玩家昵称返回
public class CMsgSetNameRes : CGameMessage
{
	public int		m_nResult;	// 设置结果
	public string	m_sName;	// 玩家设置的昵称

	public CMsgSetNameRes()
	{
		m_wMsgId		= (ushort)MSGID_ENUM_TYPE.GS2C_SET_NAME_RES;
		m_nResult		= 0;
		m_sName			= string.Empty;
	}
	
	public override int ParseBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		
		m_wMsgId		= BitConverter.ToUInt16(msg, nIndex);					nIndex += 2;
		m_nResult		= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		// The name is decoded from exactly wLen UTF-8 bytes. With a zero length, m_sName keeps its
		// earlier value (string.Empty on a fresh instance) and 8 is returned.
		ushort wLen		= BitConverter.ToUInt16(msg, nIndex);					nIndex += 2;
		if(wLen > 0)
		{
			m_sName		= Encoding.UTF8.GetString(msg, nIndex, wLen);			nIndex += wLen;
		}
		
		return nIndex;
	}
}

// 使用道具请求
public class CMsgUseItemReq : CGameMessage
{
	public int	m_nID;		// 道具类型
	/// <summary>
	/// This is an int and is written as 4 bytes, so the request body is 2 + 4 + 4 = 10 bytes,
	/// unlike the 2-byte count in CMsgBuyItemReq.
	/// </summary>
	public int	m_wCount;	// 使用道具数量

	public CMsgUseItemReq()
	{
		m_wMsgId		= (ushort)MSGID_ENUM_TYPE.C2GS_USE_ITEMS_REQ;
		m_nID			= 0;
		m_wCount		= 0;
	}
	
	public override int GetPacketBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		byte[] byBytes = null;

		nIndex = CGameMessage.MSG_HEAD_SIZE;
		byBytes = BitConverter.GetBytes(m_wMsgId);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;
		
		byBytes = BitConverter.GetBytes(m_nID);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 4;
		
		byBytes = BitConverter.GetBytes(m_wCount);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 4;
		
		byBytes = BitConverter.GetBytes(nIndex);
		System.Buffer.BlockCopy(byBytes, 0, msg, 0, byBytes.Length);
		
		return nIndex;
	}
}

// 使用道具返回
public class CMsgUseItemRes : CGameMessage
{
	public int				m_nResult;		// 服务端记录时的记录结果
	public int				m_nItemType;	// 道具类型
	public ushort			m_wItemCount;	// 道具数量
	/// <summary>
	/// This is the number of 8-byte DropItem records that follow in the message, separate from
	/// m_wItemCount.
	/// </summary>
	public ushort			m_wCount;
	public List<DropItem>	m_listItem;

	public CMsgUseItemRes()
	{
		m_wMsgId		= (ushort)MSGID_ENUM_TYPE.GS2C_USE_ITEMS_RES;
		m_nResult		= 0;
		m_nItemType		= 0;
		m_wItemCount	= 0;
		m_wCount		= 0;
		m_listItem		= new List<DropItem>();
	}
	
	/// <summary>
	/// The fixed part is 2 + 4 + 4 + 2 + 2 = 14 bytes, followed by 8 bytes per item. For example,
	/// two items return 30.
	/// </summary>
	public override int ParseBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		
		m_wMsgId		= BitConverter.ToUInt16(msg, nIndex);					nIndex += 2;
		m_nResult		= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		m_nItemType		= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		m_wItemCount	= BitConverter.ToUInt16(msg, nIndex);					nIndex += 2;
		m_wCount		= BitConverter.ToUInt16(msg, nIndex);					nIndex += 2;
		// The list is appended to, not cleared, so each parse should use a fresh instance.
		for(ushort i = 0; i < m_wCount; i++)
		{
			DropItem TempItem = new DropItem();
			TempItem.nItemType = BitConverter.ToInt32(msg, nIndex);				nIndex += 4;
			TempItem.nItemNum  = BitConverter.ToInt32(msg, nIndex);				nIndex += 4;
			m_listItem.Add(TempItem);
		}
		
		return nIndex;
	}
}

// 购买道具请求
public class CMsgBuyItemReq : CGameMessage
{
	public int m_nID;	// 购买道具类型
	public ushort m_wCount;	// 购买道具数量

	public CMsgBuyItemReq()
	{
		m_wMsgId		= (ushort)MSGID_ENUM_TYPE.C2GS_BUY_ITEMS_REQ;
		m_nID			= 0;
		m_wCount		= 0;
	}
	
	/// <summary>
	/// The body is a 2-byte id, a 4-byte item type and a 2-byte count, giving a stored length of H
	/// + 8.
	/// </summary>
	public override int GetPacketBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		byte[] byBytes = null;

		nIndex = CGameMessage.MSG_HEAD_SIZE;
		byBytes = BitConverter.GetBytes(m_wMsgId);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;
		
		byBytes = BitConverter.GetBytes(m_nID);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 4;
		
		byBytes = BitConverter.GetBytes(m_wCount);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;
		
		byBytes = BitConverter.GetBytes(nIndex);
		System.Buffer.BlockCopy(byBytes, 0, msg, 0, byBytes.Length);
		
		return nIndex;
	}
}

// 购买道具返回
public class CMsgBuyItemRes : CGameMessage
{
	public int m_nResult;		// 服务端记录时的记录结果
	public int m_nID;		// 购买道具类型
	public ushort m_wCount;		// 购买道具数量

	public CMsgBuyItemRes()
	{
		m_wMsgId		= (ushort)MSGID_ENUM_TYPE.GS2C_BUY_ITEMS_RES;
		m_nResult		= 0;
		m_nID			= 0;
		m_wCount		= 0;
	}
	
	/// <summary>
	/// The fixed layout totals 12 bytes: 2 + 4 + 4 + 2.
	/// </summary>
	public override int ParseBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		
		m_wMsgId		= BitConverter.ToUInt16(msg, nIndex);					nIndex += 2;
		m_nResult		= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		m_nID			= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;
		m_wCount		= BitConverter.ToUInt16(msg, nIndex);					nIndex += 2;
		
		return nIndex;
	}
}

// 客户端数据返回
public class CMsgClientResponseData : CGameMessage
{
	public int		m_nReslut;
	public ushort	m_wLen;
	public byte[]	m_szData = null;

	public CMsgClientResponseData()
	{
		// Sets the base class's confirmRev flag to false, as CMsgBattleStartRes also does.
		confirmRev		= false;
		m_wMsgId		= (ushort)MSGID_ENUM_TYPE.GS2C_ROLE_INFO_RES;
		m_wLen			= 0;
		m_szData		= null;
	}
	
	public override int ParseBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		
		m_wMsgId		= BitConverter.ToUInt16(msg, nIndex);					nIndex += 2;	// 消息Id
		m_nReslut		= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;	// 结果
		m_wLen			= BitConverter.ToUInt16(msg, nIndex);					nIndex += 2;	// 长度
		// The payload is copied into a new array as raw bytes without interpretation. When m_wLen
		// is 0, m_szData stays null, so readers must check for null. The return is 8 + m_wLen.
		if(m_wLen > 0) {
			m_szData	= new byte[m_wLen];
			System.Buffer.BlockCopy(msg, nIndex, m_szData, 0, m_wLen);
			nIndex		+= m_wLen;
		}
		
		return nIndex;
	}
}

// 佣兵离开通知
public class CMsgDeleteMercenary : CGameMessage
{
    public int m_nMercenaryId;

    public CMsgDeleteMercenary()
    {
        m_wMsgId		= (ushort)MSGID_ENUM_TYPE.GS2C_DELETE_MERCENARY;
        m_nMercenaryId	= 0;
    }

    /// <summary>
    /// The layout is a 2-byte id plus a 4-byte mercenary id, 6 bytes in all.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex = 0;

        m_wMsgId		= BitConverter.ToUInt16(msg, nIndex);				nIndex += 2;
        m_nMercenaryId	= BitConverter.ToInt32(msg, nIndex);				nIndex += 4;

        return nIndex;
    }
}

// 佣兵信息
public class CMsgMercenaryInfo : CGameMessage
{
	public TableMercenary m_Mercenary;

    public CMsgMercenaryInfo()
    {
        m_wMsgId		= (ushort)MSGID_ENUM_TYPE.GS2C_MERCENARY_INFO;
		m_Mercenary		= new TableMercenary();
    }

    /// <summary>
    /// The fixed portion totals 145 bytes, counting both string lengths, and the two UTF-8 strings
    /// follow. The single byClue byte puts every later field at an odd offset, so this order must
    /// match the server byte for byte.
    /// </summary>
    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex = 0;

		m_wMsgId		= BitConverter.ToUInt16(msg, nIndex);					nIndex += 2;	// 消息Id
		m_Mercenary.nMercenaryID	= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 佣兵类型
		m_Mercenary.nExp			= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 经验
		m_Mercenary.nBodyLevel		= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 急救
		m_Mercenary.nHP				= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 体力
		m_Mercenary.tmStartHeadShotTrainTime	= BitConverter.ToInt64(msg, nIndex);	nIndex += 8;	// 开始爆头训练时间
		m_Mercenary.nWeaponMasterExp= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 武器精通训练经验
		m_Mercenary.nHeadShotLv		= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 爆头等级
		m_Mercenary.nWeaponId		= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 使用的武器
		m_Mercenary.nLevel			= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 等级
		m_Mercenary.tmDeathTime		= BitConverter.ToInt64(msg, nIndex);		nIndex += 8;	// 死亡时间
		m_Mercenary.nEmotionId		= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 佣兵情绪ID
		m_Mercenary.tmEmotionStartTime = BitConverter.ToInt64(msg, nIndex);		nIndex += 8;	// 佣兵情绪开始时间
		m_Mercenary.nKeepOnTime		= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 在线挂机时间
		m_Mercenary.dwStatus		= BitConverter.ToUInt32(msg, nIndex);		nIndex += 4;	// 状态
		// This reads one raw byte and advances the index by one, unlike the BitConverter reads
		// around it.
		m_Mercenary.byClue			= msg[nIndex++];	// 佣兵线索
		m_Mercenary.lMoney			= BitConverter.ToInt64(msg, nIndex);		nIndex += 8;	// 豪金
		m_Mercenary.dwBullion		= BitConverter.ToUInt32(msg, nIndex);		nIndex += 4;	// 金条
		// wCollCount is stored but does not bound the loop below; five 4-byte slots are read in
		// every case.
		m_Mercenary.wCollCount		= BitConverter.ToUInt16(msg, nIndex);		nIndex += 2;	// 收集的奇珍异宝数量
		m_Mercenary.m_listCollection= new List<uint>();
		for(int i = 0; i < 5; i++) {
		m_Mercenary.m_listCollection.Add(BitConverter.ToUInt32(msg, nIndex));	nIndex += 4;	// 奇珍异宝物品
		}
		m_Mercenary.nKillZombie		= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 杀死僵尸数量
		m_Mercenary.nMaxShot		= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 一次爆掉僵尸数量
		m_Mercenary.nShotHead		= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 爆头僵尸数量
		m_Mercenary.nUseSpecialSkill= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 使用技能打死僵尸数量
		m_Mercenary.nDying			= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 头晕数量
		m_Mercenary.nBattleNum		= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 参战数量
		m_Mercenary.nGatherNum		= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 参与采集数量
		m_Mercenary.nFindCollection	= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 获得的奇珍异宝数量
		m_Mercenary.nGamblingWin	= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;	// 赌博赢回的物品
		// Both string lengths come before both strings, so the weapon bytes start at 145 and the
		// emotion bytes at 145 + wWeapLen. For example, lengths 10 and 4 return 159.
		ushort wWeapLen				= BitConverter.ToUInt16(msg, nIndex);		nIndex += 2;	// 使用武器数据长度
		ushort wEmotionLen			= BitConverter.ToUInt16(msg, nIndex);		nIndex += 2;	// 情绪数据长度
		// A zero length skips the decode, leaving the field as the new TableMercenary had it.
		if(wWeapLen > 0)
		{
			m_Mercenary.sUsedWeapId = Encoding.UTF8.GetString(msg, nIndex, wWeapLen);		nIndex += wWeapLen;
		}
		if(wEmotionLen > 0)
		{
			m_Mercenary.sEmotionData= Encoding.UTF8.GetString(msg, nIndex, wEmotionLen);	nIndex += wEmotionLen;
		}

        return nIndex;
    }
}

// 线索变更
public class CMsgMercenaryClueInfo : CGameMessage
{
	public int nMercenaryId;
	/// <summary>
	/// The constructor sets neither field, so both stay 0 until ParseBytes reads the 10-byte
	/// layout.
	/// </summary>
	public int nActivedCluesNum;

    public CMsgMercenaryClueInfo()
    {
        m_wMsgId		= (ushort)MSGID_ENUM_TYPE.GS2C_MERCENARY_CLUE_INFO;
    }

    public override int ParseBytes(byte[] msg, int offset = 0)
    {
        int nIndex = 0;

        m_wMsgId			= BitConverter.ToUInt16(msg, nIndex);				nIndex += 2;	// 消息Id
        nMercenaryId		= BitConverter.ToInt32(msg, nIndex);				nIndex += 4;	// 佣兵ID
		nActivedCluesNum	= BitConverter.ToInt32(msg, nIndex);				nIndex += 4;	// 激活线索的数量

        return nIndex;
    }
}


/// <summary>
/// Sends a formation index followed by every entry of m_Formation as 4-byte ints. The constructor
/// clears needResponse. With the default five-entry array the packet is H + 2 + 2 + 20 = H + 24
/// bytes, and an array of another length changes that size to match.
/// </summary>
public class CMsgSetFormation : CGameMessage
{
	public int[] m_Formation;
	/// <summary>
	/// The constructor does not set this field, so it is sent as 0 unless assigned.
	/// </summary>
	public ushort wIndex;

	public CMsgSetFormation()
	{
		needResponse	= false;
		m_wMsgId		= (ushort)MSGID_ENUM_TYPE.C2GS_SET_FORMATION;
		m_Formation		= new int[5];
	}
	
	public override int GetPacketBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		byte[] byBytes = null;

		nIndex = CGameMessage.MSG_HEAD_SIZE;
		byBytes = BitConverter.GetBytes(m_wMsgId);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;
		
		byBytes = BitConverter.GetBytes(wIndex);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;

		// The loop covers the array's actual Length, so the wire count follows whatever array is
		// assigned, not a fixed five.
		for(int i = 0; i < m_Formation.Length; i++)
		{
			byBytes = BitConverter.GetBytes(m_Formation[i]);
			System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
			nIndex += 4;
		}

		byBytes = BitConverter.GetBytes(nIndex);
		System.Buffer.BlockCopy(byBytes, 0, msg, 0, byBytes.Length);
		
		return nIndex;
	}
}

/// <summary>
/// Sends a one-byte type, which defaults to 1 in the constructor, and a 4-byte resource point id,
/// giving a stored length of H + 7.
/// </summary>
public class CMsgBattleStart : CGameMessage
{
	public byte  byType;
	public int	 nRespointID;

	public CMsgBattleStart()
	{
		m_wMsgId		= (ushort)MSGID_ENUM_TYPE.C2GS_BATTLE_START_REQ;
		byType			= 1;
	}

	public override int GetPacketBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		byte[] byBytes = null;

		nIndex = CGameMessage.MSG_HEAD_SIZE;
		byBytes = BitConverter.GetBytes(m_wMsgId);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;

		// The type is written as a raw byte with a post-increment, so nRespointID starts one byte
		// after the id, at MSG_HEAD_SIZE + 3.
		msg[nIndex++] = byType;

		byBytes = BitConverter.GetBytes(nRespointID);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 4;

		byBytes = BitConverter.GetBytes(nIndex);
		System.Buffer.BlockCopy(byBytes, 0, msg, 0, byBytes.Length);
		
		return nIndex;
	}
}

/// <summary>
/// Receives a 2-byte id and a 4-byte result; ParseBytes returns 6.
/// </summary>
public class CMsgBattleStartRes : CGameMessage
{
	public int	m_nResult;		// 消费结果(0成功)

	public CMsgBattleStartRes()
	{
		confirmRev = false;
		m_wMsgId		= (ushort)MSGID_ENUM_TYPE.GS2C_BATTLE_START_RES;
	}
	
	public override int ParseBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		
		m_wMsgId		= BitConverter.ToUInt16(msg, nIndex);					nIndex += 2;	// 消息Id
		m_nResult		= BitConverter.ToInt32(msg, nIndex);					nIndex += 4;	// 消耗结果
		
		return nIndex;
	}
	
}

public class CMsgBattleMonsterInfo : CGameMessage
{
	public ushort m_wGroupCount;
	public List<BattleGroupMonsterInfo> m_listBattleGroupMonsterInfo;

	public ushort wDropCount;
	/// <summary>
	/// Holds one inner list per drop group, in wire order, filled after all monster groups are
	/// read.
	/// </summary>
	public List<List<DropItem>> glennDrops;

	public CMsgBattleMonsterInfo()
	{
		m_wMsgId		= (ushort)MSGID_ENUM_TYPE.GS2C_BATTLE_MONSTER_INFO;
		m_wGroupCount	= 0;
		wDropCount		= 0;

		m_listBattleGroupMonsterInfo = new List<BattleGroupMonsterInfo>();
		glennDrops = new List<List<DropItem>>();
	}
	
	/// <summary>
	/// Both counts are read before any group data, so the drop lists can only be found after
	/// walking every group and monster. Each group adds 6 bytes plus its monsters. For example, one
	/// group of two monsters, the first dropping one item, spans 6 + 6 + (14 + 8) + 14 = 48 bytes
	/// before the drop lists.
	/// </summary>
	public override int ParseBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		m_wMsgId		= BitConverter.ToUInt16(msg, nIndex);				nIndex += 2;	// 消息Id
		m_wGroupCount	= BitConverter.ToUInt16(msg, nIndex);				nIndex += 2;	// 组个数
		wDropCount		= BitConverter.ToUInt16(msg, nIndex);				nIndex += 2;	// 掉落物品组个数

		BattleGroupMonsterInfo	TempGroupInfo;
		BattleMonsterInfo		TempInfo;
		DropItem				TempItem;
		for(ushort i = 0; i < m_wGroupCount; i++)
		{
			TempGroupInfo = new BattleGroupMonsterInfo();
			TempGroupInfo.wGroup			= BitConverter.ToUInt16(msg, nIndex);	nIndex += 2;	// 所在组
			TempGroupInfo.wPreTime			= BitConverter.ToUInt16(msg, nIndex);	nIndex += 2;	// 攻击倒计时
			TempGroupInfo.wMonsterCount		= BitConverter.ToUInt16(msg, nIndex);	nIndex += 2;	// 怪物数量
			TempGroupInfo.listMonster		= new List<BattleMonsterInfo>();
			// Each monster record is 2 + 2 + 4 + 4 + 1 + 1 = 14 fixed bytes plus 8 bytes per
			// dropped item.
			for(ushort v = 0; v < TempGroupInfo.wMonsterCount; v++)
			{
				TempInfo					= new BattleMonsterInfo();
				TempInfo.wNo				= BitConverter.ToUInt16(msg, nIndex);	nIndex += 2;	// 怪物序号
				TempInfo.wTime				= BitConverter.ToUInt16(msg, nIndex);	nIndex += 2;	// 怪物攻击倒计时
				TempInfo.nMonsterId			= BitConverter.ToInt32(msg, nIndex);	nIndex += 4;	// 怪物ID
				TempInfo.fXPos				= BitConverter.ToSingle(msg, nIndex);	nIndex += 4;	// 出现的位置
				TempInfo.byLine				= msg[nIndex++];						// 所在线路
				// The item count is a single byte, so one monster carries at most 255 drop
				// entries.
				TempInfo.byItemCount		= msg[nIndex++];						// 掉落物品数量
				TempInfo.listItem			= new List<DropItem>();
				for(byte j = 0; j < TempInfo.byItemCount; j++)
				{
					TempItem = new DropItem();
					TempItem.nItemType	= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;
					TempItem.nItemNum	= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;
					TempInfo.listItem.Add(TempItem);
				}
				TempGroupInfo.listMonster.Add(TempInfo);
			}
			m_listBattleGroupMonsterInfo.Add(TempGroupInfo);
		}

		int nDropCountInList = 0;
		// Each drop list is a 2-byte count followed by 8 bytes per item. For example, wDropCount 2
		// with counts 1 and 0 adds 2 + 8 + 2 = 12 bytes.
		for(ushort i = 0; i < wDropCount; i++){
			nDropCountInList = BitConverter.ToUInt16(msg, nIndex);				nIndex += 2;	// 掉落物品数量
			List<DropItem> TempList = new List<DropItem>();
			for(byte j = 0; j < nDropCountInList; j++)
			{
				TempItem = new DropItem();
				TempItem.nItemType	= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;
				TempItem.nItemNum	= BitConverter.ToInt32(msg, nIndex);		nIndex += 4;
				TempList.Add(TempItem);
			}
			glennDrops.Add(TempList);
		}

		return nIndex;
	}
}

public class CMsgBattleResultReq : CGameMessage
{
	public int nResPointID;				// 战斗的资源点ID（当要重置条件时，一定要通过此ID来判断）
	/// <summary>
	/// This is a short and is written as 2 bytes.
	/// </summary>
	public short m_byWin;
	public int	m_Bullets;
	public int	nBattlePoint;
	public ushort wDropCount;
	public int nCallPlane;
	public ushort m_wMonsterGroupCount;
	public List<BattleMonsterResultInfo>	m_listMonsterInfo;
	public ushort m_wMercenaryCount;	// 佣兵数量
	public List<FightedMercenary>			m_listMercenary;	// 佣兵数据

	public CMsgBattleResultReq()
	{
		m_wMsgId				= (ushort)MSGID_ENUM_TYPE.C2GS_BATTLE_RESULT_REQ;
		m_byWin					= 0;
		m_Bullets				= 0;
		wDropCount				= 0;
		m_wMonsterGroupCount	= 0;
		m_listMonsterInfo		= new List<BattleMonsterResultInfo>();
		m_wMercenaryCount		= 0;
		m_listMercenary			= new List<FightedMercenary>();
	}

	/// <summary>
	/// The fixed part is H + 26 bytes: id 2, point id 4, win 2, bullets 4, battle points 4, drop
	/// count 2, call plane 4, group count 2 and mercenary count 2. Group records and mercenary
	/// records follow, in that order.
	/// </summary>
	public override int GetPacketBytes(byte[] msg, int offset = 0)
	{
		int nIndex = 0;
		byte[] byBytes = null;

		nIndex = CGameMessage.MSG_HEAD_SIZE;
		byBytes = BitConverter.GetBytes(m_wMsgId);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;
		
		byBytes = BitConverter.GetBytes(nResPointID);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 4;
		
		byBytes = BitConverter.GetBytes(m_byWin);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;
		
		byBytes = BitConverter.GetBytes(m_Bullets);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 4;
		
		byBytes = BitConverter.GetBytes(nBattlePoint);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 4;

		// wDropCount is not derived from any list here; it is sent as the caller set it.
		byBytes = BitConverter.GetBytes(wDropCount);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;

		byBytes = BitConverter.GetBytes(nCallPlane);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 4;

		// The group count is recomputed from the list, replacing any value set earlier. A null
		// list sends 0 groups.
		if(m_listMonsterInfo != null) {
			m_wMonsterGroupCount = (ushort)m_listMonsterInfo.Count;
		} else {
			m_wMonsterGroupCount = 0;
		}
		byBytes = BitConverter.GetBytes(m_wMonsterGroupCount);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;

		// The mercenary count is likewise recomputed from m_listMercenary, so it always matches
		// the records written below.
		m_wMercenaryCount = (ushort)m_listMercenary.Count;
		byBytes = BitConverter.GetBytes(m_wMercenaryCount);
		System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
		nIndex += 2;
		
		// Each group writes a 2-byte id, a 2-byte count, then szMonsterStatus verbatim with no
		// length prefix. A null status writes nothing after those 4 bytes.
		if(m_listMonsterInfo != null && m_listMonsterInfo.Count > 0) {
			foreach(BattleMonsterResultInfo btInfo in m_listMonsterInfo) {

				byBytes = BitConverter.GetBytes(btInfo.wGroupId);
				System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
				nIndex += 2;

				byBytes = BitConverter.GetBytes(btInfo.wMonsterCount);
				System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
				nIndex += 2;

				if(btInfo.szMonsterStatus != null) {
					System.Buffer.BlockCopy(btInfo.szMonsterStatus, 0, msg, nIndex, btInfo.szMonsterStatus.Length);
					nIndex += btInfo.szMonsterStatus.Length;
				}
			}
		}
		// Each mercenary writes ten 4-byte ints (40 bytes), then a 1-byte emotion count and that
		// many raw bytes.
		foreach(FightedMercenary btMer in m_listMercenary)
		{
			byBytes = BitConverter.GetBytes(btMer.m_nId);
			System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
			nIndex += 4;

			byBytes = BitConverter.GetBytes(btMer.m_nExp);
			System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
			nIndex += 4;

			byBytes = BitConverter.GetBytes(btMer.m_nHp);
			System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
			nIndex += 4;

			byBytes = BitConverter.GetBytes(btMer.m_nEmotionID);
			System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
			nIndex += 4;

			byBytes = BitConverter.GetBytes(btMer.nKillZombie);
			System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
			nIndex += 4;

			byBytes = BitConverter.GetBytes(btMer.nMaxShot);
			System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
			nIndex += 4;

			byBytes = BitConverter.GetBytes(btMer.nShotHead);
			System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
			nIndex += 4;

			byBytes = BitConverter.GetBytes(btMer.nUseSpecialSkill);
			System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
			nIndex += 4;

			byBytes = BitConverter.GetBytes(btMer.nGamblingWin);
			System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
			nIndex += 4;

			byBytes = BitConverter.GetBytes(btMer.nEmotionNum);
			System.Buffer.BlockCopy(byBytes, 0, msg, nIndex, byBytes.Length);
			nIndex += 4;

			// A null m_addedEmotion sends a count of 0 and no emotion bytes.
			msg[nIndex++] = (byte)(btMer.m_addedEmotion != null ? btMer.m_addedEmotion.Length : 0);
			if(btMer.m_addedEmotion != null && btMer.m_addedEmotion.Length > 0)
			{
				System.Buffer.BlockCopy(btMer.m_addedEmotion, 0, msg, nIndex, btMer.m_addedEmotion.Length);
				nIndex += btMer.m_addedEmotion.Length;
			}
		}

		// Worked total: one group with a 3-byte status and one mercenary with 2 emotion bytes
		// gives H + 26 + (4 + 3) + (40 + 1 + 2) = H + 76.
		byBytes = BitConverter.GetBytes(nIndex);
		System.Buffer.BlockCopy(byBytes, 0, msg, 0, byBytes.Length);
		
		return nIndex;
	}
}
