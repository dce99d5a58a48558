/// <summary>
/// 事件常量,事件的命名格式是 模块名称 + 动作
/// </summary>
public static class EventNames
{
    /// <summary>
    /// 网络 + Action
    /// </summary>
    public class Net
    {
        /// <summary>
        /// 服务器列表
        /// </summary>
        public static string ServerList = "Net.ServerList";
    }

    /// <summary>
    /// LoginGame
    /// </summary>
    public class LoginGame
    {
        /// <summary>
        /// 拿到地图数据
        /// </summary>
        public static string HasMapData = "LoginGame.HasMapData";

        /// <summary>
        /// 完成起名
        /// </summary>
        public static string CompelteSetName = "LoginGame.CompelteSetName ";

        /// <summary>
        /// 谷歌账户登录
        /// </summary>
        public static string GoogleLogin = "LoginGame.GoogleLogn ";

        /// <summary>
        /// 谷歌账户退出
        /// </summary>
        public static string GoogleLogout = "LoginGame.GoogleLogout ";
    }

    /// <summary>
    /// Mercenary + Action
    /// </summary>
    public class Mercenary
    {
        /// <summary>
        /// 强化武器
        /// </summary>
        public static string StrengthenWeapon = "Mercenary.StrengthenWeapon";
        /// <summary>
        /// 爆头游戏完成
        /// </summary>
        public static string HeadShotCompelete = "Mercenary.HeadShotCompelete";

        /// <summary>
        /// The key is in Module.Action form: the class name Mercenary, a dot, then the field name.
        /// </summary>
        public static string UpgradBodyLv = "Mercenary.UpgradBodyLv";
        /// <summary>
        /// 武器大师升级
        /// </summary>
        public static string WeaponMaster = "Mercenary.WeaponMaster";

        /// <summary>
        /// 武器改造
        /// </summary>
        public static string WeaponRefrom = "Mercenary.WeaponRefrom";

        /// <summary>
        ///外面打靶游戏开始 
        /// </summary>
        public static string StartHeadShot = "Mercenary.StartHeadShot";

        /// <summary>
        /// 激活线索 
        /// </summary>
        public static string ActiveMercenaryClue = "Mercenary.ActiveMercenaryClue";

        /// <summary>
        /// Like the other Mercenary keys, the value joins the class name and the field name, so two
        /// keys clash only if both parts match.
        /// </summary>
        public static string RescueMercenary = "Mercenary.RescueMercenary";

        public static string DeleteMercenary = "Mercenary.DeleteMercenary";

        public static string AddMercenary = "Mercenary.AddMercenary";

        /// <summary>
        /// These are static fields rather than const, so the strings are read at run time instead
        /// of being inlined into callers at compile time.
        /// </summary>
        public static string FreshCollection = "Mercenary.FreshCollection";
      
        public static string FreshState = "Mercenary.FreshState";
    }

    /// <summary>
    /// ResPoint
    /// </summary>
    public class ResPoint
    {
        /// <summary>
        /// Shares the action name MapState with OilWell.MapState; the ResPoint prefix keeps the
        /// values distinct.
        /// </summary>
        public static string MapState = "ResPoint.MapState";
        /// <summary>
        /// 升级
        /// </summary>
        public static string LevelUp = "ResPoint.LevelUp";

        /// <summary>
        /// 训练雇佣兵
        /// </summary>
        public static string TrainMercenary = "ResPoint.TrainMercenary";

        /// <summary>
        /// 回复雇佣兵
        /// </summary>
        public static string RecoverMercenary = "ResPoint.RecoverMercenary";

        /// <summary>
        /// 收集资源
        /// </summary>
        public static string StartGather = "ResPoint.StartGather";

        /// <summary>
        /// Package.StartGather and Guidance.StartGather share a field name with
        /// ResPoint.StartGather but not its value.
        /// </summary>
        public static string CompeleteGather = "ResPoint.CompeleteGather";

        /// <summary>
        /// FreshFood keeps the ResPoint prefix like the rest of this group.
        /// </summary>
        public static string FreshFood = "ResPoint.FreshFood";
    }

