using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Message IDs are shared with the servers, so values are fixed by the protocol; renumbering or
/// reusing one breaks decoding. Values are not in order, so scan the whole enum for duplicates
/// before adding one.
/// </summary>
internal enum MSGID_ENUM_TYPE
{
	//-----------------------------C2LS 请求--------------------------------------------
	MSGID_UNKNOWN = 0,
	/// <summary>
	/// Client requests use low values; server replies and pushes start at 0x4000, so the two ranges
	/// must not overlap.
	/// </summary>
	C2LS_SERVER_LIST_REQ = 1,		//请求服务器列表
    //---------------------C2GS 请求------------------------
    C2GS_LOGIN_REQ = 2,             //登陆请求
    C2GS_FAST_LOGIN_REQ = 3,        //快速登陆请求
    C2GS_CREATE_ROLE_REQ = 4,       //创建角色请求
    C2GS_SALE_ITEMS_REQ = 5,        //出售物品请求
    C2GS_STRENGTHEN_WEAPON_REQ = 6, //强化武器请求
    C2GS_REFORM_WEAPON_REQ = 7,     //改造武器请求
    C2GS_WEAPON_MASTER_REQ = 8,     //武器精通请求
    C2GS_BODY_LV_REQ = 9,           //体表等级请求
    C2GS_HEAD_SHOT_REQ = 10,         //爆头练习请求
    C2GS_HEAD_SHOT_COMPLETE_REQ=11, //爆头练习完成请求
    C2GS_ACTIVE_CLUE_REQ = 12,      //已经派出去的佣兵找到线索请求
    C2GS_RESCUE_MERCENARY_REQ = 13, //营救佣兵请求
    C2GS_RESPOINT_UPGRADE_REQ = 14, //资源点升级请求
    C2GS_RESPOINT_UPGRADE_COMPLETE_REQ = 15,//资源点立即完成升级请求
    C2GS_RESPOINT_TRAIN_REQ = 16,           //训练佣兵请求
    C2GS_RESPOINT_TRAIN_COMPLETE_REQ = 17,  //资源点训练佣兵立即完成请求
    C2GS_RESPOINT_RECOVER_REQ = 18,         //佣兵恢复请求
    C2GS_RESPOINT_RECOVER_COMPLETE_REQ = 19,//立即恢复完成请求
    /// <summary>
    /// The list skips 20, and later skips 42 to 47 and 49 to 52; keep those numbers unused unless
    /// the server assigns them.
    /// </summary>
    C2GS_RESPOINT_GATHER_REQ = 21,      //资源收集请求
    C2GS_RESPOINT_GATHER_COMPLETE_REQ = 22,//立即完成资源收集请求
    C2GS_DRIVE_PEOPLE_REQ = 23,             //驱逐居民
    C2GS_BATTLE_RESULT_REQ = 24,            //战斗结果请求
    C2GS_SET_NAME_REQ = 25,                 //设置名称请求
    C2GS_USE_ITEMS_REQ = 26,                 //使用物品请求
    C2GS_BUY_ITEMS_REQ = 27,               //购买物品请求
    C2GS_SET_FORMATION = 28,               //设置阵型
    C2GS_BATTLE_START_REQ = 29,             //战斗开始请求
    C2GS_DIG_OIL_WELL_REQ = 30,               //开始开采油井
    C2GS_GIVE_UP_OIL_WELL_REQ = 31,             //放弃开采油井
    C2GS_COMPLETE_OIL_WELL_REQ = 32,            //完成开采油井请求
    C2GS_OIL_WELL_TIPS = 33,                    //油井提示
    C2GS_BATTLE_PLANE_INFO = 34,        //战机战斗信息
    C2GS_ACTIVE_MAP_PIECE = 35,         //激活残缺地图
    C2GS_MAP_FALL_BY_DEADTIDE = 36,     //死潮中随机刷出来的地图区域
    C2GS_DEADTIDE_DONE = 37,            //死潮任务完成,可用于转移资产
    C2GS_DEADTIDE_SET_REFUGE = 38,      //设置死潮避难点
    C2GS_DEADTIDE_TEST = 39,            //死潮系统测试
    C2GS_DEADTIDE_START_TEST = 40,      //开始进行死潮系统测试
    C2GS_DEADTIDE_GET_STATE = 41,       //获取死潮状态信息
    C2GS_UNLIMITED_RESET = 48,          //重置问题模式
    C2GS_UPDATE_GUIDE_MAIN = 64,        //更新主线引导
    C2GS_UPDATE_GUIDE_SUB = 65,         //更新支线引导

