/*
 * Holds the battle-wide state behind one lazily created BattleManager instance and turns damage
 * totals into a stage score. BattleManager keeps references to the current battle, monsters, stage
 * data, helicopter and signal plane, plus flags and the running ammo total. PauseBattle pushes one
 * pause flag to the fight UI, the camera and the helicopter, and RestBattleParams clears the flags
 * before a new run. AccountVal adds up theoretical and actual damage, both overall and per named
 * source. When it scores, it reads AmmoCostAll and AttackedOnce from the BattleManager instance,
 * so those must be kept current during the fight.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 参战英雄记录
/// </summary>
public class FightedHero
{
    public int id;
    public int startExp;
    public int addExp;
    public int finallHp;
    public int StartEmitonActivedCount;
    /// <summary>
    /// Only id and the starting experience are set here; addExp, finallHp and
    /// StartEmitonActivedCount stay 0 until assigned.
    /// </summary>
    public FightedHero(int _id, int _exp)
    {
        id = _id;
        startExp = _exp;
    }
}
public class BattleManager
{
    //战斗manager类
    private static BattleManager _Instance;
    #region 战斗必要属性
    //战斗实例
    public Battle MBattle;
    //怪物Manager
    public MonsterManager MMonsterManager;
    //关卡数据
    public NormalStageData MStageData;
    //信号飞机数据
    public AirplaneData SignalPlaneData;
    //直升机实例
    public Helicopter MHelicopter;
    public SignalPlane MSignalPlane;

    public AccountVal MAccountVa;
    //是否被命中过一次
    public bool AttackedOnce = false;
    //是否在野外作战
    public bool IsWild = false;
    ///<summary>
    /// 福彩系数
    ///</summary>
    public float FCfactor = 1f;
    #endregion
    //战斗类型
    public EFightType FightType = EFightType.RESOURCE_POINT;
    public EFightMapType FightMapType = EFightMapType.RedSecondary;

    /// <summary>
    /// 战斗状态
    /// </summary>
    public EBattleState BattleState;
    /// <summary>
    /// 是否结束
    /// </summary>
    public bool isOver = true;
    /// <summary>
    /// 弹药消耗总量
    /// </summary>
    public int AmmoCostAll = 0;
    public int ResPointID = 0;
    /// <summary>
    /// The instance is created on first access and then reused, so its fields carry over from one
    /// battle to the next unless RestBattleParams or the caller resets them.
    /// </summary>
    public static BattleManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new BattleManager();
            }
            return _Instance;
        }
    }
    /// <summary>
    /// 暂停
    /// </summary>
    /// <param name="yes"></param>
    public void PauseBattle(bool yes)
    {
        // Switching camera movement off through CameraMove.canMove also clears the camera's drag
        // flag, so after unpausing a drag needs a new press.
        Globals.MUIManager.GetUI<UI_Fight>().PasueGame(yes);
        //暂停或时停
        CameraMove._instance.canMove = !yes;

        // MHelicopter is dereferenced without a check, so it must be assigned before any pause
        // call.
        BattleManager.Instance.MHelicopter.pause = yes;
    }
    /// <summary>
    /// 回复战斗状态，以便重新开始
    /// </summary>
    public void RestBattleParams()
    {
        // isOver starts as true, so a battle counts as over until this reset. AmmoCostAll must go
        // back to 0 because FinalRecord divides by it plus ammoCostFix.
        BattleState = EBattleState.INTI;
        isPause = false; isOver = false;
        AmmoCostAll = 0;
    }
    /// <summary>
    /// 是否暂停
    /// </summary>
    public bool isPause;
}
/// <summary>
/// 算分器
/// </summary>
public class AccountVal
{
    /// <summary>
    /// 算分系数
    /// </summary>
    private float pramAccount;
    /// <summary>
    /// 直升机伤害系数
    /// </summary>
    private float pramHeli;
    /// <summary>
    /// 记录
    /// </summary>
    private int BestRecord;
    /// <summary>
    /// 是否可以使用
    /// </summary>
    private bool CanUse;
    /// <summary>
    /// 当前伤害
    /// </summary>
    public float TheoryDMG;
    public float ActualDMG;
    public float SinglePlaneActualDMG;
    /// <summary>
    /// 子弹消耗系数
    /// </summary>
    float ammoCostFix = 1f;
    private Dictionary<string,DesingerHero> DesingerHeroList= new Dictionary<string, DesingerHero>();

    #region
    /// <summary>
    /// When can is false the constructor returns early: pramAccount, pramHeli and BestRecord stay
    /// 0, ammoCostFix keeps its 1, and GetFinal later does nothing. Otherwise the three factors are
    /// read from the data table by ID.
    /// </summary>
    public AccountVal(bool can, int best)
    {
        CanUse = can;
        if (!can)
            return;
        pramAccount = Globals.MDataTableManager.GetFuncPara(2302);
        pramHeli = Globals.MDataTableManager.GetFuncPara(2301);
        ammoCostFix = Globals.MDataTableManager.GetFuncPara(2304);
        BestRecord = best;
    }

    /// <summary>
    /// 最终结果
    /// </summary>
    /// <returns></returns>
    public int FinalRecord()
    {
        // No theoretical damage gives a score of 0, and this check also keeps the division below
        // from using a zero divisor.
        if (TheoryDMG <= 0)
            return 0;
        // The score is actual damage cubed, times the factor, divided by theoretical damage and by
        // the ammo term. For example, actual 10, factor 1, theoretical 100, ammoCostFix 1 and 9
        // ammo spent give 1000 / 100 / 10 = 1. The cast truncates the fraction.
        return (int)((ActualDMG * ActualDMG * ActualDMG * pramAccount) / TheoryDMG / (ammoCostFix + BattleManager.Instance.AmmoCostAll));
    }
    /// <summary>
    /// 最高记录
    /// </summary>
    /// <returns></returns>
    public int LastRecord()
    {
        return BestRecord;
    }
    public void GetFinal()
    {
        if (CanUse)
        {
            int tem = FinalRecord();
            // The new-best flag needs a score above the stored best and at least one recorded hit.
            // BestRecord itself is not updated here.
            Globals.MUIManager.GetUI<UI_Fight>().SetRecord(tem, (tem > BestRecord ? true : false) && BattleManager.Instance.AttackedOnce);
        }
    }
    public void AddBmoberTheoryDMG(int dmg)
    {
        // Signal-plane damage is scaled by the helicopter factor before it is added, and the
        // scaled value is booked under the fixed key "SignalPlane".
        TheoryDMG += pramHeli * dmg;

        SetDesignerDmg("SignalPlane", 0, pramHeli * dmg);
    }
    public void AddHeroTheoryDMG(float dmg,string name)
    {
        TheoryDMG += dmg;
        SetDesignerDmg(name, 0, dmg);
    }
    public void AddAcrualDMG(int dmg, int flag, string name)
    {
        // flag 1 also counts the damage toward the single-plane total. Every call adds to the
        // overall actual total and to the named source.
        if (flag == 1)
        {
            SinglePlaneActualDMG += dmg;
        }
        ActualDMG += dmg;
        SetDesignerDmg(name, dmg, 0);

    }
    /// <summary>
    /// 累计单个来源的伤害统计
    /// </summary>
    private void SetDesignerDmg(string name, int aDmg, float tDmg)
    {
        // Entries are created on first use, so each new name gets its own row in
        // ShowDesignerResult.
        if (!DesingerHeroList.ContainsKey(name))
        {
            DesingerHeroList[name] = new DesingerHero();
        }
        DesingerHeroList[name].AcrualDMG += aDmg;
        DesingerHeroList[name].TheroyDMG += tDmg;

    }
    public string ShowDesignerResult()
    {
        string result = "实际伤害总和：\t" + ActualDMG + "\n";
        result += "理论伤害总和：\t" + TheoryDMG + "\n";
        result += "实际/理论：\t" + (ActualDMG / TheoryDMG) + "\n";
        result += "弹药消耗总量：\t" + BattleManager.Instance.AmmoCostAll + "\n";
        result += "关卡评分：\t" + FinalRecord() + "\n\n";
        // One row per source name, in the dictionary's enumeration order.
        foreach (KeyValuePair<string, DesingerHero> item in DesingerHeroList)
        { 
            string tem = item.Key + "\t 实际伤害：" + item.Value.AcrualDMG + "\t 理论伤害：" + item.Value.TheroyDMG+ "\t 实际/理论：" + item.Value.Effect + "\n";
            result += tem;
        }
        return result;
    }
    private class  DesingerHero
    {
        public int AcrualDMG;
        public float TheroyDMG;
        /// <summary>
        /// Ratio of actual to theoretical damage. For example, 50 actual over 200 theoretical gives
        /// 0.25. A source with no theoretical damage reports 0.
        /// </summary>
        public float Effect
        {
            get
            {
                if (TheroyDMG > 0)
                {
                    return AcrualDMG / TheroyDMG;
                }
                return 0;
            }
        }
    }

    #endregion
}
