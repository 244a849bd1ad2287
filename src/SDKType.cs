/// <summary>
/// Six SDK identifiers, numbered 0 to 5 in declaration order.
/// </summary>
public enum SDKType
{
    GOOGLE_PLAY_GAMESERVICE,
    GOOGLE_ANALYTICS,
    LOBI,
    ART_ADVERTISING,
    ADFURIKUN,
    ADCOLONY
}
