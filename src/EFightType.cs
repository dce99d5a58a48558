/// <summary>
/// Fight kinds with explicit values 0 to 3; NONE, being 0, is the default.
/// </summary>
public enum EFightType
{
	NONE = 0,
	RESOURCE_POINT = 1,
	RANDOM_EVENT = 2,
	UNLIMITED_MODE = 3,
}
