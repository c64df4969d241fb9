/// <summary>
/// Names the ad sources a caller can pick, with EMPTY as the first value.
/// </summary>
public enum AdNetwork
{
    EMPTY,
    ADMOBINTERSTITIAL,
    ADMOBHOUSEINTERSTITIAL,
    SABLOINTERSTITIAL,
    ADMOBREWARDEDVIDEO,
    UnityVideo,
    UnityRewardedVideo,
}
