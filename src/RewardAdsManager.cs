using Ads;
using GameLib.NotificationCenter;

/// <summary>
/// Rewarded video ads. Results are posted as notifications: RequestRewardAdResult when an ad has
/// loaded, PlayRewardAdResult (bool: reward earned) when one ends, and AgainRequestRewardSuccess or
/// AgainRequestRewardTimeOut after a show that had to load an ad first.
/// </summary>
public class RewardAdsManager : SingletonData<RewardAdsManager>
{
    private bool _loading;
    private bool _showing;

    public bool HasVideoAd { get; private set; }

    protected override void OnInit()
    {
        RequestAd(false);
    }

    private void RequestAd(bool again)
    {
        if (_loading)
        {
            return;
        }
        _loading = true;
        AdNetwork.Load(loaded =>
        {
            _loading = false;
            HasVideoAd = loaded;
            if (again)
            {
                NotificationCenter.Default.Post(loaded ? "AgainRequestRewardSuccess" : "AgainRequestRewardTimeOut", this, null);
            }
            else
            {
                NotificationCenter.Default.Post("RequestRewardAdResult", this, loaded);
            }
        });
    }

    /// <summary>
    /// Returns false when no ad is ready; one is then requested and the callers are told through
    /// AgainRequestRewardSuccess or AgainRequestRewardTimeOut.
    /// </summary>
    public bool ShowVideoAd()
    {
        if (_showing)
        {
            return false;
        }
        if (!HasVideoAd)
        {
            RequestAd(true);
            return false;
        }
        HasVideoAd = false;
        _showing = true;
        AdsUtils.PlayAds = true;
        AdNetwork.Show(watched =>
        {
            _showing = false;
            AdsUtils.PlayAds = false;
            NotificationCenter.Default.Post("PlayRewardAdResult", this, watched);
            RequestAd(false);
        });
        return true;
    }

    public void onPause()
    {
    }

    public void onResume()
    {
        if (!HasVideoAd)
        {
            RequestAd(false);
        }
    }

    public static void TrackingAds(int eventId, string adScene)
    {
        GameSDK.ChannelManager.Instance.TrackingAdView(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "rewarded_video", "USD", eventId, adScene);
    }
}
