/*
 * Keeps cached unread and total message counts current from native events. The constructor
 * subscribes to three dispatcher events; availability and new-message events re-read both counts
 * and then notify the slot interface, if one exists. App-version events are ignored.
 */
using System;

public class SlotNewsIntegration
{

	public int newsUnread;
	public int newsTotal;

	public SlotNewsIntegration()
	{
		ObjCDispatcher.Instance.RegisterEvent("MCUtilsAvailabilityChanged",new Action<string>(onAvailabilityChanged));
		ObjCDispatcher.Instance.RegisterEvent("MCUtilsNewMessages",new Action<string>(onNewMessagesChanged));
		ObjCDispatcher.Instance.RegisterEvent("MCUtilsNewAppAvailable",new Action<string>(onNewApplicationVersionAvailable));
	}
	
	public void onAvailabilityChanged(string param)
	{
		UpdateMessagesCount();
		
		if (null!=SlotInterface.Instance)
		{
			SlotInterface.Instance.onNewsUpdated();	
		}
	}

	public void onNewMessagesChanged(string param)
	{
		UpdateMessagesCount();
		
		if (null!=SlotInterface.Instance)
		{
			SlotInterface.Instance.onNewsUpdated();	
		}
	}
	
	public void onNewApplicationVersionAvailable(string param)
	{
	}


	public void UpdateMessagesCount()
	{
		// Both start at -1, so if the binding leaves its ref arguments untouched, -1 is stored in
		// both fields.
		int unread = -1;
		int total = -1;
		DALTETEC.Norronor.MCUtilsBindings.GetMessagesCount (ref unread, ref total);
		newsUnread = unread;
		newsTotal = total;
	}
}
