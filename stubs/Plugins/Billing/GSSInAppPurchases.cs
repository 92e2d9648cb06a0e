// Stand-in of the GSS in-app billing package: no store is reached; PurchaseItem prints one line and answers unpaid
// (PurchaseCanceled). Only a test's own code may set PayForTests to have it answer PurchaseSuccessful instead.
using System;
using UnityEngine;

public interface IGSSInAppPurchases {
	void PurchaseSuccessful(string sku);
	void PurchaseCanceled(string sku);
}

public static class GSSInAppPurchases {
	// For tests only: nothing in the game or the example sets it.
	public static bool PayForTests;

	public static void PurchaseItem(string pSku, IGSSInAppPurchases pListener) {
		Debug.Log("GSSInAppPurchases.PurchaseItem " + pSku + (PayForTests ? " paid" : " canceled"));
		if (PayForTests) {
			pListener.PurchaseSuccessful(pSku);
		} else {
			pListener.PurchaseCanceled(pSku);
		}
	}
}