    /// <summary>
    /// Placed after 64 and 65 but numbered 53; position in the enum has no effect, only the value
    /// is sent.
    /// </summary>
    C2GS_HANDLE_RANDOM_EVENT = 53,      //处理随机事件
    C2GS_BUY_COLLECTION = 70,           //购买资料库
    C2GS_GAMBLING_MONEY = 80,           //赌博
    C2GS_UPDATE_RADIO = 85,             //检查更新广播
    C2GS_UPDATE_IGNORERADIO = 86,       //忽略广播
    C2GS_ACHIEVEMENT_GET_REWARD = 90,   //成就领取奖励

    C2GS_ACHIEVEMENT_UPDATE_PROGRESS = 91,//根据循环成就 更新成就点

    C2GS_RANK_REQ = 96,                 //请求获取排名数据
    C2GS_TRADE_REQ = 101,               //请求交易

    /// <summary>
    /// 0x1FFF is 8191, far above the other requests but still below the 0x4000 reply range.
    /// </summary>
    C2GS_DELETE_ROLE = 0x1FFF,              //删除角色请求
    C2GS_UNLOCK_ZOMBIE_MANUAL = 106,		//解锁僵尸图鉴
    C2GS_SET_CURRENT_FORMATION = 109,      //选择当前阵型

    C2GS_UPDATE_PLANE_OIL = 112,			//加油

	C2GS_UPGRADE_PLANE = 113,			//改造飞机

	C2GS_MILITARY_ACTION_SIGN = 117,      //军事行动报名
    C2GS_GET_MA_GROUP_REQ = 118,        //军事行动分组信息请求
    C2GS_GET_MA_REWARD = 119,       //军事行动领取奖励

    C2GS_GM_REQ = 122,      //GM

    C2GS_CHAT_P2P = 128,        //点对点聊天

    C2GS_CHAT_MILITARY_ACTION = 129,  //军事行动聊天

    C2GS_CHAT_RECORD_REQ = 130,         //请求聊天记录

    C2GS_GET_BATTLE_RANK_MY = 131,      //请求获取自己的战力排行榜

    C2GS_GET_BATTLE_RANK_TOP = 132,     //请求获取战力排行榜

    /// <summary>
    /// First message sent after connecting; later exchanges depend on the key returned, so it must
    /// precede login.
    /// </summary>
    C2GS_CONNECT_REQ = 133, //客户端发给服务器的首个协议，服务器回应反外挂和账号注册时获取共用的csaeskey

    /// <summary>
    /// Sent after the public key arrives in GS2C_RETURN_RSA_PUBLIC_KEY; the AES key is encrypted
    /// with that RSA key.
    /// </summary>
    C2GS_SEND_AES_KEY = 134,//客户端回应aes加密key rsa公钥加密

    C2GS_ORDER_REQ = 135,   //客户端发起的 生成订单号请求

	C2GS_BIND_ACCOUNT = 136,	//绑定账号,客户端发送绑定账号信息.

    C2GS_GET_RESPOINT_FOOD_REQ = 137,   //资源点领取粮食

    C2GS_READ_ZOMBIE_MANUAL = 138,  //阅读僵尸手册自动解锁

    C2GS_SIGN_REQ = 139,            //签到请求

    C2GS_SIGN_MISSING_REQ = 140,    //补签请求

    C2GS_GOOGLE_ORDER_REQ = 141,    //Google Play 订单请求

    C2GS_EXCHANGE_CODE_REQ = 142,   //兑换码请求

    /// <summary>
    /// Prefixed CSGS rather than C2GS but still a game-server request; the name is part of the code
    /// and must be kept as written.
    /// </summary>
    CSGS_IOS_ORDER_REQ = 143,       //iOS 订单请求

