/// <summary>
/// Master data kinds, numbered from Item 0 through PointPackage 9.
/// </summary>
public enum MasterTypeEnum
	{
		Item = 0,
		Magic,
		Souvenir,
		Tsukumon,
		PlayerLevel,
		Banner,
		BannerItem,
		News,
		SerialCodeReward,
		PointPackage
	}
