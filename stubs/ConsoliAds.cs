// Stand-in for the ConsoliAds ad SDK, not the SDK: no ad network is reached. Ads are printed, and a
// rewarded video counts as watched as soon as it is shown.
using System;

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();
    public static event Action onRewardedVideoAdCompletedEvent;
    public string rateUsURL = "https://play.google.com/store/apps/details?id=com.example.bike";

    public void LoadRewarded(int placement)
    {
        Console.WriteLine("LoadRewarded " + placement);
    }

    public void ShowRewardedVideo(int placement)
    {
        Console.WriteLine("ShowRewardedVideo " + placement);
        if (onRewardedVideoAdCompletedEvent != null)
        {
            onRewardedVideoAdCompletedEvent();
        }
    }

    public void ShowInterstitial(int placement)
    {
        Console.WriteLine("ShowInterstitial " + placement);
    }

    public string RateUsURL()
    {
        return rateUsURL;
    }
}
