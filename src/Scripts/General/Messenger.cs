using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Messenger.cs - callback-based messaging system
/// </summary>
/// 
/// Use this static class for decoupled callback-style
/// communication between Unity objects.  C# delegates 
/// are used as the callback mechanism; this means that
/// the sender and receiver do not require a direct
/// reference to one another.  
/// 
/// There is no need to attach this script to any Unity
/// object.  There are four supported delegate signatures, 
/// depending on the needs of the sender and receiver.
/// Several handlers may listen to the same event.
/// 
/// Example use:
/// class SomeClassThatWantsToListenToTheScoreChangedEvent {
///		void Start() {
///			Messenger<int, int>.AddListener("score changed", scoreChangedDelegateMethod);
///		}
///		
///		void scoreChangedDelegateMethod(int oldScore, int newScore) {
///			print("score changed from " + oldScore + " to " + newScore);
///		}
///		
///		void OnDestroy() {
///			Messenger<int, int>.RemoveListener("score changed", scoreChangedDelegateMethod);
///		}
/// }
/// 
/// class SomeOtherClassWhichTendsToIncreaseTheScore {
///		void increaseTheScore() {
///			int oldScore = score;
///			score += 10;
///			Messenger<int, int>.Invoke("score changed", oldScore, score);
///		}
/// }
/// 
/// Note: if you're looking for the decoupling of a system, you should prefer
/// C# events instead.  This system is intended for times when events cannot
/// be used.
public static class Messenger
{
	#region private members

	/// <summary>
	/// One table per Messenger class. Messenger, Messenger&lt;T&gt;, Messenger&lt;T, U&gt; and so
	/// on each have their own static table. A listener added under one signature is never reached
	/// by an Invoke under another, even with the same event name.
	/// </summary>
	private static Dictionary<string, System.Delegate> eventTable = new Dictionary<string, System.Delegate>();

	#endregion
	#region helpers

	public static void AddListener(string eventType, Callback handler)
	{
		// AddListener and RemoveListener both lock the table, so they cannot interleave with each
		// other.
		lock(eventTable) 
		{
			// Register event if not yet known
			if (!eventTable.ContainsKey(eventType))
				eventTable.Add(eventType, null);

			// Assign new handler.
			eventTable[eventType] = (Callback)eventTable[eventType] + handler;
		}
	}

	/// <summary>
	/// Every AddListener needs a matching RemoveListener, usually in OnDisable or OnDestroy.
	/// Otherwise the static table keeps the handler and its object alive.
	/// </summary>
	public static void RemoveListener(string eventType, Callback handler)
	{
		lock(eventTable) 
		{
			if (eventTable.ContainsKey(eventType))
			{
				// Remove old handler.
				eventTable[eventType] = (Callback)eventTable[eventType] - handler;

				// Unregister event if no more handler is present.
				if (eventTable[eventType] == null)
					eventTable.Remove(eventType);
			}
		}
	}

	/// <summary>
	/// With no listeners this does nothing. Handlers run synchronously, in the order they were
	/// added, before Invoke returns.
	/// </summary>
	public static void Invoke(string eventType)
	{
		System.Delegate del;
		if (eventTable.TryGetValue(eventType, out del))
		{
			// The cast cannot fail, because this table only ever holds Callback values.
			Callback cb = (Callback)del;
			if (cb != null)
				cb();
		}
	}

	#endregion
}

/// <summary>
/// Same rules as Messenger, but handlers receive one argument.
/// </summary>
public static class Messenger<T>
{
	private static Dictionary<string, System.Delegate> eventTable = new Dictionary<string, System.Delegate>();

	public static void AddListener(string eventType, Callback<T> handler)
	{
		lock(eventTable) 
		{
			// Register event if not yet known
			if (!eventTable.ContainsKey(eventType))
				eventTable.Add(eventType, null);

			// Assign new handler.
			eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
		}
	}

	public static void RemoveListener(string eventType, Callback<T> handler)
	{
		lock(eventTable) 
		{
			if (eventTable.ContainsKey(eventType))
			{
				// Remove old handler.
				eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;

				// Unregister event if no more handler is present.
				if (eventTable[eventType] == null)
					eventTable.Remove(eventType);
			}
		}
	}

	public static void Invoke(string eventType, T arg1)
	{
		System.Delegate del;
		if (eventTable.TryGetValue(eventType, out del))
		{
			Callback<T> cb = (Callback<T>)del;
			if (cb != null)
				cb(arg1);
		}
	}
}

/// <summary>
/// Same rules as Messenger, but handlers receive two arguments.
/// </summary>
public static class Messenger<T, U>
{
	private static Dictionary<string, System.Delegate> eventTable = new Dictionary<string, System.Delegate>();
	
	public static void AddListener(string eventType, Callback<T, U> handler)
	{
		lock(eventTable) 
		{
			// Register event if not yet known
			if (!eventTable.ContainsKey(eventType))
				eventTable.Add(eventType, null);

			// Assign new handler.
			eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
		}
	}

	public static void RemoveListener(string eventType, Callback<T, U> handler)
	{
		lock(eventTable) 
		{
			if (eventTable.ContainsKey(eventType))
			{
				// Remove old handler.
				eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;

				// Unregister event if no more handler is present.
				if (eventTable[eventType] == null)
					eventTable.Remove(eventType);
			}
		}
	}

	public static void Invoke(string eventType, T arg1, U arg2)
	{
		System.Delegate del;
		if (eventTable.TryGetValue(eventType, out del))
		{
			Callback<T, U> cb = (Callback<T, U>)del;
			if (cb != null)
				cb(arg1, arg2);
		}
	}
}

/// <summary>
/// Same rules as Messenger, but handlers receive three arguments.
/// </summary>
public static class Messenger<T, U, V>
{
	private static Dictionary<string, System.Delegate> eventTable = new Dictionary<string, System.Delegate>();

	public static void AddListener(string eventType, Callback<T, U, V> handler)
	{
		lock(eventTable) 
		{
			// Register event if not yet known
			if (!eventTable.ContainsKey(eventType))
				eventTable.Add(eventType, null);

			// Assign new handler.
			eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
		}
	}

	public static void RemoveListener(string eventType, Callback<T, U, V> handler)
	{
		lock(eventTable) 
		{
			if (eventTable.ContainsKey(eventType))
			{
				// Remove old handler.
				eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;

				// Unregister event if no more handler is present.
				if (eventTable[eventType] == null)
					eventTable.Remove(eventType);
			}
		}
	}

	public static void Invoke(string eventType, T arg1, U arg2, V arg3)
	{
		System.Delegate del;
		if (eventTable.TryGetValue(eventType, out del))
		{
			Callback<T, U, V> cb = (Callback<T, U, V>)del;
			if (cb != null)
				cb(arg1, arg2, arg3);
		}
	}
}
