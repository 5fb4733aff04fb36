// Stand-in for the event hub the game was written against (an outside script that no package
// registry serves). Written from the game's calls: typed listeners per GameEvent, run in the
// order they were added, and Cleanup for scene changes. It is compiled into the game.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

public static class Messenger
{
	static Dictionary<GameEvent, Delegate> eventTable = new Dictionary<GameEvent, Delegate>();
	static List<GameEvent> permanentEvents = new List<GameEvent>();

	/// <summary>
	/// A permanent event keeps its listeners through Cleanup.
	/// </summary>
	public static void MarkAsPermanent(GameEvent eventType)
	{
		if (!permanentEvents.Contains(eventType))
			permanentEvents.Add(eventType);
	}

	/// <summary>
	/// Drops the listeners of every event that is not permanent.
	/// </summary>
	public static void Cleanup()
	{
		List<GameEvent> toRemove = new List<GameEvent>();
		foreach (GameEvent eventType in eventTable.Keys)
		{
			if (!permanentEvents.Contains(eventType))
				toRemove.Add(eventType);
		}
		foreach (GameEvent eventType in toRemove)
			eventTable.Remove(eventType);
	}

	public static void AddListener(GameEvent eventType, Callback handler)
	{
		eventTable[eventType] = (Callback)CheckListener(eventType, handler) + handler;
	}

	public static void AddListener<T>(GameEvent eventType, Callback<T> handler)
	{
		eventTable[eventType] = (Callback<T>)CheckListener(eventType, handler) + handler;
	}

	public static void AddListener<T, U>(GameEvent eventType, Callback<T, U> handler)
	{
		eventTable[eventType] = (Callback<T, U>)CheckListener(eventType, handler) + handler;
	}

	public static void Broadcast(GameEvent eventType)
	{
		Callback callback = GetListeners<Callback>(eventType);
		if (callback != null)
			callback();
	}

	public static void Broadcast<T>(GameEvent eventType, T arg1)
	{
		Callback<T> callback = GetListeners<Callback<T>>(eventType);
		if (callback != null)
			callback(arg1);
	}

	public static void Broadcast<T, U>(GameEvent eventType, T arg1, U arg2)
	{
		Callback<T, U> callback = GetListeners<Callback<T, U>>(eventType);
		if (callback != null)
			callback(arg1, arg2);
	}

	/// <summary>
	/// Returns the listeners already added, after checking that the new one has their signature.
	/// </summary>
	static Delegate CheckListener(GameEvent eventType, Delegate listenerBeingAdded)
	{
		Delegate listeners;
		eventTable.TryGetValue(eventType, out listeners);
		if (listeners != null && listeners.GetType() != listenerBeingAdded.GetType())
		{
			throw new InvalidOperationException(string.Format(
				"Attempting to add listener with inconsistent signature for event {0}. Current listeners have type {1} and listener being added has type {2}",
				eventType, listeners.GetType().Name, listenerBeingAdded.GetType().Name));
		}
		return listeners;
	}

	/// <summary>
	/// Null when nobody listens; throws when the listeners take other arguments than the broadcast.
	/// </summary>
	static T GetListeners<T>(GameEvent eventType) where T : Delegate
	{
		Delegate listeners;
		if (!eventTable.TryGetValue(eventType, out listeners) || listeners == null)
			return null;

		T callback = listeners as T;
		if (callback == null)
		{
			throw new InvalidOperationException(string.Format(
				"Broadcasting message {0} but listeners have a different signature than the broadcaster: listeners have type {1}, broadcast has type {2}",
				eventType, listeners.GetType().Name, typeof(T).Name));
		}
		return callback;
	}
}
