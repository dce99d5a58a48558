/// <summary>
/// Nests FunctionParamerter, a holder of int constants valued 116 to 146 without gaps or repeats,
/// one per named parameter: mercenary maxima, rest tuning, item resolve ratio and cost, summary
/// values, weapon status maxima, magazine size, weapon mastery and mercenary dead time. Being
/// const, their values are compiled into the code that uses them, so a changed number reaches other
/// assemblies only after those are rebuilt.
/// </summary>
public class FunctionPara
{
	public class FunctionParamerter
	{
		public const int MercenaryMaxHP = 116;
		public const int MercenaryMaxMelee = 117;
		public const int MercenaryMaxAttack = 118;
		public const int MercenaryMaxDodge = 119;
		public const int RestTunePara1 = 120;
		public const int RestTunePara2 = 121;
		public const int AttackSpeedRate = 122;
		public const int ItemResolve_Ratio = 123;
		public const int ItemResolve_Cost = 124;
		public const int ItemResolve_MinRatio = 125;
		public const int ItemResolve_Coef = 126;
		public const int SummaryParm1 = 127;
		public const int SummaryParm2 = 128;
		public const int SummaryParm3 = 129;
		public const int SummaryParm4 = 130;
		public const int SummaryParm5 = 131;
		public const int SummaryParm6 = 132;
		public const int SummaryParm7 = 133;
		public const int SummaryParm8 = 134;
		public const int WeaponStatusMaxValue_Dmg = 135;
		public const int WeaponStatusMaxValue_Speed = 136;
		public const int WeaponStatusMaxValue_Critial = 137;
		public const int WeaponStatusMaxValue_Distance = 138;
		public const int WeaponStatusMaxValue_Reload = 139;
		public const int WeaponStatusMaxValue_AmmoCost = 140;
		public const int Weapon_Cartridge_MagzieSize = 141;
		public const int WeaponMasterParm1 = 142;
		public const int WeaponMasterParm2 = 143;
		public const int WeaponMasterParm3 = 144;
		public const int WeaponMasterParm4 = 145;
		public const int Mercenary_Dead_Time_Continue = 146;
	}
}
