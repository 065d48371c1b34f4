/*
 * Drives the death screen's bottom banner ad and its two popups. RequestBanner creates and loads
 * the BannerView that hideAds and destroyAds act on, so it must run first. Each popup method shows
 * one popup and hides the other.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class sound : MonoBehaviour
{
    public string bannerAdUnitId = "death-screen-banner";

    //Death screen popups: Continue after a video, else Restart and Home
    public GameObject adSuccessfulPopup;
    public GameObject adFailedPopup;

    BannerView bannerView;

    public void RequestBanner()
    {
        bannerView = new BannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void hideAds()
    {
        bannerView.Hide();
    }

    public void destroyAds()
    {
        bannerView.Destroy();
    }

    public void showDeathScreenAdSuccessfulPopup()
    {
        adSuccessfulPopup.SetActive(true);
        adFailedPopup.SetActive(false);
    }

    public void showDeathScreenAdFailedPopup()
    {
        adSuccessfulPopup.SetActive(false);
        adFailedPopup.SetActive(true);
    }
}
