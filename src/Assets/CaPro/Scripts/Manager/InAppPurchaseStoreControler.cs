/*
 * Buys store products on behalf of an order the shop has already made. InitIAP registers the
 * product ids with Unity Purchasing, whose OnInitialized hands back the controller that
 * InitiatePurchase needs. InitiatePurchase keeps the order's transId, and when the store delivers
 * the payment, ProcessPurchase sends that transId with the receipt to the web API.
 * ConfirmOrderDone then shows one popup: the transport error, the server's localized message, or
 * the gold added.
 */
using System.Collections.Generic;
using Assets.CaPro.Scripts.Popup.Model;
using BaseConnect;
using DorreRix;
using Hotfix.Popup.Shop;
using MiniGame;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.CaPro.Scripts.Manager
{
    /// <summary>
    /// Sells the web API's gold packs through the app store. A paid purchase is confirmed with the
    /// web API under the order the shop created; the balance push of the game server shows the gold.
    /// </summary>
    public class InAppPurchaseStoreControler : MonoBehaviour, IStoreListener
    {
        public static InAppPurchaseStoreControler Instance { get; private set; }

        private IStoreController storeController;
        /// <summary>
        /// Holds one order at a time: the transId of the latest InitiatePurchase is the one
        /// ProcessPurchase confirms.
        /// </summary>
        private string transId;

        private void Awake()
        {
            Instance = this;
        }

        public void InitIAP(List<ProductIap> products)
        {
            UnityPurchasing.Initialize(this, products.ConvertAll(p => p.ProductId));
        }

        public void InitiatePurchase(string productId, string transId)
        {
            this.transId = transId;
            // storeController is null until OnInitialized has run, so a purchase can begin only
            // after InitIAP's initialization has finished.
            storeController.InitiatePurchase(productId);
        }

        public void OnInitialized(IStoreController controller)
        {
            storeController = controller;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            MiniGameManager.Instance.ShowCommandPopup(MyLocalization.GetText("IAP_PURCHASE_FAILED"));
        }

        public PurchaseProcessingResult ProcessPurchase(Product product)
        {
            MyConnector.instance.ConfirmIapOrder(transId, product.receipt, ConfirmOrderDone);
            // The store is told Complete at once, while the web API confirmation goes on in the
            // background and reports through ConfirmOrderDone.
            return PurchaseProcessingResult.Complete;
        }

        private void ConfirmOrderDone(ResponseData response)
        {
            if (response.errorCode != 0)
            {
                MiniGameManager.Instance.ShowCommandPopup(MyLocalization.GetText(response.errorMessage));
                return;
            }
            ResponseModel<ResponseIapBilling> model = JsonConvert.DeserializeObject<ResponseModel<ResponseIapBilling>>(Utils.DecryptionData(response.data));
            if (model.Code != 0)
            {
                MiniGameManager.Instance.ShowCommandPopup(MyLocalization.GetText(model.Messenger));
                return;
            }
            MiniGameManager.Instance.ShowCommandPopup(string.Format(MyLocalization.GetText("IAP_PURCHASE_SUCCESS"), Utils.formatMoney(model.DataResponse.GoldAdd)));
        }
    }
}
