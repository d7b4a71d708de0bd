/*
 * Sends typed events keyed by MessengerMessageType through a delegate table shared by every
 * Messenger<T>. Listeners are chained into one multicast delegate per message type. Broadcast
 * calls that chain with one argument.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

static public class Messenger<T>
{
    /// <summary>
    /// One table serves every T, so a message type must always be used with the same argument type.
    /// </summary>
    private static Dictionary<MessengerMessageType,Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(MessengerMessageType eventType, Callback<T> handler)
    {
        // Debug
        MessengerInternal.OnListenerAdding(eventType, handler);
        // Delegate.Combine with a null existing entry returns the handler alone; an entry stored
        // under a different Callback type makes the cast throw.
        eventTable[eventType] = (Callback<T>)Delegate.Combine((Callback<T>)eventTable[eventType], handler);
    }
    public static void RemoveListener(MessengerMessageType eventType, Callback<T> handler)
    {
        // Debug
        MessengerInternal.OnListenerRemoving(eventType, handler);
        // Delegate.Remove drops the last matching registration, and removing the last handler
        // leaves null.
        eventTable[eventType] = (Callback<T>)Delegate.Remove((Callback<T>)eventTable[eventType], handler);
        MessengerInternal.OnListenerRemoved(eventType);
    }


    public static void Broadcast(MessengerMessageType eventType, T arg1)
    {
        Messenger<T>.Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
    }
        
    public static void Broadcast(MessengerMessageType eventType, T arg1, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
		Delegate d;
		// A message type with no entry is ignored; an entry that is null or of another Callback
		// type throws the signature exception.
		if( eventTable.TryGetValue(eventType, out d) )
		{
			Callback<T> callback = d as Callback<T>;
						
			if (callback != null)
			{
				callback(arg1);
			}
			else
			{
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}
}

/// <summary>
/// The table and checks shared by every Messenger<T>. A key exists only while it holds listeners,
/// so a broadcast finds no entry when nobody listens.
/// </summary>
static public class MessengerInternal
{
    public class ListenerException : Exception { public ListenerException(string msg) : base(msg) { } }
    public class BroadcastException : Exception { public BroadcastException(string msg) : base(msg) { } }

    public static readonly Dictionary<MessengerMessageType,Delegate> eventTable = new Dictionary<MessengerMessageType,Delegate>();
    public const MessengerMode DEFAULT_MODE = MessengerMode.DONT_REQUIRE_LISTENER;

    public static void OnListenerAdding(MessengerMessageType eventType, Delegate listenerBeingAdded)
    {
        if (!eventTable.ContainsKey(eventType))
        {
            eventTable.Add(eventType, null);
        }
        Delegate d = eventTable[eventType];
        if (d != null && d.GetType() != listenerBeingAdded.GetType())
        {
            throw new ListenerException("Listener for " + eventType + " has type " + listenerBeingAdded.GetType().Name + " but the listeners there have type " + d.GetType().Name + ".");
        }
    }

    public static void OnListenerRemoving(MessengerMessageType eventType, Delegate listenerBeingRemoved)
    {
        // The same checks as adding; a key without listeners is left null and OnListenerRemoved drops it.
        OnListenerAdding(eventType, listenerBeingRemoved);
    }

    public static void OnListenerRemoved(MessengerMessageType eventType)
    {
        if (eventTable[eventType] == null)
        {
            eventTable.Remove(eventType);
        }
    }

    public static void OnBroadcasting(MessengerMessageType eventType, MessengerMode mode)
    {
        if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType))
        {
            throw new BroadcastException("Broadcasting message " + eventType + " but no listener found.");
        }
    }

    public static BroadcastException CreateBroadcastSignatureException(MessengerMessageType eventType)
    {
        return new BroadcastException("Broadcasting message " + eventType + " but listeners have a different signature than the broadcaster.");
    }
}
