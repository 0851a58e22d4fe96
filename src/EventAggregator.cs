/*
 * Routes game events by ESlotEvent to multicast listeners and plays a timed queue of events in
 * order. One instance, created by InitEventAggregator and kept across scene loads, is reached
 * through the static current field, and most static methods return without effect while it is
 * null. CallEvent invokes listeners at once. AddEventToQueue collects events that ExecuteQueue
 * later fires one by one from a coroutine, waiting each entry's time in between. Listeners can
 * hold the queue by firing QueueEventPause and release it with QueueEventResume.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EventAggregator : MonoBehaviour {
	public static EventAggregator current;
	
	private Dictionary<ESlotEvent, Action<EventMessage>> listeners = new Dictionary<ESlotEvent, Action<EventMessage>>();
	
	private List<EventInQueue> queueEvents = new List<EventInQueue>();
	
	private int current_event_id = 0;
	public bool queueIsRuning = false;
	public bool queueIsPaused = false;
	
	[Space(10)]
	public bool showQueque = false;

	void Awake() {
		// Seeds a null entry for every event value below count, so the indexer in AddListener and
		// RemoveListener can read and combine without a missing key.
		for(int i = 0; i < (int)ESlotEvent.count; i++) {
			listeners.Add((ESlotEvent)i, null);
		}
	}
	
	void Start() {
		AddListener(ESlotEvent.QueueEventPause, OnPauseEvent);
		AddListener(ESlotEvent.QueueEventResume, OnResumeEvent);
	}
	
	void OnDestroy() {
		RemoveListener(ESlotEvent.QueueEventPause, OnPauseEvent);
		RemoveListener(ESlotEvent.QueueEventResume, OnResumeEvent);
		ClearQueue();
		StopAllCoroutines();
	}
	
	private void OnPauseEvent(EventMessage mes) {
		queueIsPaused = true;
	}
	
	private void OnResumeEvent(EventMessage mes) {
		queueIsPaused = false;
	}

	public static void InitEventAggregator() {
		GameObject go = new GameObject("EventAggregator");
		current = go.AddComponent<EventAggregator>();
		DontDestroyOnLoad(go);
	}

	public static void AddListener(ESlotEvent eventType, Action<EventMessage> listener) {
		if(current == null) return;
		
		// Combining onto the null seed yields the listener itself; adding the same handler twice
		// makes it run twice.
		current.listeners[eventType] += listener;
	}
	
	public static void RemoveListener(ESlotEvent eventType, Action<EventMessage> listener) {
		if(current == null) return;
		
		current.listeners[eventType] -= listener;
	}
	
	public static void CallEvent(ESlotEvent eventType, EventMessage message = null) {
		if(current == null) return;
		
		if(current.listeners[eventType] != null) {
			current.listeners[eventType](message);
		}
	}
	
	public static void AddEventToQueue(ESlotEvent _eventType, EventMessage _message, float _time) {
		if(current == null) return;
		current.queueEvents.Add(new EventInQueue() {
			eventType = _eventType,
			message = _message,
			time = _time
		});
	}
	
	public static void RemoveEventFromQueue(ESlotEvent _eventType) {
		if(current == null) return;
		
		current.queueEvents.RemoveAll(e => e.eventType == _eventType);
	}
	
	public static void ExecuteQueue() {
		if(current == null) return;
		if(current.queueIsRuning) return;
		
		current.current_event_id = 0;
		current.StartCoroutine(current.RunQueue());
	}
	
	public static bool QueueHaveEvent(ESlotEvent _eventType) {
		return (current.queueEvents.FindAll(e => e.eventType == _eventType).Count > 0);
	}
	
	public static void ClearQueue() {
		if(current == null) return;
		
		current.queueIsRuning = false;
		
		current.StopAllCoroutines();
		current.queueEvents.Clear();
		current.current_event_id = 0;
		current.queueIsPaused = false;
	}
	
	void OnDisable() {
		ClearQueue();
	}
	
	/// <summary>
	/// Walks the queue by index. Reaching QueueEventFinishLoop jumps to the last
	/// QueueEventStartLoop in the list and fires that instead, so A, Start, B, Finish plays A,
	/// Start, B, Start, B and so on until the queue is cleared or those events are removed. Without
	/// a StartLoop the Finish event itself fires.
	/// </summary>
	private IEnumerator RunQueue() {
		queueIsRuning = true;
		
		while(queueIsRuning && queueEvents.Count > 0) {
			if(queueEvents.Count == 0) yield break;
			
			var evn = queueEvents[current_event_id];
			if(evn.eventType == ESlotEvent.QueueEventFinishLoop) {
				foreach(EventInQueue ev in queueEvents) {
					if(ev.eventType == ESlotEvent.QueueEventStartLoop) {
						current_event_id = queueEvents.IndexOf(ev);
					}
				}
			}
			
			EventInQueue eventInQueue = queueEvents[current_event_id];
			
			CallEvent(eventInQueue.eventType, queueEvents[current_event_id].message);
			
			// A listener may pause during CallEvent; the coroutine polls every 0.1 s until a
			// resume arrives.
			while (queueIsPaused) {
				yield return new WaitForSeconds(0.1f);
			}
			
			// Rechecks the index because handlers or RemoveEventFromQueue may have shortened the
			// list while it waited.
			if (current_event_id >= queueEvents.Count) break;
			
			yield return new WaitForSeconds(queueEvents[current_event_id].time);
			current_event_id++;
			
			if (current_event_id >= queueEvents.Count) break;
		}
		
		queueIsRuning = false;
	}
}
