/// <summary>
/// Battle states numbered 0 to 3 in declared order; NONE is the default.
/// </summary>
public enum EBattleState
{
	NONE,
	INTI,
	FIGHTING,
	ACCOUNT,
}
