// Stand-in for the ConsoliAds ad plug-in (an ad service, not rebuilt): prints what would be shown
// or hidden.
using System;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();

    public void ShowBanner(int sceneIndex)
    {
        Console.WriteLine("Ads: banner shown (" + sceneIndex + ")");
    }

    public void HideBanner()
    {
        Console.WriteLine("Ads: banner hidden");
    }

    public void ShowInterstitial(int sceneIndex)
    {
        Console.WriteLine("Ads: interstitial shown (" + sceneIndex + ")");
    }

    public void hideAllAds()
    {
        Console.WriteLine("Ads: all ads hidden");
    }
}
