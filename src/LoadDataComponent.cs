using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the object tagged LoadDataComponentTag. Everything that reads tuning values registers
/// here (most from their Awake, the interface later from its constructor) and gets its
/// DataInitialization call once the config is read: at this component's Awake for those already
/// registered, at once for those registering after it. So every registrant is initialised before
/// any Start, and before the save component loads.
/// </summary>
public class LoadDataComponent : MonoBehaviour
{
	// Filled from the field initialiser: Register can arrive before this component's Awake.
	protected List<LoadDataInterface> registered = new List<LoadDataInterface>();
	protected bool dataRead = false;

	void Awake()
	{
		// The first use reads the config file.
		ConfigReader config = ConfigReader.Instance;
		dataRead = true;

		foreach (LoadDataInterface data in registered)
		{
			data.DataInitialization();
		}
	}

	// Sent by message with the registrant; the interface is not a UnityEngine object, so the
	// parameter is its interface.
	void Register(LoadDataInterface data)
	{
		registered.Add(data);
		if (dataRead)
			data.DataInitialization();
	}
}
