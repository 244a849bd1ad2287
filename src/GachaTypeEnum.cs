/// <summary>
/// Gacha kinds; Free is set to 6, so Premium, Medal and Event take 7, 8 and 9.
/// </summary>
public enum GachaTypeEnum
	{
		Free = 6,
		Premium,
		Medal,
		Event
	}
