/*
 * Provides one global, string-keyed event bus in which each event name owns an EventArg whose
 * multicast delegate holds all its listeners. Adding under an existing name chains the listener,
 * and removing the last listener deletes the entry. Dispatching invokes every listener
 * synchronously with an optional sender.
 */
using System;
using System.Collections.Generic;

public class EventManager
{
	private EventManager()
	{

	}

	public static EventManager GetInstance
	{
		get
		{
			return eventManager;
		} 
	}

    private static EventManager eventManager = new EventManager();
    // 事件列表

    
    private List<EventArg> callbackList = new List<EventArg>();
    public void AddEventListener(string eventName,Event_CallBack listener)
    {
		EventArg arg = callbackList.Find(a => a.ArgName == eventName);
        if (arg == null)
        {
            arg = new EventArg();
            arg.ArgName = eventName;
            arg.CallBack = listener;
            callbackList.Add(arg);
        }
        else
        {
            // Registering the same listener twice makes it run twice per dispatch.
            arg.CallBack += listener;
        }
    }

    public void RemoveEventListener(string eventName, Event_CallBack listener)
    {
		EventArg arg = callbackList.Find(a => a.ArgName == eventName);
        if (arg != null)
        {
            arg.CallBack -= listener;
            if (arg.CallBack == null)
            {
                callbackList.Remove(arg);
            }
        }
    }

    public void DispatchEvent(string eventName, object sender = null)
    {
		// Unknown names are ignored, and an exception in one listener stops the rest of the chain.
		EventArg arg = callbackList.Find(a => a.ArgName == eventName);
        if (arg != null)
        {
            arg.CallBack(sender);
        }
    }
}

public class EventArg : EventArgs
{
    public string ArgName;
    public Event_CallBack CallBack;
}
