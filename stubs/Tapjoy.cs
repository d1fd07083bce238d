// Stand-in for the Tapjoy ad SDK, an ad service that can't be had here: only the members that
// PlacementExample calls. A content request always finds content; showing it plays the video through.
// There is no store and no currency server, so it raises no offer, currency, purchase or reward
// callback by itself; a test may raise any callback through its delegate field, as the SDK would.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public static Action OnOffersResponse;
        public static Action<string> OnOffersResponseFailure;
        public static Action<string, int> OnAwardCurrencyResponse;
        public static Action<string> OnAwardCurrencyResponseFailure;
        public static Action<string, int> OnSpendCurrencyResponse;
        public static Action<string> OnSpendCurrencyResponseFailure;
        public static Action<string, int> OnGetCurrencyBalanceResponse;
        public static Action<string> OnGetCurrencyBalanceResponseFailure;
        public static Action<string, int> OnEarnedCurrency;
        public static Action OnVideoStart;
        public static Action<string> OnVideoError;
        public static Action OnVideoComplete;

        public static void ShowDefaultEarnedCurrencyAlert()
        {
            Debug.Log("Tapjoy: earned currency alert shown");
        }
    }

    public class TJPlacement
    {
        public static Action<TJPlacement> OnRequestSuccess;
        public static Action<TJPlacement, string> OnRequestFailure;
        public static Action<TJPlacement> OnContentReady;
        public static Action<TJPlacement> OnContentShow;
        public static Action<TJPlacement> OnContentDismiss;
        public static Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
        public static Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

        readonly string placementName;
        bool content;

        TJPlacement(string placementName)
        {
            this.placementName = placementName;
        }

        public static TJPlacement CreatePlacement(string placementName)
        {
            return new TJPlacement(placementName);
        }

        public string GetName()
        {
            return placementName;
        }

        public bool IsContentAvailable()
        {
            return content;
        }

        public bool IsContentReady()
        {
            return content;
        }

        public void RequestContent()
        {
            content = true;
            OnRequestSuccess?.Invoke(this);
            OnContentReady?.Invoke(this);
        }

        /// <summary>
        /// Ready content is shown, its video played to the end and dismissed, and it is used up.
        /// </summary>
        public void ShowContent()
        {
            if (!content)
            {
                Debug.Log("Tapjoy: no content ready for " + placementName);
                return;
            }
            content = false;
            OnContentShow?.Invoke(this);
            Tapjoy.OnVideoStart?.Invoke();
            Tapjoy.OnVideoComplete?.Invoke();
            OnContentDismiss?.Invoke(this);
        }
    }

    public class TJActionRequest
    {
        public void Completed()
        {
            Debug.Log("Tapjoy: action request completed");
        }
    }
}
