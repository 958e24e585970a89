using System.Collections;
using UnityEngine;

/// <summary>
/// The loader scene's object. It survives the load of the main level, keeps the news counts and
/// whether billing is supported, and once the main level is loaded moves the interface from its
/// Preload page to the start page.
/// </summary>
public class Preloader : MonoBehaviour
{
	protected static Preloader instance = null;
	public static Preloader Instance
	{
		get { return instance; }
	}

	protected bool isBillingSupported = false;
	public bool IsBillingSupported
	{
		get { return isBillingSupported; }
	}

	protected SlotNewsIntegration newsIntegration;
	public SlotNewsIntegration NewsIntegration
	{
		get { return newsIntegration; }
	}

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);

		newsIntegration = new SlotNewsIntegration();
		GoogleIABManager.billingSupportedEvent += OnBillingSupported;
	}

	void OnDestroy()
	{
		GoogleIABManager.billingSupportedEvent -= OnBillingSupported;
		instance = null;
	}

	protected void OnBillingSupported()
	{
		isBillingSupported = true;
	}

	/// <summary>
	/// Called by the main level's UI camera before it builds the interface, which then starts on
	/// the Preload page.
	/// </summary>
	public void OnMainLevelLoaded()
	{
		StartCoroutine(GoToStartPage());
	}

	// Waits until the interface exists and every object of the level has started.
	protected IEnumerator GoToStartPage()
	{
		do
		{
			yield return null;
		}
		while (SlotInterface.Instance == null);

		if (SlotInterface.Instance.State == SlotInterface.Preload)
			SlotInterface.Instance.State = SlotInterface.StartPage;
	}
}
