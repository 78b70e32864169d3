/*
 * Event bus that keeps one multicast delegate per event type. Broadcast queues events by default,
 * and they reach listeners only when BroadcastPendingEvents drains the queue in arrival order.
 * Immediate broadcasts go straight to listeners.
 */
using Game.Domain;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Logic
{
	public class GameEventManager
	{
		private IList<GameEvent> pendingEvents = new List<GameEvent>();
		
		private IDictionary<string, Delegate> eventListeners = new Dictionary<string, Delegate>();
		
		public void AddListener(string eventType, Action<GameEvent> listener)
		{
			if (!eventListeners.ContainsKey(eventType))
			{
				eventListeners.Add(eventType, null);
			}
			eventListeners[eventType] = Delegate.Combine(eventListeners[eventType], listener);
		}
		
		public void RemoveListener(string eventType, Action<GameEvent> listener)
		{
			if (!eventListeners.ContainsKey(eventType))
			{
				return;
			}
			// Removing the last listener leaves null in the entry, which Broadcast's
			// null-conditional call handles.
			eventListeners[eventType] = Delegate.Remove(eventListeners[eventType], listener);
		}
		
		public void Broadcast(string eventType, object data = null, bool immediate = false)
		{
			Broadcast(new GameEvent(eventType, data), immediate);
		}
		
		public void Broadcast(GameEvent gameEvent, bool immediate = false)
		{
			if (!immediate)
			{
				pendingEvents.Add(gameEvent);
				return;
			}
			if (!eventListeners.ContainsKey(gameEvent.Type))
			{
				return;
			}
			eventListeners[gameEvent.Type]?.DynamicInvoke(gameEvent);
		}
		
		public void BroadcastPendingEvents()
		{
			// A listener that queues new events during the drain has them appended and delivered
			// in this same loop.
			while (pendingEvents.Count > 0)
			{
				GameEvent gameEvent = pendingEvents[0];
				pendingEvents.Remove(gameEvent);
				Broadcast(gameEvent, true);
			}
		}
	}
}
