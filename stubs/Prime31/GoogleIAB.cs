// Stand-in for Prime31's Google in-app billing plugin (GoogleIAB, GoogleIABManager, IAP, IAPProduct, GooglePurchase, Utils): answers unpaid.
#pragma warning disable CS0067 // events the stand-in never raises
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class GoogleIAB
	{
		// Billing is there, as on a device with the store; nothing has been bought.
		public static void init(string publicKey)
		{
			GoogleIABManager.RaiseBillingSupported();
		}

		public static void consumeProduct(string sku)
		{
		}
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;

		internal static void RaiseBillingSupported()
		{
			if (billingSupportedEvent != null)
				billingSupportedEvent();
		}
	}

	public static class IAP
	{
		// Stays empty: nothing has been bought.
		public static List<GooglePurchase> androidPurchasedItems = new List<GooglePurchase>();

		// Set only by a test: the next purchase call succeeds, then the switch turns off again.
		public static bool TestSucceedNextPurchase;

		public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
		{
			completionHandler(new List<IAPProduct>());
		}

		public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			Purchase(completionHandler);
		}

		public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			Purchase(completionHandler);
		}

		static void Purchase(Action<bool, string> completionHandler)
		{
			bool succeed = TestSucceedNextPurchase;
			TestSucceedNextPurchase = false;
			completionHandler(succeed, succeed ? string.Empty : "Purchase failed: not paid");
		}
	}

	public class IAPProduct
	{
		public string productId;
		public string title;
		public string price;
	}

	public class GooglePurchase
	{
		public enum GooglePurchaseState { Purchased, Refunded }

		public string productId;
		public GooglePurchaseState purchaseState;
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(obj);
		}
	}
}
