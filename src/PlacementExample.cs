/*
 * Drives a Tapjoy rewarded-video placement that grants extra lives. IniatePlacement creates the
 * placement and requests its content, ShowAd plays it, and the handlers subscribed in OnEnable
 * react to the SDK's static events, mostly by logging and storing a status message in output.
 * Completing a video hides the video button, writes three lives to the CountKaa key used by the
 * menu and quiz, and reloads the main scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TapjoyUnity;

public class PlacementExample : MonoBehaviour
{   
    public TJPlacement directPlayPlacement;
    public TJPlacement samplePlacement;
    /// <summary>
    /// This name is passed to CreatePlacement and matched in HandlePlacementRequestSuccess, so
    /// changing it changes which request results set contentIsReadyForPlacement.
    /// </summary>
    public string samplePlacementName = "One more life";

    /// <summary>
    /// Latest status text, written by several handlers; each write replaces the previous message.
    /// </summary>
    public string output = String.Empty;
    public bool shouldPreload = true;
    /// <summary>
    /// Set in Awake, so it holds whichever instance woke last.
    /// </summary>
    public static PlacementExample Instance;
    public Text Status;
    /// <summary>
    /// Set true when a request succeeds with content for samplePlacementName, and set false again
    /// when any placement is dismissed.
    /// </summary>
    public bool contentIsReadyForPlacement = false;
    public GameObject ButtonVideo;

    


    #region Monobehaviors Functions

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
       
    }

    /// <summary>
    /// Each call creates a new placement that replaces samplePlacement and requests its content.
    /// The video button is shown straight away whether content is ready or not. IsContentReady
    /// reports only the state at this moment; readiness that comes later arrives through
    /// HandlePlacementContentReady.
    /// </summary>
    public void IniatePlacement()
    {
        if (samplePlacement!=null)
        {
            Debug.Log("I m null fucker ");
        }

        Debug.Log("Placement iniated ");
        
       
        samplePlacement = TJPlacement.CreatePlacement(samplePlacementName);
        samplePlacement.RequestContent();
        ButtonVideo.SetActive(true);

        if (samplePlacement.IsContentReady())
        {
            ButtonVideo.SetActive(true);
            Debug.Log("Content Ready buddy");
        }
        else if(!samplePlacement.IsContentReady())
        {
            Debug.Log("                ///     Content is not Ready buddy");
        }
        
    }
    #endregion

    // Called when user enables component.  Setup delegates here
    #region Delegate Functions
    void OnEnable()
    {
        // Subscribes the handlers to the SDK's static events. Because the events are static, each
        // += here needs its matching -= in OnDisable, or the events keep a reference to this
        // component and keep calling it after it is disabled.
        Debug.Log("C# PlacementExample Enable -- Adding Tapjoy Placement delegates");

        // Offers
        Tapjoy.OnOffersResponse += HandleShowOffers;
        Tapjoy.OnOffersResponseFailure += HandleShowOffersFailure;

        // TJPlacements
        TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
        TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
        TJPlacement.OnContentReady += HandlePlacementContentReady;
        TJPlacement.OnContentShow += HandlePlacementContentShow;
        TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
        TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
        TJPlacement.OnRewardRequest += HandleOnRewardRequest;

        // Currency
        Tapjoy.OnAwardCurrencyResponse += HandleAwardCurrencyResponse;
        Tapjoy.OnAwardCurrencyResponseFailure += HandleAwardCurrencyResponseFailure;
        Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
        Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
        Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
        Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
        Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;

        // Video
        Tapjoy.OnVideoStart += HandleVideoStart;
        Tapjoy.OnVideoError += HandleVideoError;
        Tapjoy.OnVideoComplete += HandleVideoComplete;
    }

    /// <summary>
    /// samplePlacement is assigned only in IniatePlacement, so that must run before this.
    /// </summary>
    public void ShowAd()
    {
        samplePlacement.ShowContent();
    }

    /// <summary>
    /// Removes exactly the handlers OnEnable added, so enabling and disabling repeatedly never
    /// stacks duplicate subscriptions.
    /// </summary>
    void OnDisable()
    {
        Debug.Log("C#: Disabling and removing Tapjoy Delegates");

        // Offers
        Tapjoy.OnOffersResponse -= HandleShowOffers;
        Tapjoy.OnOffersResponseFailure -= HandleShowOffersFailure;

        // TJPlacements
        TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
        TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
        TJPlacement.OnContentReady -= HandlePlacementContentReady;
        TJPlacement.OnContentShow -= HandlePlacementContentShow;
        TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
        TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
        TJPlacement.OnRewardRequest -= HandleOnRewardRequest;

        // Currency
        Tapjoy.OnAwardCurrencyResponse -= HandleAwardCurrencyResponse;
        Tapjoy.OnAwardCurrencyResponseFailure -= HandleAwardCurrencyResponseFailure;
        Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
        Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
        Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
        Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
        Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;

        // Video
        Tapjoy.OnVideoStart -= HandleVideoStart;
        Tapjoy.OnVideoError -= HandleVideoError;
        Tapjoy.OnVideoComplete -= HandleVideoComplete;
    }

    public void HandleShowOffers()
    {
        Debug.Log("C#: HandleShowOffers");

        output = "Offers shown";
    }

    public void HandleShowOffersFailure(string error)
    {
        Debug.Log("C#: HandleShowOffersFailure: " + error);

        output = "Failed to show offers";
    }

    /// <summary>
    /// OnRequestSuccess is static and passes in the placement it concerns, so the name check stops
    /// other placements from marking content ready.
    /// </summary>
    public void HandlePlacementRequestSuccess(TJPlacement placement)
    {
        // You can check for content is available and based on the result, show your reward buttons.
        if (placement.IsContentAvailable() && (placement.GetName() == samplePlacementName))
        {
            Debug.Log("C#: Content available for " + placement.GetName());

            output = "Content available for " + placement.GetName();
            contentIsReadyForPlacement = true;
        }
        else
        {
            output = "No content available for " + placement.GetName();

			Debug.Log("C#: No content available for " + placement.GetName());
        }
    }

    /// <summary>
    /// Only records the failure. contentIsReadyForPlacement keeps its value and no new request is
    /// made.
    /// </summary>
    public void HandlePlacementRequestFailure(TJPlacement placement, string error)
    {
        Debug.Log("C#: HandlePlacementRequestFailure");
        Debug.Log("C#: Request for " + placement.GetName() + " has failed because: " + error);

        output = "Request for " + placement.GetName() + " has failed because: " + error;
    }

    /// <summary>
    /// Only logs and updates output. The available-content branch is empty, so readiness changes
    /// nothing on screen here.
    /// </summary>
    public void HandlePlacementContentReady(TJPlacement placement)
    {
        Debug.Log("C#: HandlePlacementContentReady");
        output = "HandlePlacementContentReady";

        if (placement.IsContentAvailable())
        {
        }

        else
        {
            Debug.Log("C#: no content");
        }  
    }

    public void HandlePlacementContentShow(TJPlacement placement)
    {
        Debug.Log("C#: HandlePlacementContentShow");
    }

    /// <summary>
    /// Clears the ready flag for any dismissed placement, so content counts as ready again only
    /// after another successful request.
    /// </summary>
    public void HandlePlacementContentDismiss(TJPlacement placement)
    {
        Debug.Log("C#: HandlePlacementContentDismiss");

        contentIsReadyForPlacement = false;

        output = "TJPlacement " + placement.GetName() + " has been dismissed";
    }

	/// <summary>
	/// Grants lives by writing three to CountKaa, the key Loader and QuizBoardManager read, then
	/// hides the video button and reloads the main scene. The final log line still runs, because
	/// the scene switch completes on a later frame.
	/// </summary>
	public void HandleVideoComplete()
	{
		ButtonVideo.SetActive(false);  
		Debug.Log("Heyyyyyyyyyyyyyyyyyyyyyyyyy you got 3 life");
		PlayerPrefs.SetInt ("CountKaa", 3);
		SceneManager.LoadScene("offlineMain");
		Debug.Log("C#: HandleVideoComplete");
	}

    private void HandleOnPurchaseRequest(TJPlacement placement, TJActionRequest request, string productId)
    {
        // Your application should implement a way to handle purchases, then call either request.Completed() if it was
        // successful, or request.Failed() if not.
        Debug.Log("C#: HandleOnPurchaseRequest");

        // Assume purchase was completed successfully for testing purposes
        request.Completed();
    }

    private void HandleOnRewardRequest(TJPlacement placement, TJActionRequest request, string itemId, int quantity)
    {
        // Your application should implement a way to handle rewarding the user (usually with an in-app
        // currency), then call either request.Completed() if it was successful, or request.Failed() if not.
        Debug.Log("C#: HandleOnRewardRequest");

        // Assume reward was completed successfully for testing purposes
        request.Completed();
    }

    #endregion

    #region Currency
    /// <summary>
    /// In the currency handlers, each success writes the currency name and balance to output, and
    /// each failure is only logged.
    /// </summary>
    public void HandleAwardCurrencyResponse(string currencyName, int balance)
    {
        Debug.Log("C#: HandleAwardCurrencySucceeded: currencyName: " + currencyName + ", balance: " + balance);

        output = "Awarded Currency -- " + currencyName + " Balance: " + balance;
    }

    public void HandleAwardCurrencyResponseFailure(string error)
    {
        Debug.Log("C#: HandleAwardCurrencyResponseFailure: " + error);
    }

    public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
    {
        Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);

        output = currencyName + " Balance: " + balance;
    }

    public void HandleGetCurrencyBalanceResponseFailure(string error)
    {
        Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
    }

    public void HandleSpendCurrencyResponse(string currencyName, int balance)
    {
        Debug.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);

        output = currencyName + " Balance: " + balance;
    }

    public void HandleSpendCurrencyResponseFailure(string error)
    {
        Debug.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
    }

    /// <summary>
    /// Also sets the Status label to "earned" and asks the SDK to show its built-in earned-currency
    /// alert. Status must be assigned for this to run without error.
    /// </summary>
    public void HandleEarnedCurrency(string currencyName, int amount)
    {
        Debug.Log("C#: HandleEarnedCurrency: currencyName: " + currencyName + ", amount: " + amount);

        output = currencyName + " Earned: " + amount;

        Status.text = "earned";
        Tapjoy.ShowDefaultEarnedCurrencyAlert();
    }
    #endregion

    #region Video
    /// <summary>
    /// Video start and error are only logged. Only HandleVideoComplete hides ButtonVideo, so the
    /// button stays visible after an error.
    /// </summary>
    public void HandleVideoStart()
    {
        Debug.Log("C#: HandleVideoStarted");
    }

    public void HandleVideoError(string status)
    {
        Debug.Log("C#: HandleVideoError, status: " + status);
    }
	#endregion
}
