/*
 * Controls the free-shell popup, which offers a rewarded video or a Tapjoy offer wall. Awake wires
 * the view's events, shows the popup, and keeps the video button in step with AdsService results.
 * A finished video reports to ShopService, and both choices hide the popup.
 */
using EatMe.Ads;
using BranoVex.Util;
using EatMe.Scripts.Util;
using EatMe.UI;
using EatMe.Shop;
using EatMe.Tapjoy;
using UnityEngine.UI;
using UnityEngine;
using EatMe.Tutorial;

public class GetFreeShellPopupController : PopupViewController<GetFreeShellPopupController, GetFreeShellPopupView>
{
    protected override void Awake()
    {
        base.Awake();

        View.OnVideoClicked += VideoAdRequested;
        View.OnTapjoyClicked += ShowTapjoyOfferWall;
        View.OnCloseClicked += Hide;
        // The popup shows as soon as the controller wakes.
        Show();
        // Ad availability results from AdsService are passed straight to the view's button state.
        MonoSingleton<AdsService>.Instance.OnRequestRewardVideoResult += View.SetVideoAvailable;
    }

    public override void Show()
    {
        base.Show();
        View.SetVideoAvailable(MonoSingleton<AdsService>.Instance.IsRewardedVideoAdReady);
    }

    void VideoAdRequested()
    {
        MonoSingleton<AdsService>.Instance.Show(AdType.RewardedVideo);

        // Removing before adding leaves a single subscription even after repeated taps.
        MonoSingleton<AdsService>.Instance.RewardedVideoAdCallback -= OnRewardedVideoAdsCallback;
        MonoSingleton<AdsService>.Instance.RewardedVideoAdCallback += OnRewardedVideoAdsCallback;
        Hide();
    }

    void OnRewardedVideoAdsCallback(AdResult result)
    {
        // The callback is one-shot: it unsubscribes on the first result, whatever that result is.
        MonoSingleton<AdsService>.Instance.RewardedVideoAdCallback -= OnRewardedVideoAdsCallback;
        switch (result)
        {
            case AdResult.Failed:
                break;

            case AdResult.Skipped:
                break;

            case AdResult.Finished:
                // Only a finished video reports a successful watch. Failed or skipped results do
                // nothing.
                Singleton<ShopService>.Instance.SendSuccessfulVideoAdWatchedEvent();
                break;
        }

    }

    void ShowTapjoyOfferWall()
    {
        Singleton<TapjoyService>.Instance.ShowOfferWall();
        Hide();
    }
}
