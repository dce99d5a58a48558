public enum EFightMapType
{
	RedSecondary,
}
