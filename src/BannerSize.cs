/// <summary>
/// Names banner ad sizes; Banner is pinned to 0 and the others follow in order.
/// </summary>
public enum BannerSize
{
    Banner = 0,
    MediumRectangle,
    IABBanner,
    Leaderboard,
    SmartBanner
}
