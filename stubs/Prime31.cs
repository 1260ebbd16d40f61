// Stand-ins for the Prime31 ad, billing and alert plug-ins for Android (namespace Prime31). They are not the
// services. The ad and alert stand-ins record each call as "method arg ..." in their calls list and raise no
// event by themselves: the services' callbacks, the managers' events, are raised by whoever plays the service
// (a test, or the host). The billing stand-in answers unpaid: it holds no purchase unless a test's own call
// puts one in GoogleIAB.purchases, and it answers as the store would from what it holds.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static readonly List<string> calls = new List<string>();

        public static void showAlert(string title, string message, string positiveButton) { calls.Add("showAlert " + title + " " + message + " " + positiveButton); }

        public static void resetAskForReview() { calls.Add("resetAskForReview"); }
    }

    public static class EtceteraAndroidManager
    {
        public static Action<string> alertButtonClickedEvent;
    }

    public enum AdMobAndroidAd { phone320x50, tablet728x90 }

    public enum AdMobAdPlacement { BottomCenter }

    public static class AdMobAndroid
    {
        public static readonly List<string> calls = new List<string>();
        public static bool interstitialReady;

        /// <summary>
        /// The ad unit id is left out of the record and no banner appears. The AdMob plug-in
        /// creates a banner for that id.
        /// </summary>
        public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement) { calls.Add("createBanner " + type + " " + placement); }

        public static void hideBanner(bool shouldHide) { calls.Add("hideBanner " + shouldHide); }

        public static bool isInterstitalReady() { return interstitialReady; }

        /// <summary>
        /// The id is dropped and interstitialReady never changes here. The plug-in loads an ad for
        /// that id and reports the result through AdMobAndroidManager's events.
        /// </summary>
        public static void requestInterstital(string adUnitId) { calls.Add("requestInterstital"); }
    }

    public static class AdMobAndroidManager
    {
        public static Action interstitialReceivedAdEvent;
        public static Action<string> interstitialFailedToReceiveAdEvent;
    }

    public static class ChartboostAndroid
    {
        public static readonly List<string> calls = new List<string>();
        public static readonly List<string> cachedInterstitials = new List<string>();

        public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession) { calls.Add("init"); }

        public static void setImpressionsUseActivities(bool impressionsUseActivities) { calls.Add("setImpressionsUseActivities " + impressionsUseActivities); }

        public static bool hasCachedInterstitial(string location) { return cachedInterstitials.Contains(location); }

        public static void cacheInterstitial(string location) { calls.Add("cacheInterstitial " + location); }

        public static void showMoreApps(string location) { calls.Add("showMoreApps " + location); }

        public static void cacheMoreApps(string location) { calls.Add("cacheMoreApps " + location); }
    }

    public static class ChartboostAndroidManager
    {
        public static Action<string> didCacheInterstitialEvent, didFailToCacheInterstitialEvent, didCacheMoreAppsEvent, didFailToCacheMoreAppsEvent;
        public static Action<int> didCompleteRewardedVideoEvent;
        public static Action<string, string> didFailToLoadRewardedVideoEvent;
    }

    public class GooglePurchase
    {
        public enum GooglePurchaseState { Purchased, Canceled, Refunded }

        public string productId;
        public GooglePurchaseState purchaseState;
    }

    public class GoogleSkuInfo
    {
    }

    public static class GoogleIAB
    {
        // The purchases that the store holds for this user.
        public static readonly List<GooglePurchase> purchases = new List<GooglePurchase>();

        /// <summary>
        /// The public key is ignored, and billingSupportedEvent fires at once, inside this call.
        /// The plug-in checks billing with Google Play and answers later.
        /// </summary>
        public static void init(string publicKey)
        {
            if (GoogleIABManager.billingSupportedEvent != null) GoogleIABManager.billingSupportedEvent();
        }

        public static void queryInventory(string[] skus)
        {
            List<GooglePurchase> held = purchases.FindAll(purchase => Array.IndexOf(skus, purchase.productId) >= 0);
            // The SKU details list is always empty here. The plug-in fills it with the store's
            // details for the queried skus.
            if (GoogleIABManager.queryInventorySucceededEvent != null) GoogleIABManager.queryInventorySucceededEvent(held, new List<GoogleSkuInfo>());
        }

        public static void consumeProduct(string productId)
        {
            GooglePurchase held = purchases.Find(purchase => purchase.productId == productId && purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased);
            purchases.Remove(held);
            if (held != null && GoogleIABManager.consumePurchaseSucceededEvent != null) GoogleIABManager.consumePurchaseSucceededEvent(held);
            else if (held == null && GoogleIABManager.consumePurchaseFailedEvent != null) GoogleIABManager.consumePurchaseFailedEvent("Item not owned: " + productId);
        }
    }

    public static class GoogleIABManager
    {
        public static Action billingSupportedEvent;
        public static Action<GooglePurchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
        public static Action<string> purchaseFailedEvent, consumePurchaseFailedEvent;
        public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    }

    // The host's fresh start of the plug-ins: nothing recorded, held or listening.
    public static class PluginStandIns
    {
        public static void Reset()
        {
            EtceteraAndroid.calls.Clear();
            AdMobAndroid.calls.Clear();
            AdMobAndroid.interstitialReady = false;
            ChartboostAndroid.calls.Clear();
            ChartboostAndroid.cachedInterstitials.Clear();
            GoogleIAB.purchases.Clear();
            EtceteraAndroidManager.alertButtonClickedEvent = null;
            AdMobAndroidManager.interstitialReceivedAdEvent = null;
            AdMobAndroidManager.interstitialFailedToReceiveAdEvent = null;
            ChartboostAndroidManager.didCacheInterstitialEvent = ChartboostAndroidManager.didFailToCacheInterstitialEvent = null;
            ChartboostAndroidManager.didCacheMoreAppsEvent = ChartboostAndroidManager.didFailToCacheMoreAppsEvent = null;
            ChartboostAndroidManager.didCompleteRewardedVideoEvent = null;
            ChartboostAndroidManager.didFailToLoadRewardedVideoEvent = null;
            GoogleIABManager.billingSupportedEvent = null;
            GoogleIABManager.purchaseSucceededEvent = GoogleIABManager.consumePurchaseSucceededEvent = null;
            GoogleIABManager.purchaseFailedEvent = GoogleIABManager.consumePurchaseFailedEvent = null;
            GoogleIABManager.queryInventorySucceededEvent = null;
        }
    }
}
