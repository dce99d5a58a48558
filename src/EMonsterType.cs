/// <summary>
/// One member, monsterTypeNormal, which is 0 and so the default.
/// </summary>
public enum EMonsterType
{
	monsterTypeNormal,
}
