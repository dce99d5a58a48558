/// <summary>
/// Nests the byte enum ConfigMissions, valued 0 to 17 in order, so MaxNum (18) equals their count.
/// </summary>
public class ConfigManager
{
	public enum ConfigMissions : byte
	{
		AchievementGroup,
		ArmedHelicopter,
		CashTrade,
		Collection,
		Config,
		Disscount,
		Emotion,
		EventLocation,
		EventsInfo,
		Guidance,
		InitValue,
		ItemRecord,
		Item,
		MapArea,
		MapPath,
		Mercenary,
		MercenaryEffect,
		MonsterEffect,
		MaxNum,
	}
}