    //--------------------- 服务器统一返回 ------------------
    S2C_MESSAGE_RESPONSE = 0x4000,          //通用的返回消息
    //-----------LS2C 通知--------------------
    LS2C_SERVER_LIST_RES = 0x4001,          //服务器列表信息
    //--------------GS2C 通知--------------
    GS2C_LOGIN_RES = 0x4002,                //登陆返回
    GS2C_FAST_LOGIN_RES = 0x4003,           //快速登陆返回
    GS2C_CREATE_ROLE_RES = 0x4004,          //创建角色返回
    GS2C_ROLE_BASIC_INFO = 0x4005,          //角色基本信息
    GS2C_ROLE_FORMATION_INFO = 0x4006,      //角色阵型信息
    GS2C_ROLE_BAG_INFO = 0x4007,            //角色背包信息
    GS2C_ROLE_MERCENARY_INFO = 0x4008,      //角色佣兵信息
    GS2C_ROLE_RESOURCE_POINT_INFO = 0x4009, //角色拥有的资源点信息
    GS2C_SERVER_TIME = 0x400A,              //服务器时间
    GS2C_SALE_ITEMS_RES = 0x400B,           //出售物品返回
    GS2C_FRESH_ITEMS = 0x400C,              //刷新背包中的一个物品
    GS2C_STRENGTHEN_WEAPON_RES = 0x400D,    //强化武器返回
    GS2C_REFORM_WEAPON_RES = 0x400E,        //改造武器返回
    GS2C_WEAPON_MASTER_RES = 0x400F,        //武器精通返回
    GS2C_BODY_LV_RES = 0x4010,              //体表等级返回
    GS2C_HEAD_SHOT_RES = 0x4011,             //爆头练习返回
    GS2C_HEAD_SHOT_COMPELETE_RES = 0x4012,  //爆头练习完成返回
    GS2C_ACTIVE_CLUE_RES = 0x4013,          //已经派出去的佣兵找到线索返回
    GS2C_NEW_MERCNEARY_RES = 0x4014,        //新增佣兵返回
    GS2C_RESCUE_MERCENARY_RES = 0x4015,     //营救佣兵返回
    GS2C_RESPOINT_UPGRADE_RES = 0x4016,     //资源点升级返回
    GS2C_RESPOINT_UPGRADE_COMPLETE_RES = 0x4017,//立即完成资源点升返回
    GS2C_RESPOINT_TRAIN_RES = 0x4018,       //资源点训练佣兵返回
    GS2C_RESPOINT_TRAIN_COMPLETE_RES = 0x4019,  //资源点训练完成返回
    GS2C_RESPOINT_RECOVER_RES = 0x401A,         //佣兵恢复返回
    GS2C_RESPOINT_RECOVER_COMPLETE_RES = 0x401B,//立即恢复完成返回
    GS2C_RESPOINT_GATHER_RES = 0x401C,          //资源收集返回
    GS2C_RESPOINT_GATHER_COMPLETE_RES = 0x401D, //立即资源收集完成返回
    GS2C_SET_HUNGRY_VAL = 0x401E,               //饥饿度
    GS2C_DRIVE_PEOPLE_RES = 0x401F,             //驱逐居民返回
    GS2C_BATTLE_RESULT_RES = 0x4020,            //战斗结果返回
    GS2C_SET_NAME_RES = 0x4021,                 //设置名称返回
    GS2C_USE_ITEMS_RES = 0x4022,                //使用物品返回
    GS2C_BUY_ITEMS_RES = 0x4023,                //购买物品返回
    GS2C_ROLE_INFO_RES = 0x4024,               //角色信息
    GS2C_DELETE_MERCENARY = 0x4025,            //角色删除佣兵
    GS2C_EMOTION_RES = 0x4026,                 //返回佣兵心情信息
    GS2C_MERCENARY_INFO = 0x4027,              //佣兵信息主动推送
    GS2C_RESOURCE_POINT_INFO = 0x4028,         //资源点信息主动推送
    GS2C_MERCENARY_CLUE_INFO = 0x4029,         //佣兵线索信息主动推送
    GS2C_BATTLE_START_RES = 0x402A,            //战斗开始返回
    /// <summary>
    /// 0x402B, 0x4030 and 0x4040 to 0x4044 are unassigned; do not fill them without matching server
    /// values.
    /// </summary>
    GS2C_OIL_WELL_FRESH = 0x402C,             //刷新出现一个油井
    GS2C_DIG_OIL_WELL_RES = 0x402D,           //开始开采油井返回
    GS2C_GIVE_UP_OIL_WELL_RES = 0x402E,         //放弃开采油井返回
    GS2C_OIL_WELL_COMPLETE_RES = 0x402F,        //完成开采油井返回
    GS2C_OIL_WELL_TIPS = 0x4031,                //油井提示返回
    GS2C_OIL_WELL_INFO = 0x4032,                //通知油井状态
    GS2C_DEAD_TIDE_INFO = 0x4033,               //死潮信息
    GS2C_UNLIMITED_INFO = 0x4034,               //无尽模式
    GS2C_BATTLE_MONSTER_INFO = 0x4035,          //战斗中僵尸信息
    GS2C_BATTLE_PLANE_INFO = 0x4036,        //战斗中战机信息
    GS2C_RES_POINT_CHANGE_STATUS = 0x4037,      //通知客户端资源点状态被修改
    GS2C_MERCENARY_STATUS = 0x4038,  		//佣兵状态,佣兵相关表有修改的时候调用.
    GS2C_ACTIVE_MAP_PIECE_RES = 0x4039,     //激活残缺地图返回
    GS2C_FRESH_UNLIMITED_MODE = 0x403A,  //刷新无尽模式
    GS2C_FRESH_OIL_WELL = 0x403B,       //刷新油井信息
    GS2C_FRESH_DEAD_TIDE = 0x403C,      //刷新死潮信息
    GS2C_FRESH_OILWELL_STATUS = 0x403D, //通知客户端油井有随机事件发生
    GS2C_DEADTIDE_DONE_RES = 0x403E,    //死潮任务完成返回
    GS2C_DEADTIDE_SET_REFUGE_RES = 0x403F,  //设置死潮避难点返回
    GS2C_FRESH_RANDOM_EVENT = 0x4045,   //刷新随机事件
    GS2C_HANDLE_RANDOM_EVENT_RES = 0x4046,   //处理随机事件
    GS2C_HANDLE_RANDOM_EVENT_ITEM = 0x4047,   //处理随机事件获得的物资
    GS2C_GUIDE_INFO = 0x4050,           //通知客户端引导
    GS2C_UPDATE_GUIDE_MAIN_RES = 0x4051,//更新主线引导返回

