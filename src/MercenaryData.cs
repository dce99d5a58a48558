/*
 * Holds one mercenary's config rows, levels and experience, and derives combat stats from them
 * each time a property is read. SetMercenaryData loads the mercenary and effect rows, the weapon
 * and the formula coefficients. Attack, speed and critical values grow with WeaponMasterLv; HP,
 * dodge and bonus attack grow with BodyLv; hit grows with Lv and headshot with HeadShotLv. Next
 * and Max variants preview one level up or level 10. FC combines these values into a single power
 * score, and GetEmotion draws weighted random moods.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 佣兵属性
/// </summary>

public class MercenaryData
{
    /// <summary>
    /// Formula coefficients read from the function table in SetMercenaryData; each stays 1 until
    /// then.
    /// </summary>
    float val_criticalC = 1;
    float val_hitC = 1;
    float val_dodgeC = 1;
    float val_headshotC1 = 1;
    float val_headshotC2 = 1;
    float val_attackspeedC = 1;
    float val_moodAddtition = 1;
    int val_dodgeFake = 1;
    float val_StableIncSurvalSkill = 1;

    /// <summary>
    /// 道具收集记录[typeID/num]
    /// </summary>
    public Dictionary<int, uint> Collections = new Dictionary<int, uint>();

    public float sk_attackValMutip = 1;
    private float _attackSpeedBuff = 1;
    public float HitValueSkillMutp = 1;
    /// <summary>
    /// Critical damage multiplier; FC overwrites it from achievement data on every read, so 2 is
    /// only the starting value.
    /// </summary>
    private float baoJiBeiLv = 2;

    /// <summary>
    /// 丧尸表情
    /// </summary>
    public List<int> ActivedEmontion = new List<int>();
    /// <summary>
    /// Mood weight per emotion type 1 to 5, filled from the config's Emotion list.
    /// </summary>
    private Dictionary<int, float> moodTrend = new Dictionary<int, float>();

    public MercenaryData()
    {
        
    }

    /// <summary>
    /// Config-backed properties dereference mercenary and mercenaryEffect, which stay null until
    /// this runs. A weaponid of zero or less falls back to the config's initial weapon.
    /// </summary>
    public void SetMercenaryData(int id, int weaponid, int exp = 1, int bodyLv = 1, int hp = 100,
        int weaponMasterExp = 1, int headShotLv = 1, int weaponLv = 0, List<int> usedWeapon = null)
    {
        ID = id;
        MercenaryConfig mConfig = Globals.MDataTableManager.GetConfig<MercenaryConfig>();
        mercenary = mConfig.GetConfigElementByID(id);
        MercenaryEffectConfig meConfig = Globals.MDataTableManager.GetConfig<MercenaryEffectConfig>();
        mercenaryEffect = meConfig.GetConfigElementByID(mercenary.MercenaryRes);
        if (weaponid <= 0)
        {
            weaponid = Globals.MDataTableManager.GetConfig<MercenaryConfig>().GetConfigElementByID(id).InitialWeapon;
        }
        // weapon is set before WeaponMasterExp because that setter reads weapon.WeaponAttackType
        // to pick the level table.
        weapon = new WeaponData(weaponid, weaponLv);
        // BodyLv is set before HP so that the HP setter clamps against the ceiling for this body
        // level.
        BodyLv = bodyLv;
        HP = hp;
        HeadShotLv = headShotLv;
        Exp = exp;
        // Exp above the table maximum is written again at the maximum, so the setter recomputes Lv
        // from the capped value.
        if (Exp > Globals.MDataTableManager.GetConfig<LevelUpConfig>().MaxExp)
        {
            Exp = Globals.MDataTableManager.GetConfig<LevelUpConfig>().MaxExp;
        }
        WeaponMasterExp = weaponMasterExp;
        // Stores the caller's list itself, which may be null.
        UsedWeapon = usedWeapon;

        val_criticalC = Globals.MDataTableManager.GetFuncPara((byte)EFunc.MonsterCritical);
        val_hitC = Globals.MDataTableManager.GetFuncPara((byte)EFunc.MonsterHit);
        val_dodgeC = Globals.MDataTableManager.GetFuncPara((byte)EFunc.MonsterDodge);
        val_headshotC1 = Globals.MDataTableManager.GetFuncPara((byte)EFunc.MonsterHeadShot1);
        val_headshotC2 = Globals.MDataTableManager.GetFuncPara((byte)EFunc.MonsterHeadShot2);
        val_attackspeedC = Globals.MDataTableManager.GetFuncPara((byte)EFunc.MonsterAttackSpeed);
        val_dodgeFake = Globals.MDataTableManager.GetFuncParaInt((byte)EFunc.JudgeDodgeWithMonsterDO);
        val_moodAddtition = Globals.MDataTableManager.GetFuncPara((byte)EFunc.MooodVal);
        val_StableIncSurvalSkill = Globals.MDataTableManager.GetFuncPara((int)EFunc.IncSruvalUSKAddution);

        // Only the first five comma entries are used, as mood types 1 to 5, and a list with fewer
        // entries throws. InvariantCulture makes a value such as 0.5 parse the same in every
        // locale.
        string[] moodRateStr = mercenary.Emotion.Split(',');
        for (int i = 0; i < 5; i++)
        {
            moodTrend[i + 1] = float.Parse(moodRateStr[i], CultureInfo.InvariantCulture);
        }
        // MutipAttackTime stays null when MultiAtkPara is empty.
        if (!string.IsNullOrEmpty(mercenaryEffect.MultiAtkPara))
        {
            string[] mutipAtkPara = mercenaryEffect.MultiAtkPara.Split(',');
            MutipAttackTime = new float[mutipAtkPara.Length];
            for (int z = 0; z < mutipAtkPara.Length; z++)
            {
                MutipAttackTime[z] = float.Parse(mutipAtkPara[z], CultureInfo.InvariantCulture);
            }
        }

        // Sets the parachute item's collection count to 1, replacing any earlier count.
        Collections[(int)EItem.Parachute] = 1;
    }

    private MercenaryConfig.MercenaryObject mercenary;
    public MercenaryEffectConfig.MercenaryEffectObject mercenaryEffect;
    public EMercenaryStates MercenaryStates;

    #region Attribute
    public MercenaryStatisitcs StatisitcsData = new MercenaryStatisitcs();

    public int PresenteResPoint;
    public long StartHeadShotTrain;

    #region PROP
    public int ID;
    /// <summary>
    /// Writes are clamped to 0..HPCeiling. With base 100, HPInc 20 and BodyLv 2 the ceiling is 140,
    /// so writing 200 stores 140 and writing -5 stores 0.
    /// </summary>
    public int HP
    {
        get
        {
            return _hp;
        }
        set
        {
            _hp = Mathf.Clamp(value, 0, HPCeiling);
        }
    }
    private int _hp;
    public WeaponData weapon;
    public int BodyLv;
    public int WeaponID;
    public int WeaponMasterLv;

    /// <summary>
    /// Each write also refreshes WeaponMasterLv from the master table for the current weapon's
    /// attack type, so weapon must already be set.
    /// </summary>
    public int WeaponMasterExp
    {
        get
        {
            return _weaponMasterExp;
        }
        set
        {
            _weaponMasterExp = value;
            WeaponMasterLv = Globals.MDataTableManager.GetConfig<WeaponMasterConfig>().GetMasterLvByExp((int)weapon.WeaponAttackType, _weaponMasterExp);
        }
    }
    private int _weaponMasterExp;


    public int Lv;
    public int HeadShotLv;

    /// <summary>
    /// Each write recomputes Lv and NextLevelExp, and also ThisLevelExp when Lv is above 0; at
    /// level 0, ThisLevelExp keeps its previous value.
    /// </summary>
    public int Exp
    {
        get
        {
            return _exp;
        }
        set
        {
            _exp = value;
            Lv = Globals.MDataTableManager.GetConfig<LevelUpConfig>().GetLevelByExp(_exp);
            NextLevelExp = Globals.MDataTableManager.GetConfig<LevelUpConfig>().GetExpByLevel(Lv + 1);
            if (Lv > 0)
            {
                ThisLevelExp = Globals.MDataTableManager.GetConfig<LevelUpConfig>().GetConfigElementByID(Lv).EXP;
            }
        }
    }
    private int _exp;
    public int NextLevelExp;
    public int ThisLevelExp;
    public int _mercenaryLevel;
    public float[] MutipAttackTime;

    public int _trainLevel;
    public List<int> UsedWeapon;
    #endregion
    #endregion

    #region Property

    public string Name
    {
        get
        {
            return mercenary.Name;
        }
    }

    public string Desc
    {
        get
        {
            return mercenary.Desc;
        }
    }


    public string ResName
    {
        get
        {
            return mercenaryEffect.ResName;
        }
    }

    public long Money
    {
        get;
        set;
    }

    public string UniqueSkillPara
    {
        get
        {
            return mercenary.UniqueSkillPara;
        }
    }

    public float UniqueSkillValue
    {
        get
        {
            return mercenary.UniqueSkillValue;
        }
    }

    /// <summary>
    /// Prefixes the effect name with Effects/, or returns an empty string when none is set.
    /// </summary>
    public string UniqueSkillEffect
    {
        get
        {
            if (string.IsNullOrEmpty(mercenaryEffect.UniqueSkillEffect))
            {
                return string.Empty;
            }
            return "Effects/" + mercenaryEffect.UniqueSkillEffect;
        }
    }

    /// <summary>
    /// Splits the extra effects on '|'; returns null, not an empty array, when none are set.
    /// </summary>
    public string[] UniqueSkillEffectExtra
    {
        get
        {
            if (string.IsNullOrEmpty(mercenaryEffect.UniqueSkillEffectExtra))
            {
                return null;

            }
            else
            {
                return mercenaryEffect.UniqueSkillEffectExtra.Split('|');
            }
        }
    }
    /// <summary>
    ///  佣兵等级
    /// </summary>
    public int MercenaryLevel
    {
        get
        {
            return _mercenaryLevel;
        }
        set
        {
            _mercenaryLevel = value;
        }
    }
    private int BasicHP
    {
        get
        {
            return mercenary.HP;
        }
    }
    /// <summary>
    /// Base HP plus HPInc per body level, truncated; the Next and Max variants use BodyLv + 1 and a
    /// fixed level 10.
    /// </summary>
    public int HPCeiling
    {
        get
        {
            return (int)(BasicHP + HPInc * BodyLv);
        }
    }

    public int NextHPCeiling
    {
        get
        {
            return (int)(BasicHP + HPInc * (BodyLv + 1));
        }
    }

    public int MaxHPCeiling
    {
        get
        {
            return (int)(BasicHP + HPInc * 10);
        }
    }

    public int BasicDodge
    {
        get
        {
            return mercenary.Dodge;
        }
    }


    public float BasicAttack
    {
        get
        {
            return mercenary.Attack;
        }
    }

    private float BasicAttackSpeed
    {
        get
        {
            return mercenary.AttackSpd;
        }
    }

    public int BasicHit
    {
        get
        {
            return mercenary.Hit;
        }
    }

    private float BasicCritlcal
    {
        get
        {
            return mercenary.Critical;
        }
    }

    public int BasicHeadShot
    {
        get
        {
            return mercenary.HeadShot;
        }
    }
    /// <summary>
    /// 加成
    /// </summary>
    private float HPInc
    {
        get
        {
            return mercenary.HPInc;
        }
    }

    private float AttackInc
    {
        get
        {
            return mercenary.AttackInc;
        }
    }

    private float AttackSpdInc
    {
        get
        {
            return mercenary.AttackSpdInc;
        }
    }

    private float HitInc
    {
        get
        {
            return mercenary.HitInc;
        }
    }

    private float DodgeInc
    {
        get
        {
            return mercenary.DodgeInc;
        }
    }

    public float CriticalInc
    {
        get
        {
            return mercenary.CriticalInc;
        }
    }

    private float HeadShotInc
    {
        get
        {
            return mercenary.HeadShotInc;
        }
    }


    private float MeleeAtkSpd
    {
        get
        {
            return mercenary.MeleeAttackSpd;
        }
    }

    /// <summary>
    /// 实际的攻击力  武器攻击力*（佣兵攻击力万分比加成+武器对应的熟练度加成）+身体升级带来的攻击力增加
    /// </summary>
    public int RealAttack(int shield, bool isMelee = false)
    {
        // A melee hit with a non-Dao weapon uses body melee power instead of the weapon, scaled by
        // a random factor from 0.9 to 1.1 and rounded up.
        if (isMelee && weapon.WeaponAttackType != WeaponData.EWeaponAttackType.Dao)
        {
            return Mathf.CeilToInt(UnityEngine.Random.Range(0.9f, 1.1f) * MeleeAttack);
        }

        // Each shield point beyond penetration cuts damage by one percent, with a floor of 10%.
        // Shield 30 against penetration 10 leaves 80%; shield 150 against 0 gives -50%, which is
        // raised to 10%.
        float posttivity = shield - weapon.Penetration;
        posttivity = posttivity < 0 ? 0 : posttivity;
        float posttivityRate = (100 - posttivity) / 100.0f;
        float realBouns = posttivityRate > 0.1f ? posttivityRate : 0.1f;
        return Mathf.CeilToInt(UnityEngine.Random.Range(0.9f, 1.1f) * WeaponAttack * realBouns);
    }


    /// <summary>
    /// 武器攻击力*（佣兵攻击力万分比加成+武器对应的熟练度加成）+身体升级带来的攻击力增加
    /// </summary>
    public int WeaponAttack
    {
        get
        {
            // Truncated to int. Weapon attack 100, mercenary attack 1.0, AttackInc 0.05 and master
            // level 4 give 100 × 1.2 = 120, and a body bonus of 10 makes 130.
            return (int)(weapon.Attack * (mercenary.Attack + mercenary.AttackInc * WeaponMasterLv) + Attack);
        }
    }

    /// <summary>
    /// The mastery multiplier alone, without weapon attack or body bonus; the Next variants use
    /// master level + 1.
    /// </summary>
    public float WeaponAttackPercent
    {
        get
        {
            return (mercenary.Attack + mercenary.AttackInc * WeaponMasterLv);
        }
    }

    public float NextWeaponAttackPercent
    {
        get
        {
            return (mercenary.Attack + mercenary.AttackInc * (WeaponMasterLv + 1));
        }
    }

    public int NextWeaponAttack
    {
        get
        {
            return (int)(weapon.Attack * (mercenary.Attack + mercenary.AttackInc * (1 + WeaponMasterLv)) + Attack);
        }
    }

    /// <summary>
    /// Flat bonus that grows with BodyLv and is added after the weapon multiplier; the Max variants
    /// use level 10.
    /// </summary>
    public int Attack
    {
        get
        {
            return mercenary.BonusAttack + mercenary.BonusAttackInc * BodyLv;
        }
    }

    public int NextAttack
    {
        get
        {
            return mercenary.BonusAttack + mercenary.BonusAttackInc * (BodyLv + 1);
        }
    }


    public int MaxAttack
    {
        get
        {
            return mercenary.BonusAttack + mercenary.BonusAttackInc * 10;
        }
    }

    /// <summary>
    /// Melee power used by RealAttack when a non-Dao weapon attacks in melee; it grows with BodyLv
    /// like the ranged bonus.
    /// </summary>
    public int MeleeAttack
    {
        get
        {
            return mercenary.BonusMelee + mercenary.BonusMeleeInc * BodyLv;
        }
    }

    public int NextMeleeAttack
    {
        get
        {
            return mercenary.BonusMelee + mercenary.BonusMeleeInc * (BodyLv + 1);
        }
    }


    public int MaxMeleeAttack
    {
        get
        {
            return mercenary.BonusMelee + mercenary.BonusMeleeInc * 10;
        }
    }


    public int MeleeAttackHitValue
    {
        get
        {
            return mercenary.MeleeAttackHit;
        }
    }

    #region Attack Speed

    public float AttackSpeed(bool isMelee = false)
    {
        // Melee speed ignores the weapon, while ranged speed scales weapon speed by the mastery
        // percent. Both apply the cached speed coefficient, and AttackSpeedBuff is not applied
        // here.
        if (isMelee)
        {
            return mercenary.MeleeAttackSpd * val_attackspeedC;
        }
        return weapon.AttackSpeed * (BasicAttackSpeed + AttackSpdInc * WeaponMasterLv) * val_attackspeedC;
    }

    public float AttackSpeedBuff
    {
        get { return _attackSpeedBuff; }
        set { _attackSpeedBuff = value; }
    }


    public float reloadTime
    {
        get
        {
            // A fixed after-reload delay plus the weapon's reload time scaled by the mercenary's
            // reload factor.
            return mercenary.AfterReload + weapon.ReloadTime * mercenary.Reload;
        }
    }

    public float AfterReload
    {
        get
        {
            return mercenary.AfterReload;
        }
    }

    public float Reload
    {
        get
        {
            return mercenary.Reload;
        }
    }


    /// <summary>
    /// 技能熟练度影响弹夹 
    /// </summary>
    private float attackSpeed
    {
        get
        {
            // Sustained shots per second over one magazine and its reload. Cartridge 30, speed 10,
            // MultiAtkMode 1 and reload 2 give 30 / (2 + 3) = 6.
            return weapon.Cartridge / (reloadTime + weapon.Cartridge / (AttackSpeed(false) / mercenary.MultiAtkMode));
        }
    }

    public float AttackSpeedPercent
    {
        get
        {
            return BasicAttackSpeed + AttackSpdInc * WeaponMasterLv;
        }
    }

    public float NextAttackSpeedPercent
    {
        get
        {
            return BasicAttackSpeed + AttackSpdInc * (WeaponMasterLv + 1);
        }
    }

    public float NextAttackSpeed(bool isMelee = false)
    {
        if (isMelee)
        {
            // Rereads the speed coefficient from the table instead of using the cached field;
            // otherwise it mirrors AttackSpeed at master level + 1.
            return mercenary.MeleeAttackSpd * Globals.MDataTableManager.GetFuncPara((byte)EFunc.MonsterAttackSpeed);
        }
        return weapon.AttackSpeed * (BasicAttackSpeed + AttackSpdInc * (1 + WeaponMasterLv)) * Globals.MDataTableManager.GetFuncPara((byte)EFunc.MonsterAttackSpeed);
    }

    #endregion


    private float HitRate(int enemyDodgeValue)
    {
        // Hit minus enemy dodge, never negative, scaled by the hit coefficient.
        if (HitValue - enemyDodgeValue < 0)
        {
            return 0;
        }
        return (HitValue - enemyDodgeValue) * val_hitC;
    }

    public int HitValue
    {
        get
        {
            // Grows with the character level Lv, unlike attack values, which follow master level
            // or body level.
            return (int)(BasicHit + HitInc * Lv);
        }

    }

    public int NextHitValue
    {
        get
        {
            return (int)(BasicHit + HitInc * (Lv + 1));
        }
    }

    #region Dodge
    public int Dodge
    {
        get
        {
            int dodge = (int)((mercenary.Dodge) + DodgeInc * (BodyLv));
            return dodge;
        }
    }

    public int NextDodge
    {
        get
        {
            int dodge = (int)((mercenary.Dodge) + DodgeInc * (BodyLv + 1));
            return dodge;
        }
    }
    public int MaxDodge
    {
        get
        {
            int dodge = (int)((mercenary.Dodge) + DodgeInc * 10);
            return dodge;
        }
    }
    public float DodgeRate
    {
        get
        {
            // Dodge 50 with a coefficient of 150 gives 50 / 200 = 0.25; the rate stays below 1
            // while the coefficient is positive.
            return Dodge / (Dodge + val_dodgeC);
        }
    }

    #endregion

    public float CritlcalRate
    {
        get
        {
            return CritlcalValue * val_criticalC;
        }
    }

    public int CritlcalValue
    {
        get
        {
            // Weapon critical scaled by the mastery percent and truncated; CritlcalRate multiplies
            // it by the critical coefficient.
            return (int)(weapon.Critical * (mercenary.Critical + mercenary.CriticalInc * WeaponMasterLv));
        }
    }

    public float CritlcalValuePercent
    {
        get
        {
            return (mercenary.Critical + mercenary.CriticalInc * WeaponMasterLv);
        }
    }

    public float NextCritlcalValuePercent
    {
        get
        {
            return (mercenary.Critical + mercenary.CriticalInc * (WeaponMasterLv + 1));
        }
    }

    #region HeadShot
    public float HeadShotRate(int monsterMaxHp, int shield)
    {
        // Unlike RealAttack, penetration above the shield raises the factor past 1; the floor is
        // again 0.1.
        float posttivity = 100 + (weapon.Penetration - shield);
        float posttivityRate = posttivity / 100.0f;
        float realBouns = posttivityRate > 0.1f ? posttivityRate : 0.1f;
        // When the effective attack reaches the monster's max HP, the headshot rate is 1.
        if (monsterMaxHp - WeaponAttack * realBouns <= 0)
        {
            return 1f;
        }
        // With effective attack 50 and max HP 150 the divisor is 100, giving C1 × (HeadShotValue +
        // C2) × 50 × 2 / 100, capped at 1.
        return Mathf.Min(val_headshotC1 * (HeadShotValue + val_headshotC2) * WeaponAttack * realBouns * 2.0f / (monsterMaxHp - WeaponAttack * realBouns), 1);
    }


    public int HeadShotValue
    {
        get
        {
            return (int)(BasicHeadShot + HeadShotInc * HeadShotLv);
        }
    }

    public int NextHeadShotValue
    {
        get
        {
            return (int)(BasicHeadShot + HeadShotInc * (1 + HeadShotLv));
        }
    }
    #endregion
    #endregion

    #region 计算函数
    public int FC
    {
        get
        {
            #region FC2.0版
            // Reading FC has a side effect: it refreshes the critical multiplier from
            // achievements.
            baoJiBeiLv = PlayerData.Instance.Achievement.AchivementCritical;
            // Damage multiplier: 1, plus the headshot term, plus the critical chance times the
            // extra damage a critical adds.
            float times = (1 + (HeadShotValue + val_headshotC2) * val_headshotC1 + CritlcalValue * val_criticalC * (baoJiBeiLv - 1));
            // Hit chance is taken against the fixed dodge value val_dodgeFake rather than a real
            // enemy.
            float DPS = WeaponAttack * attackSpeed * times * HitRate(val_dodgeFake) * weapon.AverageAmount;
            // The offensive part is divided by the fix factors and by 1 minus the unique skill
            // value; HP is inflated by 1 / (1 − DodgeRate). UniqueSkillValue must stay below 1 for
            // a finite result.
            float FC = DPS * mercenary.AttackValue / weapon.AmmoFix / (1 - mercenary.UniqueSkillValue) / weapon.AtkFix
                       + HPCeiling / (1 - DodgeRate) / mercenary.HPFix / mercenary.DodgeFix;
            return (int)FC;
            #endregion
        }
    }

    public int survivalValue
    {
        get
        {
            return GetSurviavalVal(Lv);
        }
    }
    public int NextSurvivalValue
    {
        get
        {
            return GetSurviavalVal(Lv + 1);
        }
    }

    int GetSurviavalVal(int _lv)
    {
        // Base, plus base × level × coefficient, plus increment × level squared. Base 10,
        // coefficient 0.1, increment 0.5 and level 4 give 10 + 4 + 8 = 22.
        return (int)(mercenary.SurvivalSkill + mercenary.SurvivalSkill * (_lv * val_StableIncSurvalSkill) + mercenary.SurvivalSkillInc * (_lv * _lv));
    }


    #endregion


    public EBodyType BodyType
    {
        get
        {
            return (EBodyType)mercenary.BodyType;
        }
    }


    /// <summary>
    /// 独有技能图标
    /// </summary>
    public string USKIcon
    {
        get
        {
            return mercenaryEffect.UniqueSkillIcon;
        }
    }

    /// <summary>
    /// 独有技能名称
    /// </summary>
    public string USKName
    {
        get
        {
            return mercenary.UniqueSkillName;
        }
    }

    /// <summary>
    /// 独有技能描述
    /// </summary>
    public string USKDesc
    {
        get
        {
            return mercenary.UniqueSkillDesc;
        }
    }

    #region EMOTION
    public int CurrentEmotion;
    public long CurrentEmotionStartTime;

    public int CurrentEmotionContinueTime;

    public void GetEmotion(ref int positiveMoodID, ref int negativeMoodID, ref float positiveMoodRate, ref float negativeMoodRate)
    {
        // Splits all configured emotions into two weighted pools: types 3 and 5 go to the negative
        // pool and every other type to the positive one. One ID is drawn from each pool. Every
        // emotion Type must be 1 to 5, the keys of moodTrend.
        Dictionary<int, float> positiveMood = new Dictionary<int, float>();
        Dictionary<int, float> negativeMood = new Dictionary<int, float>();
        float positiveAllWeight = 0;
        float negativeAllWeight = 0;
        Dictionary<int, EmotionConfig.EmotionObject> emonConfig = Globals.MDataTableManager.GetConfig<EmotionConfig>()._dictEmotionObject;

        foreach (EmotionConfig.EmotionObject item in emonConfig.Values)
        {
            if (item.Type == 3 || item.Type == 5)
            {
                negativeMood[item.ID] = item.P * moodTrend[item.Type] * GetMoodAddtition(item.ID);
                negativeAllWeight += negativeMood[item.ID];
            }
            else
            {
                positiveMood[item.ID] = item.P * moodTrend[item.Type] * GetMoodAddtition(item.ID);
                positiveAllWeight += positiveMood[item.ID];
            }
        }

        positiveMoodID = GetOneMood(positiveMood, positiveAllWeight);
        negativeMoodID = GetOneMood(negativeMood, negativeAllWeight);

        // The reported rate is the chosen emotion's weight times weapon.AmmoCost. Both pools need
        // a positive total weight; otherwise the draw yields 0 and ID 0 is looked up here.
        positiveMoodRate = emonConfig[positiveMoodID].P * moodTrend[emonConfig[positiveMoodID].Type] * GetMoodAddtition(positiveMoodID) * weapon.AmmoCost;
        negativeMoodRate = emonConfig[negativeMoodID].P * moodTrend[emonConfig[negativeMoodID].Type] * GetMoodAddtition(negativeMoodID) * weapon.AmmoCost;
    }

    private int GetOneMood(Dictionary<int, float> negativeMood, float negativeAllWeight)
    {
        // Roulette draw. With weights 2 and 3 the total is 5, and a draw of 3.5 leaves 1.5 after
        // the first weight and -1.5 after the second, so the second key is returned.
        float randIndex = UnityEngine.Random.Range(0.0f, negativeAllWeight);

        foreach (KeyValuePair<int, float> item in negativeMood)
        {
            randIndex -= item.Value;
            if (randIndex < 0)
            {
                return item.Key;
            }
        }

        return 0;
    }

    private float GetMoodAddtition(int id)
    {
        // Emotions listed in ActivedEmontion get 1 plus the mood coefficient, for example 1.5 for
        // 0.5; all others get 1.
        if (ActivedEmontion.Contains(id))
        {
            return val_moodAddtition + 1;
        }
        return 1;
    }
    #endregion

    /// <summary>
    /// Per-mercenary battle counters; nothing in this class changes them.
    /// </summary>
    public class MercenaryStatisitcs
    {
        public int killNum;
        public int maxCIR;
        public int headShotCount;
        public int skillCount;
        public int guessWinCount;
        public int deadCount;
        public int battleCount;
        public int exporCount;
        public int collectionCount;
        public int emotionInBattle;
    }

    public long DeadTime;
}
