/// <summary>
/// Names the stages an interstitial ad can be in, from Unknown to Closed.
/// </summary>
public enum InterstitalState
{
    Unknown,
    Loaded,
    NotLoaded,
    Shown,
    Closed
}
