// Stand-in for the Google Play billing plugin's event manager: the store's answers arrive as these
// static events, on a later frame, from a component on its own object (made on first use), as a
// plugin's answers come back from the store. The plugin starts with the app: billing is reported supported
// on the frame after the game first listens for it. What GoogleIAB asks is answered unpaid (see GoogleIAB).
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent
	{
		add
		{
			if(billingSupported == null)
				Answer(() => {
					if(billingSupported != null)
						billingSupported();
				});
			billingSupported += value;
		}
		remove { billingSupported -= value; }
	}
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static Action billingSupported;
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

	internal static void AnswerQueryInventory(List<GoogleSkuInfo> products)
	{
		Answer(() => {
			if(queryInventorySucceededEvent != null)
				queryInventorySucceededEvent(new List<GooglePurchase>(), products);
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
}
