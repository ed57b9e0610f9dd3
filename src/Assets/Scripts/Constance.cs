/// <summary>
/// Shared replay and keep flags, and a banner request that reaches the ads script only once.
/// </summary>
public static class Constance
{
    public static bool isReplay, isKeeped;
    private static bool isBannerRequested;

    public static void RequestBanner()
    {
        if (isBannerRequested) return;
        isBannerRequested = true;
        GoogleMobileAdsDemoScript.Instance.RequestBanner();
    }
}
