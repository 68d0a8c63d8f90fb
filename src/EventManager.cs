using UnityEngine;
using System.Collections.Generic;

public delegate void OnEvent(EventType eventType, Component sender, object param);

/// <summary>
/// Listeners of a type are called in the order they were added.
/// </summary>
public class EventManager : MonoBehaviour {

	private Dictionary<EventType,List<OnEvent>> listeners = new Dictionary<EventType,List<OnEvent>>();

	public void AddListener(EventType eventType, OnEvent listener){
		if(!listeners.ContainsKey(eventType))
			listeners.Add(eventType,new List<OnEvent>());
		listeners[eventType].Add(listener);
	}

	public void RemoveListener(EventType eventType, OnEvent listener){
		if(listeners.ContainsKey(eventType))
			listeners[eventType].Remove(listener);
	}

	public void PostNotification(EventType eventType, Component sender, object param = null){
		if(!listeners.ContainsKey(eventType))
			return;
		// A copy, since a listener may add or remove listeners while it runs.
		foreach(OnEvent listener in listeners[eventType].ToArray()){
			listener(eventType,sender,param);
		}
	}
}
