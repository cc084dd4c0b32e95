// Stand-in for the Fabric audio middleware: the event manager that delivers posted events to the event listeners.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
	public enum EventAction
	{
		PlaySound,
		StopSound,
		PauseSound
	}

	// One PostEvent call as the game made it, and whether a listener took it.
	public class PostedEvent
	{
		public string eventName;
		public EventAction action;
		public object parameter;
		public GameObject parentGameObject;
		public bool taken;
	}

	public class EventManager
	{
		public static EventManager Instance { get; } = new EventManager();

		// Host: every event posted, oldest first (a test may read or clear it).
		public readonly List<PostedEvent> Posted = new List<PostedEvent>();

		// PlaySound starts the AudioComponents of each enabled listener of that name (on its object and below);
		// PauseSound and StopSound stop them. Returns whether a listener took the event.
		public bool PostEvent(string eventName, EventAction eventAction, object parameter, GameObject parentGameObject)
		{
			bool taken = false;
			foreach (EventListener listener in new List<EventListener>(Scene.Live<EventListener>()))
			{
				if (!listener.enabled || listener._eventName != eventName)
				{
					continue;
				}
				taken = true;
				foreach (AudioComponent audio in listener.GetComponentsInChildren<AudioComponent>())
				{
					audio.IsPlaying = eventAction == EventAction.PlaySound;
				}
			}
			PostedEvent posted = new PostedEvent();
			posted.eventName = eventName;
			posted.action = eventAction;
			posted.parameter = parameter;
			posted.parentGameObject = parentGameObject;
			posted.taken = taken;
			Posted.Add(posted);
			return taken;
		}
	}
}
