/// <summary>
/// Mercenary states with explicit values 0 to 4; ACTIVE is the default.
/// </summary>
public enum EMercenaryStates
{
	ACTIVE = 0,
	TRAIN = 1,
	RECOVER = 2,
	GATHER = 3,
	DYING = 4,
}
