/*
 * Takes a snapshot of a mercenary's combat values from MercenaryData, its weapon and three
 * data-table function parameters, and uses them to roll damage and to compute hit, headshot and
 * critical chances. Five buff multipliers start at 1.0 and are set through public properties. The
 * derived values (attack, attack interval, crit rate, hit and headshot chance) multiply the buffs
 * in each time they are read, so buffs can change after construction without rebuilding the
 * object. TheoryDMG combines the same values into an expected-damage estimate.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroFightData {

    public EHero Hero;

    //子弹集中点表现
    public string NormalAttackEffect;
    public string CriticalEffect;
    public string HeadShotEffect;

    //近战集中点表现
    public string MeleeNormalAttackEffect;
    public string MeleeCriticalEffect;
    public string MeleeHeadShotEffect;

    //近战 非集中火花
    public string FireEffect;

    //平灭技能表现
    public string SkillEffect;
    public string[] SkillEffectExtra;
    public float AttackRange;
    public float ExplotionRadius;

    public int EmotionID;

    //攻击消耗弹药数量
    public int AmmoCost;

    public long EmotionStartTime;
    public int EmotionKeepTime;

    public string SkillParm;

    //受击减伤数值
    public float DmgReduceRate;

    //反弹比例
    public float DmgRfcRate;

    public List<int> BuffList = new List<int>();

    public MercenaryData.MercenaryStatisitcs Statisitcs;


    //辅助信息
    public WeaponData.EWeaponAttackType AttackType;
    public WeaponData.EWeaponType WeaponeShowType;


    private float AverageAmount;
    private float UniqueSkillVal;
    //效果值加成处理
    //命中加成
    private float _hitRateBuff = 1.0f;

    //攻速加成
    private float _attackSpeedBuff = 1.0f;

    //攻击加成
    private float _attackBuff = 1.0f;

    //暴击加成
    private float _criticalBuff = 1.0f;

    //爆头加成
    private float _headShotBuff = 1.0f;

    private float critlcalRate;
    public HeroFightData(MercenaryData data) {
        Hero = (EHero)data.ID;
        NormalAttackEffect = data.weapon.NormalAttackEffect;
        CriticalEffect = data.weapon.CriticalEffect;
        HeadShotEffect = data.weapon.HeadShotEffect;
        MeleeNormalAttackEffect = data.weapon.MeleeNormalAttackEffect;
        MeleeCriticalEffect = data.weapon.MeleeCriticalEffect;
        MeleeHeadShotEffect = data.weapon.MeleeHeadShotEffect;
        FireEffect = data.weapon.FireEffect;
        SkillEffect = data.UniqueSkillEffect;
        SkillEffectExtra = data.UniqueSkillEffectExtra;
        // critlcalRate keeps the raw rate, which TheoryDMG uses, while _critlcalRate already
        // includes the achievement critical multiplier and feeds CritlcalRate.
        critlcalRate = data.CritlcalRate;
        _critlcalRate = data.CritlcalRate * PlayerData.Instance.Achievement.AchivementCritical;
        AttackRange = data.weapon.Range;
        ExplotionRadius = data.weapon.ExplotionRadius;
        AttackType = data.weapon.WeaponAttackType;
        WeaponeShowType = data.weapon.WeaponType;
        _meleeAttack = data.MeleeAttack;
        meleeAttackSpeed = data.AttackSpeed(true);
        attackSpeed = data.AttackSpeed(false);
        weaponPenetration = data.weapon.Penetration;
        _weaponAttack = data.WeaponAttack;
        hitValue = data.HitValue;
        meleeHitValue = data.MeleeAttackHitValue;
        // The function parameters are read once here, so a later change to the table is not seen
        // by this object.
        val_headshotC1 = Globals.MDataTableManager.GetFuncPara(5);
        val_headshotC2 = Globals.MDataTableManager.GetFuncPara(6);
        val_hitC = Globals.MDataTableManager.GetFuncPara(3);
        headShotValue = data.HeadShotValue;
        AmmoCost = data.weapon.AmmoCost;
        EmotionStartTime = data.CurrentEmotionStartTime;
        EmotionKeepTime = data.CurrentEmotionContinueTime;
        EmotionID = data.CurrentEmotion;
        SkillParm = data.UniqueSkillPara;
        Statisitcs = data.StatisitcsData;
        AverageAmount = data.weapon.AverageAmount;
        UniqueSkillVal = data.UniqueSkillValue;
        
    }

    int _meleeAttack;
    int MeleeAttack {
        get {
            return (int)(_meleeAttack * _attackBuff);
        }
    }

    float meleeAttackSpeed;
    /// <summary>
    /// The interval is the inverse of the buffed speed, e.g. speed 2 with buff 1.25 gives 0.4. A
    /// speed or buff of zero gives float infinity.
    /// </summary>
    public float MeleeAttackSpace
    {
        get
        {
            return 1f / (meleeAttackSpeed * _attackSpeedBuff);
        }
    }

    float attackSpeed;
    public float AttackSpace {
        get {
            return 1f / (attackSpeed * _attackSpeedBuff);
        }
    }

    /// <summary>
    /// The value read is the base rate times the achievement multiplier times the critical buff.
    /// </summary>
    float _critlcalRate;
    public float CritlcalRate {
        get {
            return _critlcalRate * _criticalBuff;
        }
    }

    int weaponPenetration;
    int _weaponAttack;
    int weaponAttack {
        get {
            return (int)(_weaponAttack * _attackBuff);
        }
    }

    int hitValue;
    int meleeHitValue;
    int headShotValue;

    float val_headshotC1;
    float val_headshotC2;
    float val_hitC;

    /// <summary>
    /// Armor factor d = (100 - (shield - penetration)) / 100, floored at 0.1; shield 30 and
    /// penetration 10 give 0.8. Penetration above shield is not clamped here, so d can exceed 1. If
    /// one hit's effective damage reaches max HP, the chance is 1. Otherwise the formula result is
    /// capped at 1.
    /// </summary>
    public float GetHeadShotRate(int monsterMaxHp, int shield) {
        float c = (float)(100 - (shield - weaponPenetration)) / 100f;
        float d = c > 0.1f ? c : 0.1f;
        if (monsterMaxHp - weaponAttack * d <= 0f) {
            return 1f;
        }
        return Mathf.Min(_headShotBuff * val_headshotC1 * (headShotValue + val_headshotC2) * weaponAttack * d * 2f / (monsterMaxHp - weaponAttack * d), 1f);
    }

    public float GetHitRate(int enemyDodgeValue, bool isMelee) {
        float a = 0f;
        int b = 0;
        if (isMelee) {
            b = meleeHitValue;
        } else {
            b = hitValue;
        }
        // Example: hit 80, buff 1, dodge 30, val_hitC 0.01 gives 0.5. Negative results become 0,
        // but there is no upper cap.
        a = ((float)b * _hitRateBuff - (float)enemyDodgeValue) * val_hitC;
        if (a < 0f) {
            return 0f;
        }
        return a;
    }

    public int GetHitVal(int shield, bool isMelee) {
        // Melee with any attack type except Dao uses MeleeAttack and ignores shield. Dao melee
        // falls through to the weapon path.
        if (isMelee && AttackType != WeaponData.EWeaponAttackType.Dao) {
            return Mathf.CeilToInt(UnityEngine.Random.Range(0.9f, 1.1f) * MeleeAttack);
        }
        // Negative shield minus penetration is clamped to 0, so d is at most 1. With attack 100,
        // shield 50 and penetration 10, d is 0.6 and the ±10% roll rounded up gives 54 to 66.
        float md = ((float)shield - weaponPenetration);
        md = md < 0 ? 0 : md;
        float c = ((100 - md) / 100);
        float d = c > 0.1f ? c : 0.1f;

        return Mathf.CeilToInt(UnityEngine.Random.Range(0.9f, 1.1f) * weaponAttack * d);
    }

    public float HitRateBuff {
        get {
            return _hitRateBuff;
        }
        set {
            _hitRateBuff = value;
        }
    }

    public float AttackSpeedBuff {
        get {
            return _attackSpeedBuff;
        }
        set {
            _attackSpeedBuff = value;
        }
    }

    public float AttackBuff {
        get {
            return _attackBuff;
        }
        set {
            _attackBuff = value;
        }
    }

    public float CriticalBuff {
        get {
            return _criticalBuff;
        }
        set {
            _criticalBuff = value;
        }
    }

    public float HeadShotBuff {
        get {
            return _headShotBuff;
        }
        set {
            _headShotBuff = value;
        }
    }

    //机制理论击杀时间
    public float TheoryDMG(bool isMelee) {
        float a = 0.0f;
        int b = 0;
        if (isMelee) {
            a = meleeHitValue * val_hitC;
            b = MeleeAttack;
        } else {
            a = hitValue * val_hitC;
            b = weaponAttack;
        }

        float valTotal = 0.0f;
        // The crit term adds only the achievement bonus above 1 times the raw crit rate. Headshot
        // value is scaled by the table constants, multiplied by average amount and hit chance,
        // then divided by (1 - UniqueSkillVal). A value of 1 there gives infinity.
        valTotal = (b * (1f + critlcalRate * (PlayerData.Instance.Achievement.AchivementCritical - 1)) + (headShotValue + val_headshotC2) * val_headshotC1) * AverageAmount * a / (1 - UniqueSkillVal);
        return valTotal;
    }

}
