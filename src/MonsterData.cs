/*
 * Wraps one monster's config and effect rows for battle. The constructor factor fcP scales attack
 * and max HP for normal-type monsters only, while other types keep their raw config values. The
 * constructor also assigns Shield, whose setter sorts the monster into a shield type using table
 * thresholds. It then builds two sound paths from the effect's resource name. HP is a plain
 * runtime counter that starts at 0 until a caller sets it.
 */
using UnityEngine;

/// <summary>
/// 丧尸属性
/// </summary>

public class MonsterData 
{
    public enum EShieldType
    {
        Bit = 0,
        Light = 1,
        Heavy = 2,
    }

    MonsterConfig.MonsterObject monster;
    MonsterEffectConfig.MonsterEffectObject monsterEffect;
    public float HeavyHit;
    public int Life;
    /// <summary>
    /// Stays 1 for monsters that are not normal type, so scaling leaves their values unchanged.
    /// </summary>
    private float fcPrma = 1;

    public MonsterData(int id, float fcP)
    {
        MonsterConfig mConfig = Globals.MDataTableManager.GetConfig<MonsterConfig>();
        monster = mConfig.GetConfigElementByID(id);
        if (monster.MonsterType == (int)EMonsterType.monsterTypeNormal)
        {
            fcPrma = fcP;
        }
        MonsterEffectConfig meConfig = Globals.MDataTableManager.GetConfig<MonsterEffectConfig>();
        monsterEffect = meConfig.GetConfigElementByID(monster.MonsterRes);
        Shield = monster.Shield;

        // Gives paths of the form zombies/ResName-1 and zombies/ResName-2.
        Sound_1 = "zombies/" + monsterEffect.ResName + "-1";
        Sound_2 = "zombies/" + monsterEffect.ResName + "-2";
    }

    public int ID
    {
        get
        {
            return monster.ID;
        }
    }

    public string Name
    {
        get
        {
            return monsterEffect.Name;
        }
    }

    public int Attack
    {
        get
        {
            if (monster.MonsterType == (int)EMonsterType.monsterTypeNormal)
            { 
                // Blends raw and scaled attack by the filter value f. Attack 100, f 0.4 and fcP 2
                // give 40 + 0.6 × 200 = 160, truncated to int.
                return (int)(monster.Attack * Globals.MDataTableManager.GetFuncPara((byte) EFunc.ZombieBloodlineFilters) + (1 - Globals.MDataTableManager.GetFuncPara((byte)EFunc.ZombieBloodlineFilters))* monster.Attack * fcPrma);
            }
            else
            {
                return monster.Attack;
            }
        }
    }

    public float AttackRange
    {
        get
        {
            return monster.AttackRange;
        }
    }

    public float Recover
    {
        get
        {
            return monster.Recover;
        }
    }

    public int MaxHP
    {
        get
        {
            // Never below 1: HP 100 with factor 0.004 truncates to 0, so 1 is returned.
            if ((int)(monster.HP * fcPrma) > 0)
            { return (int)(monster.HP * fcPrma); }
            else
            { return 1; }
        }
    }
    private int _hp;
    /// <summary>
    /// Not tied to MaxHP; callers set and lower it directly, and nothing here clamps it.
    /// </summary>
    public int HP
    {
        get
        {
            return _hp;
        }
        set
        {
            _hp = value;
        }
    }
    public int Dodge
    {
        get
        {
            return monster.Dodge;
        }
    }

    public float Speed
    {
        get
        {
            return monster.Speed;
        }
    }

    public int EXP
    {
        get
        {
            return monster.EXP;
        }
    }

    public string HitEffect
    {
        get
        {
            return monsterEffect.NormalAttackEffect;
        }
    }

    public string HeavyHitEffect
    {
        get
        {
            return monsterEffect.HeavyAttackEffect;
        }
    }

    public MonsterData.EShieldType ShieldType;
    public int Shield
    {
        // The getter returns the config shield. The setter stores nothing and only picks
        // ShieldType: with thresholds of 10 and 50, a value of 30 gives Light and 60 gives Heavy.
        get
        {
            return monster.Shield;
        }
        set
        {
            if (value < Globals.MDataTableManager.GetFuncPara((byte)EFunc.ShieldTypeJudge_NoneShield))
            {
                ShieldType = MonsterData.EShieldType.Bit;
            }
            else if (value < Globals.MDataTableManager.GetFuncPara((byte)EFunc.ShieldTypeJudge_LightShield))
            {
                ShieldType = MonsterData.EShieldType.Light;

            }
            else
            {
                ShieldType = MonsterData.EShieldType.Heavy;
            }
        }
    }

    public int Exp
    {
        get
        {
            // Unlike EXP, a negative config experience reads as 0 here.
            int exp = monster.EXP;
            if(exp > 0)
            {
                return exp;
            }
            else
            {
                return 0;
            }
        }
    }


    public string Sound_1;
    public string Sound_2;
}