    GS2C_COLLECTION_INFO = 0x4055,     //通知客户端资料
    GS2C_BUY_COLLECTION_RES = 0x4056,   //购买资料返回

    GS2C_RADIO_INFO = 0x405A,       //通知客户端正在播放的广播信息
    GS2C_RADIO_IGNORE = 0x405B,     //设置忽略广播

    GS2C_ACHIEVEMENT_INFO = 0x4060,     //通知客户端成就信息
    GS2C_ACHIEVEMENT_REFRESH = 0x4061,  //刷新成就信息
    GS2C_ACHIEVEMENT_GET_REWARD_RES = 0x4062,//成就领取奖励返回
    GS2C_RANK_RES = 0x4068,                 //请求获取排名数据返回
    GS2C_TRADE_RES = 0x406D,            //请求交易返回

    GS2C_ZOMBIE_MANUAL_INFO = 0x4070,		//返回僵尸信息

    GS2C_FIGHT_PLANE_INFO = 0x4073,         //返回关于战机的信息

    GS2C_UPGRADE_PLANE_RES = 0x4074,		//改造飞机返回

    GS2C_MILITARY_ACTION_INFO = 0x4078,      //军事行动信息

    GS2C_GET_MA_GROUP_RES = 0x4079,      //获得军事行动分组信息

    /// <summary>
    /// 0x4080 follows 0x4079 as a hex value, so 0x407A to 0x407F are left free.
    /// </summary>
    GS2C_GET_MA_REWARD_RES = 0x4080,      //获得军事行动奖励返回

    GS2C_GM_RES = 0x4085,      //GM的返回消息

    GS2C_ACCOUNT_INFO = 0x4086, 	// 账号信息

    GS2C_ITEM_PKG_INFO = 0x4087,        //物资包信息

    GS2C_ITEM_PKG_ONE = 0x4088,         //单条物资包通知

    GS2C_REFRESH_CHAT = 0x408D,        //刷新聊天室

    GS2C_MY_P2P_CHAT_INFO = 0x408E,     //自己聊天信息

    GS2C_OTHER_P2P_CHAT_INFO = 0x408F,  //对方聊天信息

    GS2C_MA_CHAT_INFO = 0x4090, 		//军事行动聊天信息

    GS2C_CHAT_P2P_RES = 0x4091, 		//点对点聊天返回

    GS2C_BATTLE_RANK_MY = 0x4092,      //获得战力排行榜自己的信息

    GS2C_BATTLE_RANK_TOP = 0x4093,      //获得战力排行榜Top50的信息

    GS2C_REFRESH_BATTLE_RANK = 0x4094, //刷新战力排行榜

    GS2C_DELETE_ROLE_RES = 0x4095,      //删除角色返回

    GS2C_RETURN_RSA_PUBLIC_KEY = 0x4096,//返回rsa公钥给客户端

    GS2C_ORDER_RES = 0x4097,    //生成订单号返回

	GS2C_BIND_ACCOUNT_RES = 0x4098,	//绑定账号返回

	GS2C_LOGOUT = 0x4099,			//登出返回

    GS2C_GIFT_BAG_INFO = 0x409A,     //礼包信息

    GS2C_FRESH_RESPOINT_FOOD = 0x409B,       //刷新资源点食物status

    GS2C_NOTICE_INFO = 0x409C,      //公告信息

    GS2C_SIGN_RES = 0x409D,         //签到返回

    GS2C_SIGN_MISSING_RES = 0x409E, //补签返回

    GS2C_GOOGLE_ORDER_RES = 0x40A0, //Google Play 订单返回

    GS2C_EXCHANGE_CODE_RES = 0x40A1,    //兑换码返回

    GS2C_IOS_ORDER_RES = 0x40A2,    //iOS 订单返回

    //----------------GS2C 服务器返回的金币银币子物品类型信息-----------------
    GS2C_ROLE_BASIC_OIL = 0x5000,           //添加或者减少油量信息
    GS2C_ROLE_BASIC_MONEY = 0x5001,         //添加或者减少银币信息
    GS2C_ROLE_BASIC_BULLET = 0x5002,        //添加或者减少弹药信息
    GS2C_ROLE_BASIC_FOOD = 0x5003,          //添加或者减少粮食信息
    GS2C_ROLE_BASIC_MONEY_BULLET = 0x5004,  //子物品类型:银币 + 弹药
    GS2C_ROLE_BASIC_MONEY_FOOD = 0x5005,    //物品类型:银币 + 粮食
    GS2C_ROLE_BASIC_BULLET_FOOD = 0x5006,   //物品类型:弹药 + 粮食
    GS2C_ROLE_BASIC_MONEY_BULLET_FOOD = 0x5007,//物品类型:银币 + 弹药 + 粮食

