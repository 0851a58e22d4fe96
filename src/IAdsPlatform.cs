/// <summary>
/// Contract an ad provider implements: showing interstitial, video and reward ads, and reporting
/// display state and support.
/// </summary>
public interface IAdsPlatform
{
    void ShowInterstitial();
    void ShowVideoInterstitial();
    void ShowRewardVideo();
    bool StillShow();
    bool WasShow();
    bool SupportedByPlatform();
    bool HaveRewardVideo();
	void LoadRewardedIfNeed();
}
