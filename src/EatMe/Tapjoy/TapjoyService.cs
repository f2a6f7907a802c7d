/*
 * Bridges the Tapjoy SDK to the game's sale and purchase flow. Initialization subscribes to the
 * SDK's static placement and connection events. A successful connect creates an offer-wall
 * placement and a starter-pack placement and requests content for both, and each dismiss requests
 * them again. When starter-pack content is ready, the sale name goes into ActiveSale and listeners
 * are notified. A purchase request from that placement is handed to ServiceIAP, and the matching
 * purchase success clears the sale and raises OnStarterPackPurchased.
 */
using BranoVex.Util;
using TapjoyUnity;
using EatMe.Scripts.Util;
using BranoVex.InAppPurchase;
using EatMe.Scripts.GameData;
using System;

namespace EatMe.Tapjoy
{
	public class TapjoyService : Singleton<TapjoyService> {

        private TJPlacement offerWallPlacement;
        private TJPlacement starterPack;
        private const string SALE_FORMAT = "Sale_{0}";
        public event Action OnStarterPackContentReady, OnStarterPackPurchased;
        private string saleProductId;
        private readonly string starterPackName = "StarterPack";

        public string ActiveSale { get; set; } 
        public TapjoyService()
        { }

        /// <summary>
        /// The handlers hang on the SDK's static events, so callbacks for every placement arrive
        /// here and are told apart by placement name. The placements themselves exist only after
        /// OnSuccessfullyConnected has run.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            TJPlacement.OnRequestSuccess += OnContentRequestSuccess;
            TJPlacement.OnRequestFailure += OnRequestFailure;
            TJPlacement.OnContentReady += OnContentReady;
            TJPlacement.OnContentDismiss += OnContentDismiss;
            TJPlacement.OnPurchaseRequest += OnPurchaseRequest;

            TapjoyUnity.Tapjoy.OnConnectSuccess += OnSuccessfullyConnected;
            TapjoyUnity.Tapjoy.OnConnectFailure += OnFailedToConnectToTapjoy;
            TapjoyUnity.Tapjoy.OnSetUserIDFailure += OnSetUserIDFailure;
        }

        /// <summary>
        /// Retries by setting the ID again from the stored player ID; a further failure comes back
        /// here.
        /// </summary>
        private void OnSetUserIDFailure(string errorMessage)
        {
            Debug.LogWarningFormat("Tapjoy Set UserId Failed : {0}", errorMessage);
            TapjoyUnity.Tapjoy.SetUserID(GameDataContainer.PlayerData.PlayerId.ToString());
        }


        /// <summary>
        /// Only the starter-pack placement leads to a purchase. The product ID is stored and the
        /// purchase listener added only when nothing is pending, so repeated requests do not stack
        /// OnPurchaseSuccess handlers, yet each request still starts a purchase.
        /// </summary>
        void OnPurchaseRequest(TJPlacement placement, TJActionRequest request, string productId){
            Debug.Log("Tapjoy Content is now ready to Purchase! " + placement.GetName() + " ID :: " + productId);
            if(placement.GetName() == starterPackName) {
                if(string.IsNullOrEmpty(saleProductId)){
                    saleProductId = productId;
                    MonoSingleton<ServiceIAP>.Instance.OnSuccessfulPurchaseEvent += OnPurchaseSuccess;
                }
                MonoSingleton<ServiceIAP>.Instance.PurchaseConsumableProduct(productId);
            }
        }

        /// <summary>
        /// Ignores purchases of other products. On a match it clears the pending ID and
        /// unsubscribes, which lets the next purchase request subscribe again, and it empties
        /// ActiveSale before notifying listeners.
        /// </summary>
        void OnPurchaseSuccess(string productId){
            if (productId.CompareTo(saleProductId) == 0){
                saleProductId = string.Empty;
                MonoSingleton<ServiceIAP>.Instance.OnSuccessfulPurchaseEvent -= OnPurchaseSuccess;
                ActiveSale = string.Empty;
                if(OnStarterPackPurchased != null){
                    OnStarterPackPurchased();
                }
            }
        }

		/// <summary>
		/// Fires for either placement; both are requested again so that content is loaded before
		/// the next ShowOfferWall or ShowStarterPack.
		/// </summary>
		void OnContentDismiss (TJPlacement placement)
		{
			Debug.Log("Tapjoy offerwall closed, requesting new content");
            // After dismissing the view, request new client content again
            offerWallPlacement.RequestContent();
            starterPack.RequestContent();
        }

        void OnFailedToConnectToTapjoy()
        {
            Debug.LogWarning("Tapjoy Failed to connect to tapjoy");
        }
        
        void OnSuccessfullyConnected()
        {
            Debug.Log("Tapjoy successfully connected!");
            offerWallPlacement = TJPlacement.CreatePlacement("OfferWallRequest");
            offerWallPlacement.RequestContent();
            
            starterPack = TJPlacement.CreatePlacement(starterPackName);
            starterPack.RequestContent();
        }

       
        void OnContentRequestSuccess(TJPlacement placement)
        {
            Debug.Log("Tapjoy Content Request Success: " + placement.GetName());
        }

        void OnContentReady(TJPlacement placement)
        {
            Debug.Log("Tapjoy Content is now ready to show! " + placement.GetName());
            if(placement.GetName() == starterPackName && placement.IsContentAvailable()){
                // The key is "Sale_StarterPack". Its expiry, 24 hours after content first became
                // ready, is written only when the key is absent, so later ready events keep the
                // original deadline. The time is stored as DateTime's default local-time string.
                if (!UnityEngine.PlayerPrefs.HasKey(string.Format(SALE_FORMAT, starterPackName))) {
                    UnityEngine.PlayerPrefs.SetString(string.Format(SALE_FORMAT, starterPackName), DateTime.Now.AddHours(24).ToString());
                    UnityEngine.PlayerPrefs.Save();
                }
                ActiveSale = string.Format(SALE_FORMAT, starterPackName);
                if(OnStarterPackContentReady != null){
                    OnStarterPackContentReady();
                }
            }
        }

		void OnRequestFailure (TJPlacement placement, string error)
		{
			Debug.LogWarning("Failed to request Tapjoy content! " + placement.GetName() + " error : " + error);
		}

        /// <summary>
        /// Before a connect succeeds the placement is null, and while content is still loading
        /// IsContentAvailable is false; in both cases the call only writes a log line.
        /// </summary>
        public void ShowOfferWall()
        {
            if (offerWallPlacement != null && offerWallPlacement.IsContentAvailable())
            {
                Debug.Log("Calling Tapjoy Show Content!");
                offerWallPlacement.ShowContent();
            }
            else
            {
                Debug.Log("No Tapjoy content available!");
            }
        }

        public void ShowStarterPack()
        {
            if (starterPack != null && starterPack.IsContentAvailable())
            {
                Debug.Log("Calling Tapjoy Show StarterPack!");
                starterPack.ShowContent();
            }
            else
            {
                Debug.Log("No Tapjoy StarterPack available!");
            }
        }

        /// <summary>
        /// Needs a created placement with loaded content and a non-null ActiveSale.
        /// </summary>
        public bool IsStarterPackReady(){
            return starterPack != null 
                && starterPack.IsContentAvailable() 
                && ActiveSale != null;
        }
    }
}