    /// <summary>
    /// Battle + Action
    /// </summary>
    public class Battle
    {
        /// <summary>
        /// 跳转场景
        /// </summary>
        public static string GotoScene = "Battle.GotoScene";

        /// <summary>
        /// 战斗正式开始
        /// </summary>
        public static string Start = "Battle.Start";

        /// <summary>
        /// 直升机信息
        /// </summary>
        public static string Airplane = "Battle.MonsterInfo";

        /// <summary>
        /// Account recurs as ResPointRankInfo.Account, and the prefix in each value keeps the two
        /// distinct.
        /// </summary>
        public static string Account = "Battle.Account";
    }
    /// <summary>
    /// UnlimitedBattle + Action
    /// </summary>
    public class Unlimited
    { 
        /// <summary>
        /// The prefix in this value is UnlimitedBattle, not the class name Unlimited.
        /// </summary>
        public static string RefreshInfo = "UnlimitedBattle.RefreshInfo";
    }
    
    /// <summary>
    /// Package + Action
    /// </summary>
    public class Package
    {
        /// <summary>
        /// 开矿
        /// </summary>
        public static string StartGather = "Package.StartGather";

        /// <summary>
        /// Has the same field name as People.FreshUI; the Package and People prefixes keep the two
        /// values distinct.
        /// </summary>
        public static string FreshUI = "Package.FreshUI";

        public static string GiftUse = "Package.GiftUse";
    }

    public class People
    {
        public static string FreshUI = "People.FreshUI";
    }

    /// <summary>
    /// Amount + Action
    /// </summary>
    public class Amount
    {
        /// <summary>
        /// The only key of Amount, in the same Module.Action form.
        /// </summary>
        public static string Close = "Amount.Close";
    }

    /// <summary>
    /// DeadTide + Action
    /// </summary>
    public class DeadTide
    {
        /// <summary>
        /// 开始死亡浪潮，显示波数
        /// </summary>
        public static string DeadTideStart = "DeadTide.DeadTideStart";

        /// <summary>
        /// excel读取完毕显示数据
        /// </summary>
        public static string DeadTideShow = "DeadTide.DeadTideShow";

        /// <summary>
        /// 消灭波数
        /// </summary>
        public static string DeadTideOver = "DeadTide.DeadTideOver";

        /// <summary>
        /// 消灭波数结算
        /// </summary>
        public static string DeadTideOverIMT = "DeadTide.DeadTideOverIMT";

    }

    /// <summary>
    /// Events for guidance.
    /// </summary>
    public class Guidance
    {
        /// <summary>
        /// Guidance keys are written one per line without summaries, and each value starts with
        /// Guidance.
        /// </summary>
        public static string FirstWin = "Guidance.FirstWin";
        public static string StartGather = "Guidance.StartGather";
        public static string Drop = "Guidance.Drop";
        public static string HelicopterArrived = "Guidance.HilicopterArrived";
        public static string HilicopterStartAttack = "Guidance.HilicopterStartAttack";
        public static string HilicopterForceRage = "Guidance.HilicopterForceRage";
        public static string EnterBattle = "Guidance.EnterBattle";
        public static string OpenMap = "Guidance.OpenMap";
        public static string EnterMainUI = "Guidance.EnterMainUI";
    }

    /// <summary>
    /// Other 
    /// </summary>
    public class Other
    {
        /// <summary>
        /// A catch-all group; every value here starts with Other.
        /// </summary>
        public static string DrawMap = "Other.DrawMap";
        public static string Trade = "Other.Trade";
        public static string Purchse = "Other.Purchse";
        public static string GMTool = "Other.GMTool";
        public static string GMToolTestZombie = "Other.GMToolTestZombie";
        /// <summary>
        /// GameOver sits under Other, not Battle, so its value is Other.GameOver.
        /// </summary>
        public static string GameOver = "Other.GameOver";
        public static string Sign = "Other.Sign";
        public static string Exchange = "Other.Exchange";
    }

    /// <summary>
    /// Chat
    /// </summary>
    public class Radio
    {
        /// <summary>
        /// Radio keys use the Radio prefix, separate from the Chat keys below.
        /// </summary>
        public static string NewMsg = "Radio.NewMsg";
    }

