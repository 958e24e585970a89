// Stand-in for the GetJar plugin's manager (a component on its own object, made on first use of
// Instance). There is no GetJar account here: not logged in, no prices, and a purchase ends cancelled on
// the next frame. Only a test's own call raises a success (RaisePurchaseSucceeded). Each call is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetJarAndroidManager : MonoBehaviour
{
	public event Action<string> purchaseSucceededEvent;
	public event Action purchaseCancelledEvent;
	public event Action<string> purchaseFailedEvent;

	static GetJarAndroidManager instance;
	readonly Queue<Action> pending = new Queue<Action>();

	public static GetJarAndroidManager Instance
	{
		get
		{
			if(instance == null)
				instance = new GameObject("GetJarAndroidManager").AddComponent<GetJarAndroidManager>();
			return instance;
		}
	}

	public bool IsLogged
	{
		get { return false; }
	}

	public int? GetProductPrice(string productId)
	{
		Debug.Log("GetJar.GetProductPrice(" + productId + ")");
		return null;
	}

	public void BuyProduct(string productName, string title, string description)
	{
		Debug.Log("GetJar.BuyProduct(" + productName + ", " + title + ", " + description + ")");
		pending.Enqueue(() => {
			if(purchaseCancelledEvent != null)
				purchaseCancelledEvent();
		});
	}

	void Update()
	{
		int n = pending.Count;
		for(int i = 0; i < n; i++)
			pending.Dequeue()();
	}

	// for tests only: GetJar's success
	internal void RaisePurchaseSucceeded(string productName)
	{
		if(purchaseSucceededEvent != null)
			purchaseSucceededEvent(productName);
	}
}
