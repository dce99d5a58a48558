/// <summary>
/// Explicit values that are not contiguous: 2 to 7, then 15 to 20; 0, 1 and 8 to 14 name nothing.
/// </summary>
public enum EFunc
{
	MonsterCritical = 2,
	MonsterHit = 3,
	MonsterDodge = 4,
	MonsterHeadShot1 = 5,
	MonsterHeadShot2 = 6,
	MonsterAttackSpeed = 7,
	JudgeDodgeWithMonsterDO = 15,
	MooodVal = 16,
	IncSruvalUSKAddution = 17,
	ZombieBloodlineFilters = 18,
	ShieldTypeJudge_NoneShield = 19,
	ShieldTypeJudge_LightShield = 20,
}
