/*
 * Reports purchase and product data to subscribers through static events without contacting any
 * store. PurchaseProduct raises the started event and then the success event, synchronously inside
 * the call. RequestProductData hands over the DebugProducts list, which starts empty. Init does
 * nothing with its key.
 */
using System;
using System.Collections.Generic;

public class F84IAPManager
{
    /// <summary>
    /// A read-only product record whose fields are set only by the constructor.
    /// </summary>
    public class IAPProduct
    {
        private string m_productID;
        private string m_title;
        private string m_description;
        private string m_formattedPrice;

        public IAPProduct(string id, string title, string description, string formattedPrice)
        {
            m_productID = id;
            m_title = title;
            m_description = description;
            m_formattedPrice = formattedPrice;
        }

        public string ProductID
        {
            get { return m_productID; }
        }

        public string Title
        {
            get { return m_title; }
        }

        public string Description
        {
            get { return m_description; }
        }

        public string FormattedPrice
        {
            get { return m_formattedPrice; }
        }
    }

    private static bool s_isBillingSupported = false;
    /// <summary>
    /// The list is exposed by reference through DebugProducts, so anything added there is what
    /// RequestProductData delivers.
    /// </summary>
    private static List<IAPProduct> s_debugProducts = new List<IAPProduct>();

    public static event Action<List<IAPProduct>> RequestProductDataSuccessfulEvent;
    public static event Action RequestProductDataFailedEvent;
    public static event Action PurchaseStartedEvent;
    public static event Action<string> PurchaseSuccessfulEvent;
    public static event Action PurchaseFailedEvent;
    public static event Action BillingSupportedEvent;

    public static List<IAPProduct> DebugProducts
    {
        get { return s_debugProducts; }
    }

    public static bool CanMakePayments
    {
        // Always true, so the guard in RequestProductData never returns early.
        get { return true; }
    }

    public static void Init(string androidPublicKey)
    {
    }

    public static void PurchaseProduct(string productID)
    {
        // The started event comes first and success follows at once. No code in this class raises
        // PurchaseFailedEvent.
        if(PurchaseStartedEvent != null)
            PurchaseStartedEvent.Invoke();

        if(PurchaseSuccessfulEvent != null)
            PurchaseSuccessfulEvent.Invoke(productID);
    }

    public static void RequestProductData(string[] productIDs)
    {
        if(!CanMakePayments)
        {
            return;
        }

        // Subscribers receive the shared list itself, not a copy.
        if(RequestProductDataSuccessfulEvent != null)
            RequestProductDataSuccessfulEvent.Invoke(DebugProducts);
    }
}//ends F84IAPManager
