/*
 * Checks the static Messenger. A listener added twice is called twice, each RemoveListener takes
 * off one copy, and a broadcast with no listener is silent unless REQUIRE_LISTENER is passed. One
 * message type can't be used with two argument types. Each test calls EngineLoop.Reset first, and
 * the type-clash test removes its int listener in finally because the listener table is static.
 */
using System;
using UnityEngine;
using Xunit;

public class MessengerTests
{
	[Fact]
	public void AddsRemovesAndBroadcasts()
	{
		EngineLoop.Reset();
		int Got = 0;
		// Handler adds its argument, so Got grows by 2 for each call made by a broadcast of 2.
		Callback<int> Handler = i => Got += i;

		Messenger<int>.AddListener(MessengerMessageType.QualitySettingsChanged, Handler);
		Messenger<int>.AddListener(MessengerMessageType.QualitySettingsChanged, Handler);
		Messenger<int>.Broadcast(MessengerMessageType.QualitySettingsChanged, 2);
		// The same delegate is added twice, so one broadcast of 2 gives 4.
		Assert.Equal(4, Got);

		Messenger<int>.RemoveListener(MessengerMessageType.QualitySettingsChanged, Handler);
		Messenger<int>.Broadcast(MessengerMessageType.QualitySettingsChanged, 2);
		// With one copy removed, the next broadcast adds 2 once: 4 becomes 6.
		Assert.Equal(6, Got);

		// The last removal drops the key: a broadcast reaches nobody and needs no listener.
		Messenger<int>.RemoveListener(MessengerMessageType.QualitySettingsChanged, Handler);
		Messenger<int>.Broadcast(MessengerMessageType.QualitySettingsChanged, 2);
		Assert.Equal(6, Got);
		Assert.Throws<MessengerInternal.BroadcastException>(() =>
			Messenger<int>.Broadcast(MessengerMessageType.QualitySettingsChanged, 2, MessengerMode.REQUIRE_LISTENER));
	}

	[Fact]
	public void ThrowsOnATypeClash()
	{
		EngineLoop.Reset();
		Callback<int> Handler = i => { };
		Messenger<int>.AddListener(MessengerMessageType.QualitySettingsChanged, Handler);
		try
		{
			// A bool listener or bool broadcast on a key that an int listener holds throws.
			Assert.Throws<MessengerInternal.ListenerException>(() =>
				Messenger<bool>.AddListener(MessengerMessageType.QualitySettingsChanged, b => { }));
			Assert.Throws<MessengerInternal.BroadcastException>(() =>
				Messenger<bool>.Broadcast(MessengerMessageType.QualitySettingsChanged, true));
		}
		finally
		{
			Messenger<int>.RemoveListener(MessengerMessageType.QualitySettingsChanged, Handler);
		}
	}
}
