using Ads;

/// <summary>
/// Interstitial ads: keeps one loaded, loading another when the game comes back.
/// </summary>
public class IntersAdsManager : SingletonData<IntersAdsManager>
{
    private bool _ready;

    protected override void OnInit()
    {
        onResume();
    }

    public void onPause()
    {
    }

    public void onResume()
    {
        if (!_ready)
        {
            AdNetwork.Load(loaded => _ready = loaded);
        }
    }
}
