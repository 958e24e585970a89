// Stand-in for the Google Play billing plugin's event manager: the store's answers arrive as these
// static events, on a later frame, from a component on its own object (made on first use), as a
// plugin's answers come back from the store. There is no store here: what GoogleIAB asks is answered
// unpaid (see GoogleIAB). Only a test's own call raises a success, through the internal Raise methods.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager instance;
	static readonly Queue<Action> pending = new Queue<Action>();

	// queues an answer for the next frame
	static void Answer(Action answer)
	{
		if(instance == null)
			instance = new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>();
		pending.Enqueue(answer);
	}

	void Update()
	{
		int n = pending.Count;
		for(int i = 0; i < n; i++)
			pending.Dequeue()();
	}

	internal static void AnswerQueryInventory()
	{
		Answer(() => {
			if(queryInventorySucceededEvent != null)
				queryInventorySucceededEvent(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
		});
	}

	internal static void AnswerPurchaseFailed(string error)
	{
		Answer(() => {
			if(purchaseFailedEvent != null)
				purchaseFailedEvent(error);
		});
	}

	internal static void AnswerConsumeFailed(string error)
	{
		Answer(() => {
			if(consumePurchaseFailedEvent != null)
				consumePurchaseFailedEvent(error);
		});
	}

	// for tests only: the store's successes
	internal static void RaiseBillingSupported()
	{
		if(billingSupportedEvent != null)
			billingSupportedEvent();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if(queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(purchases, skus);
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		if(purchaseSucceededEvent != null)
			purchaseSucceededEvent(purchase);
	}
}