    //---------------通用的返回 0x7FFF----------------
    GS2C_ILLEGUAL_MSG = 0x7FFF,            //非法消息

    /// <summary>
    /// 0xF002 is 61442, above the signed short range, so IDs must be read as unsigned 16-bit
    /// values.
    /// </summary>
    MSGID_HEART_BEAT = 0xF002,  //发一个心跳包，服务器收到后会返回相应信息
    /// <summary>
    /// 65535 is the largest unsigned 16-bit ID; no value in this enum may exceed it.
    /// </summary>
    MSGID_MAX = 0xFFFF,		//第一个short的最大值65535

	//-------------------- CS-------------------
	//-----------C2CS
	C2CS_LOGIN_REQ = 0xD401,//客户端登陆服连接cs请求
	C2CS_FAST_LOGIN_REQ = 0xD402, //客户端快速连接cs请求
	C2CS_MA_CHAT_REQ = 0xD403,	//军事行动聊天请求
	//------------CS2C
	CS2C_LOGIN_RES = 0xD501,//登陆服返回连接cs
	CS2C_FAST_LOGIN_RES = 0xD502, //快速登陆返回
	CS2C_REFRESH_MA_CHAT = 0xD503,	//刷新军事行动聊天室
	CS2C_MA_CHAT_RES = 0xD504,	//军事行动聊天返回

};

/// <summary>
/// Pack = 1 removes padding, so this record is exactly 8 bytes; field order and width must match
/// the server layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TableItem
{
    public int nItemType;           //物品的id
    public int nItemNum;          //物品的数量
}

//服务器发给客户端的数据结构
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct  TableResourceItem
{
    /// <summary>
    /// Pack = 1 has no effect on how the string field is sent; any variable-length data has to be
    /// read by hand.
    /// </summary>
    public  int nItemID;          //我方资源物品的物品id【油,弹药,粮食,银币】 
    public int nResPointId;
    public byte nType;            
    public string szName;
};

/// <summary>
/// Has no StructLayout because the item list has variable length and must be filled field by field.
/// </summary>
public struct _tagTableGiftBag
{
    public int nId;
    public string szName;
    public int nRemainTime;
    public int nPayId;
    public List<_tagTableItem> Item;
}

public struct _tagTableItem
{
    public int nItemType;
    public int nItemNum;
}

/// <summary>
/// 用于服务器发给客户端有关油井信息的结点
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct OilWellRecored
{
    /// <summary>
    /// Packed size is 6 bytes, a 4-byte depth followed by a 2-byte oil amount with no padding.
    /// </summary>
    public int nDepth;
    public ushort wOil;
}

/// <summary>
/// 服务器发送给客户端死潮数据的状态
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TableDeadTide
{
    /// <summary>
    /// The first two fields are single bytes, so bySafeTime can only hold 0 to 255.
    /// </summary>
    public byte byStatus;                   //死朝发生状态
    public byte bySafeTime;                 //剩余多久进入安全时段
    public ushort wWarningTime;             //进入安全时段倒计时
    /// <summary>
    /// Int64 timestamp; reading it as 32 bits would misplace every field after it.
    /// </summary>
    public Int64 tmBase;                    //死朝坍缩时刻
    public int nRefugeId;                   //安全岛在活地图里面的id
    public bool bWillFall;                   //死潮试验场是否真的下落
    /// <summary>
    /// A variable-length list, so the fixed-size packed layout stops before this field.
    /// </summary>
    public List<Vector2> listPath;           //死潮护士初图要出现的地方
}

