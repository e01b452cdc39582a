using System;
using System.Collections.Generic;
using Hotfix.Popup.Shop;
using UnityEngine;

namespace Assets.CaPro.Scripts.Manager
{
    public class InAppPurchaseStoreControler : MonoBehaviour
    {
        public static InAppPurchaseStoreControler Instance { get; private set; }

        public void InitIAP(List<ProductIap> products) { throw new NotImplementedException("issue 5"); }
        public void InitiatePurchase(string productId, string transId) { throw new NotImplementedException("issue 5"); }
    }
}
