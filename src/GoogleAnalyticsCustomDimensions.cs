// SKELETON
public enum GoogleAnalyticsCustomDimensions
{
    UserLocation = 1,
    UserId = 4,
    ItemUsed = 5
}
