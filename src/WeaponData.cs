/// <summary>
/// Wraps one weapon's config row, found by ID, and its effect row, found by that row's WeaponRes,
/// both loaded once in the constructor. The requested level, default 0, is capped at the player's
/// maximum weapon level. Attack and Critical grow linearly with it: base 20, increment 3 and level
/// 4 give 32. Most other properties pass config values through, and effect paths get an "Effects/"
/// prefix, except FireEffect, which is empty when unset. NextWeapon parses a '|'-separated ID list
/// on each read, and the two enums cast raw config type numbers.
/// </summary>
public class WeaponData
{
    WeaponConfig.WeaponObject weapon;
    WeaponEffectConfig.WeaponEffectObject weaponEffcet;

    public int ID;
    public int Level = 1;

    public enum EWeaponAttackType 
    {
		
        ShouQiang=1,//手枪
        Dao,
        LiuDan,
        XianDan,
        GongNu,
        JuJi,
        ChonFeng,
        ChonFeng2,//喷火喷子
    }
    public enum EWeaponType
    {
        ShouQiang=1,//手枪
        Dao,
        LiuDan,
        XianDan,
        GongNu,
        JuJi,
        ChonFeng,
        Bang,
        ShouLei,
    }
    public WeaponData(int _id, int level = 0)
    {
        ID = _id;
        if (level > PlayerData.Instance.DataReadOnly.MaxWeaponLv)
            level = PlayerData.Instance.DataReadOnly.MaxWeaponLv;
        Level = level;
        WeaponConfig cfg = Globals.MDataTableManager.GetConfig<WeaponConfig>();
        weapon = cfg.GetConfigElementByID(_id);
        WeaponEffectConfig cfg2 = Globals.MDataTableManager.GetConfig<WeaponEffectConfig>();
        weaponEffcet = cfg2.GetConfigElementByID(weapon.WeaponRes);

    }

    public string Name
    {
        get { return weapon.Name; }
    }

    public string Icon
    {
        get { return weaponEffcet.ResName; }
    }

    public int Attack
    {
        get { return weapon.Attack + weapon.AttackInc * Level; }
    }
    public int AttackSpeed
    {
        get { return weapon.AttackSpeed; }
    }
    public float Range
    {
        get { return weapon.AttackRange; }
    }
    public float AverageAmount
    {
        get { return weapon.AverageAmount; }
    }

    public int BasicCartridge
    {
        get { return weapon.Cartridge; }
    }
    public int Cartridge
    {
        get { return weapon.Cartridge; }
    }
    public int ReloadTime
    {
        get { return weapon.ReloadTime; }
    }

    public int BasicCritical
    {
        get { return weapon.Critical; }
    }
    public int Critical
    {
        get { return weapon.Critical + weapon.CriticalInc * Level; }
    }

	public int AmmoCost
	{
		get{return weapon.AmmoCost;}
	}
	public float AmmoFix
	{
		get{return weapon.AmmoFix;}
	}
	public float AtkFix
    {
        get { return weapon.AtkFix; }
    }
	public float ExplotionRadius
	{
		get{return weapon.ExplotionRadius;}
	}
    public string CriticalEffect
    {
        get { return  "Effects/" + weaponEffcet.CriticalEffect; }
    }

    public string FireEffect
    {
        get {
            if (string.IsNullOrEmpty(weaponEffcet.FireEffect))
                return string.Empty;

            return "Effects/" + weaponEffcet.FireEffect; 
        }
    }


    public string HeadShotEffect
    {
        get { return  "Effects/" +  weaponEffcet.HeadShotEffect; }
    }

    public string MeleeCriticalEffect
    {
        get { return  "Effects/" + weaponEffcet.MeleeCriticalEffect; }
    }

    public string MeleeHeadShotEffect
    {
        get { return  "Effects/" + weaponEffcet.MeleeHeadShotEffect; }
    }

    public string MeleeNormalAttackEffect
    {
        get { return  "Effects/" + weaponEffcet.MeleeNormalAttackEffect; }
    }

    public string NormalAttackEffect
    {
        get { return "Effects/" +  weaponEffcet.NormalAttackEffect; }
    }

    public string TraceEffect
    {
        get { return "Effects/" + weaponEffcet.TraceEffect; }
    }
    public string ExplotionEffect
    {
        get { return "Effects/" + weaponEffcet.ExplotionEffect; }
    }
    public string FireEffectPoint
    {
        get { return weaponEffcet.FireEffectPoint; }
    }

    public string ResName
    {
        get { return weaponEffcet.ResName; }
    }
    
	public int Penetration
	{
		get	{return weapon.Penetration;}
	}
    public int StrengthenItem
    {
        get { return weapon.StrItem; }
    }
    public int ReformItem
    {
        get { return weapon.ReformItem; }
    }

    public int[] StrengthenRatio
    {
        get
        {
            return weapon.StrengthenRatio;
        }
    }
    public int[] NextWeapon
    {
        get
        {
            string[] strArrays = weapon.NextWeapon.Split('|');
            int[] result;
            result = new int[strArrays.Length];
            for (int i = 0; i < strArrays.Length; i++)
            result[i] = int.Parse(strArrays[i]);
            return result;
        }
    }

	public EWeaponAttackType  WeaponAttackType
	{
		get{
			return (EWeaponAttackType )weapon.ProityType;
		}
	}

	public EWeaponType  WeaponType
	{
		get{
			return (EWeaponType)weapon.Type;
		}
	}

}
