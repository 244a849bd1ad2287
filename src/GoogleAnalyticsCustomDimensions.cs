/// <summary>
/// Custom dimension indices of the analytics property. Location (1) and user id (4) are the
/// indices the code also writes as literals; 2, 3 and 5 are the user type, the "Used Item" flag
/// and the player's UserID (ToppageController), so the per-hit item label takes the next one.
/// </summary>
public enum GoogleAnalyticsCustomDimensions
{
    UserLocation = 1,
    UserId = 4,
    ItemUsed = 6
}
