/// <summary>
/// Feature kinds, holding only APP_REVIEW with the explicit value 0.
/// </summary>
public enum FeatureType
	{
		APP_REVIEW = 0
	}
