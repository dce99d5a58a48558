/// <summary>
/// Explicit values 1 to 9; no member is 0, so a default value names none.
/// </summary>
public enum EBranchType_Mercenary
{
	CheckClue = 1,
	MainInfo = 2,
	CombatPower = 3,
	Exploration = 4,
	Constitution = 5,
	Sentiment = 6,
	Weapons = 7,
	WeaponTraining = 8,
	HeadshotTraining = 9,
}
