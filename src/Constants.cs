/// <summary>
/// Nests eGuidanceChapter, a holder of byte constants 27, 28 and 31 instead of an enum.
/// </summary>
public class Constants
{
	public class eGuidanceChapter
	{
		public const byte OIL_WELL = 27;
		public const byte PEOPLE = 28;
		public const byte MILITARY_ACTION = 31;
	}
}