    public class AchievenMent
    {
        /// <summary>
        /// Fresh appears as an action in AchievenMent, OilWell, RandomEvent, RankEvent, ZombiedInfo
        /// and PlanRemould; only the prefix in each value tells them apart.
        /// </summary>
        public static string Fresh = "AchievenMent.Fresh";

        public static string NewMsg = "AchievenMent.NewMsg";
    }

    public class OilWell
    {
        /// <summary>
        /// OilWell reuses action names from other groups, such as Fresh and MapState, under its own
        /// prefix.
        /// </summary>
        public static string Fresh = "OilWell.Fresh";

        public static string MapState = "OilWell.MapState";

        public static string GiveUp = "OilWell.GiveUp";
       
        public static string ShowTip = "OilWell.ShowTip";
    }

    public class RandomEvent
    {
        /// <summary>
        /// OpenDrop and Open differ only in the action part, and FreshDrop and Fresh do likewise.
        /// </summary>
        public static string OpenDrop = "RandomEvent.OpenDrop";

        public static string Open = "RandomEvent.Open";

        public static string Fresh = "RandomEvent.Fresh";

        public static string FreshDrop = "RandomEvent.FreshDrop";

        public static string MapFresh = "RandomEvent.MapFresh";
    }

    public class RankEvent
    {
        /// <summary>
        /// RankEvent.Fresh is a different value from MilitaryRwdInfo.FreshRank and from the
        /// ResPointRankInfo keys.
        /// </summary>
        public static string Fresh = "RankEvent.Fresh";
    }

    public class ZombiedInfo
    {
        public static string Fresh = "ZombiedInfo.Fresh";
    }

    /// <summary>
    /// PlanRemould
    /// </summary>
    public class PlanRemould
    {
        public static string Fresh = "PlanRemould.Fresh";
    }

    public class MilitaryRwdInfo
    {
        /// <summary>
        /// MilitaryRwdInfo keys follow the same form: the class name, a dot, then the field name.
        /// </summary>
        public static string GetReward = "MilitaryRwdInfo.GetReward";

        public static string Apply = "MilitaryRwdInfo.Apply";

        public static string FreshRank = "MilitaryRwdInfo.FreshRank";
    }

    public class Chat
    {
        /// <summary>
        /// CommonFresh and MAFresh keep the field name as the action, unlike the NewP2PMessage and
        /// NewMAMessage keys below.
        /// </summary>
        public static string CommonFresh = "Chat.CommonFresh";

        public static string MAFresh = "Chat.MAFresh";

        public static string P2PMessageMine = "Chat.P2PMessageMine";

        public static string P2PMessageFriend = "Chat.P2PMessageFirend";

        public static string MAMessage = "Chat.MAMessage";

        /// <summary>
        /// NewP2PMessage and NewMAMessage carry shortened actions, Chat.NewP2P and Chat.NewMA,
        /// rather than their field names.
        /// </summary>
        public static string NewP2PMessage = "Chat.NewP2P";

        public static string NewMAMessage = "Chat.NewMA";

        public static string SendBack = "Chat.SendBack";

        public static string MAResult = "Chat.MAResult";
    }

    /// <summary>
    /// This class is separate from ResPoint; its values use the ResPointRankInfo prefix.
    /// </summary>
    public class ResPointRankInfo
    {
        public static string FreshTop = "ResPointRankInfo.FreshTop";

        public static string FreshMy = "ResPointRankInfo.FreshMy";

        public static string Account = "ResPointRankInfo.Account";
    }
    
    public class Purchase
    {
        public static string BuyDiscount = "Purchase.BuyDiscount";
    }

    /// <summary>
    /// SDK values do not use the Module.Action form: three start with SKD_UWP_PAY_, and
    /// UWP_BIND_ACCOUNT has no module prefix.
    /// </summary>
    public class SDK 
    {
        public static string UWP_Pay_PayOne = "SKD_UWP_PAY_PayOne";
        public static string UWP_Pay_Over = "SKD_UWP_PAY_PayOver";
        public static string UWP_Pay_CloseUI = "SKD_UWP_PAY_CloseUI";
        public static string UWP_BIND_ACCOUNT = "UWP_BIND_ACCOUNT";
    }
}