/// <summary>
/// 无尽模式
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TableUnlimitedMode
{
    public int nCurrentKill;    //本次杀敌数
    public int nRecentKill;     //最近一次杀数
    public int nBestKill;       //无尽杀敌数历史最高纪录
    public int nPrePlayerKill;  //前一位玩家的杀敌纪录（临时数据）
    public int nStageID;        //杀敌一共多少波数    
    /// <summary>
    /// Named as a float but declared int; keep it 4 bytes to match the server.
    /// </summary>
    public int fParam;          //游戏难度
    public Int64 tmStartSafeTime;   //安全时间起始时间
    public int nSafeTime;           //安全时间长短(s)
    public int nVictoryCount;       //胜利数
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TableMercenary
{
    public int nMercenaryID;        //配置表佣兵id
    public int nExp;                //状态修改
    public int nBodyLevel;          //体表等级
    public int nHP;                 //生命值
    public string sUsedWeapId;      //使用的武器列表
    public Int64 tmStartHeadShotTrainTime;      //开始爆头练习时间
    public int nWeaponMasterExp;//当前武器的经验值
    public int nHeadShotLv;     //爆头练习等级
    public int nWeaponId;       //武器类型
    public int nLevel;          //等级
    public Int64 tmDeathTime;   //死亡时间  
    public string sEmotionData; //佣兵心情 
    public int nEmotionId;      //表情id
    public Int64 tmEmotionStartTime;   //表情开始时间
    public int nKeepOnTime;
    /// <summary>
    /// Bits are defined by mercenary status elsewhere; the uint is kept whole rather than split
    /// into fields.
    /// </summary>
    public uint dwStatus;        //佣兵状态定义请查看佣兵定义
    public byte byClue;                 //线索

    public UInt32 dwBullion;             //赏金

    public UInt16 wCollCount;        //查看过该佣兵数
    /// <summary>
    /// Holds the collection IDs; wCollCount gives how many entries to expect.
    /// </summary>
    public List<UInt32> m_listCollection;

    //战绩
    public int nKillZombie;         //杀僵尸数目
    public int nMaxShot;            //最大杀伤数
    public int nShotHead;           //爆头数      
    public int nUseSpecialSkill;    //使用特技次数
    public int nDying;              //濒死次数  
    public int nBattleNum;          //作战次数  
    public int nGatherNum;          //收集次数
    public int nFindCollection;     //搜索资料
    public int nGamblingWin;        //赌博胜利次数
    public Int64 lMoney;              //赌博累计获得的钱币
}

/// <summary>
/// 服务器告诉客户端 战机信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TableFightPlane
{
    public int nId;    //战机id
    public UInt16 wLevel;  //战机等级
    public int nOil;   //战机油量
}

/// <summary>
/// 服务器收发信息时使用
/// </summary>
public struct PlanRemouldInfo
{
    public int Level;   //等级
    public int Atk;     //坠机时候对僵尸攻击力
    public int MaxOil;   //能够承载的最大油量
    public float ReadyTime; //最大冷却时间
}

/// <summary>
/// 服务器收发信息时使用
/// </summary>
public struct ZombieIdInfo
{
    public int zombied;
}

/// <summary>
/// 服务端下发的油井数据
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TableOilWell
{
    /// <summary>
    /// The four status bytes come first and pack into 4 bytes before nCurDepth.
    /// </summary>
    public byte byStatus;                   //油井状态
    public byte byDevelopeMode;             //开采模式
    public byte byIntervalLayer;            //夹层
    public byte byOilWellTip;               //油井提示
    public int nCurDepth;                   //当前深度
    public int nDestDepth;                  //目标深度
    public int nCurOil;                     //当前开采油量
    public int nLastOilStorage;             //上次开采量
    public int nFreshTime;                  //刷新时间
    public int nExploitTime;                //开始时间
    public Int64 tmStartTime;               //开始时间
    public int nMaxTotalOil;                //单次最大可采油量
    public Vector2 pos;                     //油井位置
    /// <summary>
    /// Count of entries in listRecored that follow it.
    /// </summary>
    public ushort wCount;                  
    public List<ushort> listRecored;        //油井开采记录
}
/// <summary>
/// 成就信息
/// </summary>

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TableAchievement
{
    public int nAchievementId;    // 成就的id
    public int nProgress;       //成就的进度 已经完成的个数  或者时间
    /// <summary>
    /// Only 1 and 0 are used: 1 means claimed, 0 means not yet claimed.
    /// </summary>
    public byte byGetReward;    //是否领取过奖励 1为已经领取  0为未领取过
}

public struct TableBasicRes
{
    //role_basic_res
    public int nOil;//effect
    public Int64 lMoney; //  effect
    public int nBullets; //effect
    public int nFood;   //effect
    /// <summary>
    /// Derived on the client, never received, so it must not be read from a message.
    /// </summary>
    public int nPeople; //居民数,不直接下发,根据资源点分布情况和据守军事要塞的居民数计算得到.
    /// <summary>
    /// Not stored by the client.
    /// </summary>
    public float fHungry;       //饥饿度   //客户端不需要保存
    public Int64 tmEnterGameTime;       //进入游戏的时间,
    public string strName;  //名字
    public int nMorale;     //士气点
    public ushort wCurFormationIndex;     //当前阵型索引

    public int nPlaneOil;			//战机油量

    public int nChatCount;        //聊天次数
    public Int64 tmChatTimePre;   //上一次聊天时间

    public int nBuyRewardBag;           //购买了奖励礼包数量
    public int nRewardBagTime;          //上一次购买奖励礼包时间

    /// <summary>
    /// Raw bytes; its length is not fixed here.
    /// </summary>
    public byte[] szSignRecord;         //签到记录
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TableFormation
{
    public int nPos1;
    public int nPos2;
    public int nPos3;
    public int nPos4;
    public int nPos5;
    public int nBattleID;     //战役Id

    //客户端需要保存.
    public byte byCryptType;  //加密类型
    public byte byCryptKey;   //加密key
}

public struct MercenaryMoney
{
    public int nMercenaryId;
    public Int64 llMoney;
}


[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TableCollection
{
    public int nCollectionId;
    public int nCollectionNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TableRadio
{
    public int nRadioId;     //广播的id
    public UInt16 wType;         //广播类型
    /// <summary>
    /// Entries already played are not sent to the client.
    /// </summary>
    public byte byIsNew;        //是否已经播放过 播放过的就不需要客户端下发

    //以下数据会记录广播开始时间 
    public Int64 nStartTime;     //广播剩余时间

    //以下数据为广播中需要包含的信息
    public UInt16 nDetailNum;         //广播中需要显示的个数
    public int[] arrDetailInfo;     //广播中需要显示的具体数据
    public string des;              //广播描述
    public string title;            //广播标题
}

/// <summary>
/// Error codes returned in server replies; 0 means success and 0xFFFF means a general failure.
/// </summary>
internal enum NET_ERROR_DEF
{
    MSG_SUCCESS = 0,
    MSG_FAILED = 0xFFFF,

    DB_SERVER_NOEXIST_ERROR = 1,

    ITEM_ERROR_NOT_EXIST = 0x102,    //物品不存在
    ITEM_ERROR_IS_NO_ENOUGH = 0x103, //物品不足
    ITEM_ERROR_NO_ITEM = 0x104,    //道具不够

    /// <summary>
    /// Codes are grouped by feature in the high byte: 0x02xx weapon strengthen, 0x03xx reform,
    /// 0x04xx master. The later decimal values continue this: 1281 is 0x0501.
    /// </summary>
    WEAPON_STRENGTH_NO_MERCENARY = 0x0201,//513,		//佣兵不存在
    WEAPON_STRENGTH_MAX_LEVEL = 0x0202,//514,		//已经满级了
    WEAPON_STRENGTH_ID_ERROR = 0x0203,//515,		//武器找不到啊
    WEAPON_STRENGTH_NO_ITEM = 0x0204,//516,		//武器存在，但是没钱
    WEAPON_STRENGTH_LOST = 0x0205, //517,           舍弃武器发生失败.

    WEAPON_REFORM_NO_MERCENARY = 0x0301,//769, //佣兵不存在
    WEAPON_REFORM_ID_ERROR = 0x0302,//770,      //武器不存在
    WEAPON_REFORM_NOT_EXE = 0x0303,//771,          //武器没有训练中
    WEAPON_REFORM_NO_CONFIG = 0x0304,//772,      //配置
    WEAPON_REFORM_NO_ITEM = 0x0305,//773,        //材料不够.   or 金币.

    WEAPON_MASTER_NO_CONFIG = 0x0401,       //武器不存在
    WEAPON_MASTER_NO_MERCENARY = 0x0402,    //佣兵不存在
    WEAPON_MASTER_NO_ITEM = 0x0403,         //材料不够

    BODY_LV_NO_CONFIG = 1281,                    //项目不存在
    BODY_LV_NO_MERCENARY = 1282,             //佣兵不存在
    BODY_LV_NO_ITEM = 1283,                  //材料不足

    HEAD_SHORT_TRAIN_NO_ITEM = 1537,
    HEAD_SHORT_TRAIN_NO_CONFIG = 1538,       //找不到配置
    HEAD_SHORT_TRAIN_MAX_LEVEL = 1539,      //已经满级了
    HEAD_SHORT_TRAIN_NO_MERCENARY = 1540,          //佣兵不存在
    HEAD_SHORT_TRAIN_NO_OIL = 1541,        //无足够油量
    HEAD_SHORT_TRAIN_NO_START = 1542,        //爆头训练未开始


    /// <summary>
    /// The name says EXIST but the code is sent when the mercenary is missing.
    /// </summary>
    ACTIVE_CLUE_MERCENARY_EXIST = 1793,//佣兵不存在
    ACTIVE_CLUE_MERCENARY_NO_ITEM = 1794,       //不是不存在了么..武器
    ACTIVE_CLUE_MERCENARY_NO_CONFIG = 1795,       //不是不存在了么..武器

    RESCUE_MERCENARY_NO_EXIST = 2049,
    RESCUE_MERCENARY_IS_ALIVE = 2050,

    RES_POINT_UPGRADE_NO_EXIST = 2305,
    RES_POINT_UPGRADE_NO_MAP = 2306,
    RES_POINT_UPGRADE_NO_MAIN_AREA = 2307,
    RES_POINT_UPGRADE_NO_ITEM = 2308,
    RES_POINT_UPGRADE_MAX_LEVEL = 2309,
    RES_POINT_UPGRADE_ALREADY = 2310,

    POINT_UPGRADE_COMPLETE_NO_EXIST = 2561,
    POINT_UPGRADE_COMPLETE_MAX_LEVEL = 2562,
    POINT_UPGRADE_COMPLETE_NO_CONFIG = 2563,
    POINT_UPGRADE_COMPLETE_NO_OIL = 2564,
    POINT_UPGRADE_COMPLETE_MUST_USE_OIL = 2565,

    RES_POINT_TRAIN_NO_ID = 2817, //资源点ID不存在
    RES_POINT_TRAIN_NO_CONFIG = 2818,  //训练项目不存在
    RES_POINT_TRAIN_ALREADY = 2819,   //资源点已在训练中
    RES_POINT_TRAIN_NO_FOOD_OR_BULLET = 2820,//缺少食物或弹药
    RES_POINT_TRAIN_IS_SERVICE = 2821,

    RES_POINT_TRAIN_COMPLETE_NO_OIL = 3073,  //缺少油
    RES_POINT_TRAIN_COMPLETE_NO_ID = 3074,    //资源点ID不存在
    RES_POINT_TRAIN_COMPLETE_NO_MERCENARY = 3075,  //未找到训练的佣兵
    RES_POINT_TRAIN_COMPLETE_NEED_OIL = 3076,      //需要油
    RES_POINT_TRAIN_COMPLETE_IS_SERVICE = 3077,    //服务器错误

    RES_POINT_TRAIN_COMPLETE_CONFIG_ERROR = 3078, //服务器配置错误


    RES_POINT_RECOVER_NO_ID = 3329,   //恢复资源点ID不存在
    RES_POINT_RECOVER_NO_CONFIG = 3330,   //恢复训练项目不存在
    RES_POINT_RECOVER_ALREADY = 3331,     //恢复资源点已在训练中
    RES_POINT_RECOVER_IS_SERVICE = 3332,  //服务器错误

    //恢复训练完成
    RES_POINT_RECOVER_COMPLETE_NO_MERCENARY = 3333,//没有可以恢复的佣兵.
    RES_POINT_RECOVER_COMPLETE_NO_ID = 3334,    //资源点ID不存在
    RES_POINT_RECOVER_COMPLETE_NO_OIL = 3335,   //缺少油


    //收集点

    //派出佣兵进行收集.
    RES_POINT_GATHER_NO_ID = 3585,//收集点不存在
    RES_POINT_GATHER_NO_OPEN = 3586,
    RES_POINT_GATHER_IS_SERVICE = 3587,//服务器错误

    RES_POINT_GATHER_MERCENARY_ID_ERROR = 3588,//佣兵id不存在
    RES_POINT_GATHER_NO_MERCENARY = 3589,   //没有可以用的佣兵
    RES_POINT_GATHER_ALREADY = 3590,        //资源已经开始采集
    RES_POINT_GATHER_HAS_MERC = 3591,       //已经派遣了佣兵.
    RES_POINT_GATHER_NO_CONFIG = 3592,      //配置错误


    //完成收集
    RES_POINT_GATHER_COMPLETE_NO_ID = 3841,//采集点不存在
    RES_POINT_GATHER_COMPLETE_NO_START = 3842,//服务器错误
    RES_POINT_GATHER_COMPLETE_TIME_ERROR = 3843,//采集点采集的还太少
    RES_POINT_GATHER_COMPLETE_NO_OIL = 3844,//没有足够的油量.

};

/// <summary>
/// 收发排名榜时候使用的结构体
/// </summary>
public struct RankInfo
{
    /// <summary>
    /// Unsigned 64-bit role ID; do not narrow it to a signed or 32-bit type.
    /// </summary>
    public UInt64 roleId;
    public string roleName;
    public int rankPoint;
    public int rank;
};

/// <summary>
/// 服务器发给客户端军事行动的数据
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ServerPlaneRewardItem
{
    /// <summary>
    /// Packed to 3 bytes; byItemCount only goes up to 255.
    /// </summary>
    public UInt16 wItemType;
    public byte byItemCount;
}

/// <summary>
/// 排名榜的排列方式
/// </summary>
public enum RankArrangeType
{
    OrderArrange,//排序
    OwnArrange,//自身
};

public struct ZombiedInfo
{
    public int Id;    //僵尸id
    public string ResName;  //僵尸资源名称
    public int HP;   //僵尸生命
    public int Attack;  //僵尸攻击力
    public int Speed;  //僵尸移动速度
    public int Armor;   //僵尸装甲
    public int Dodge;   //闪避
    public int Recover; //治愈
    public string Desc; //僵尸描述
    public string Sound;    //僵尸音效
    public int Rank;    //僵尸排名
}
