/*
 * Game clock driven by TICK events: each tick adds its float delta to the static time and advances
 * every registered callback. Callbacks are one-shot or repeating and are keyed by delegate plus
 * parameter, so re-adding the same pair replaces the earlier entry and restarts its delay. Pause
 * and Resume set Unity's timeScale to 0 or 1 and broadcast GAME_PAUSE or GAME_RESUME.
 */
using Game.Domain;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Logic
{
	public class CallbackItem
	{
		public Delegate Callback { get; set; }

		public float Delay { get; set; }

		public float LeftTime { get; set; }

		public object Param { get; set; }

		public bool HasParam { get; set; }

		public bool Repeat { get; set; }

		public CallbackItem(Delegate callback, float delay, bool repeat)
		{
			Callback = callback;
			Delay = delay;
			LeftTime = delay;
			Param = null;
			HasParam = false;
			Repeat = repeat;
		}

		public CallbackItem(Delegate callback, float delay, object param, bool repeat)
		{
			Callback = callback;
			Delay = delay;
			LeftTime = delay;
			Param = param;
			HasParam = true;
			Repeat = repeat;
		}
	}
	
	public class GameTimer
	{
		/// <summary>
		/// Static, so every GameTimer instance shares it, and each constructor resets it to 0.
		/// </summary>
		public static float time { get; private set; }

		private bool pause;
		private IList<CallbackItem> callbacks;
		private GameEventManager gameEventManager;
		
		public GameTimer()
		{
			time = 0;
			callbacks = new List<CallbackItem>();
			gameEventManager = BeanFactory.GetBean<GameEventManager>();
			gameEventManager.AddListener(GameEvent.TICK, OnTick);
		}

		private void OnTick(GameEvent gameEvent)
		{
			float deltaTime = (float)gameEvent.Data;
			time += deltaTime;
			// Iterates over a copy because one-shot items remove themselves, and callbacks may add
			// or remove entries while the loop runs.
			IList<CallbackItem> list = new List<CallbackItem>(callbacks);
			foreach (CallbackItem item in list)
			{
				CheckCallback(item, deltaTime);
			}
		}

		public void Pause()
		{
			if (pause)
			{
				return;
			}
			pause = true;
			UnityEngine.Time.timeScale = 0;
			gameEventManager.Broadcast(GameEvent.GAME_PAUSE);
		}

		public void Resume()
		{
			if (!pause)
			{
				return;
			}
			pause = false;
			UnityEngine.Time.timeScale = 1;
			gameEventManager.Broadcast(GameEvent.GAME_RESUME);
		}

		public float GetTime()
		{
			return time;
		}

		public bool HasPaused()
		{
			return pause;
		}

		public void AddCallback(Action callback, float delay, bool repeat = false)
		{
			AddCallback((Delegate)callback, delay, repeat);
		}

		public void AddCallback<T>(Action<T> callback, float delay, T param, bool repeat = false)
		{
			AddCallback((Delegate)callback, delay, param, repeat);
		}

		public void AddCallback(Delegate callback, float delay, bool repeat = false)
		{
			// Matches an entry with the same delegate and a null Param, so adding again resets the
			// delay instead of duplicating the entry.
			RemoveCallback(callback, null);
			callbacks.Add(new CallbackItem(callback, delay, repeat));
		}

		public void AddCallback(Delegate callback, float delay, object param, bool repeat = false)
		{
			RemoveCallback(callback, param);
			callbacks.Add(new CallbackItem(callback, delay, param, repeat));
		}

		public void RemoveCallback(Action callback)
		{
			RemoveCallback(callback, null);
		}

		public void RemoveCallback(Delegate callback, object param = null)
		{
			for (int i = 0; i < callbacks.Count; i++)
			{
				// Delegates compare by target and method, so a method group passed again matches;
				// only the first match is removed.
				if (callbacks[i].Callback == callback && Equals(callbacks[i].Param, param))
				{
					callbacks.RemoveAt(i);
					break;
				}
			}
		}

		private void CheckCallback(CallbackItem item, float deltaTime)
		{
			// With delay 0.5 and ticks of 0.2, LeftTime goes 0.3, 0.1, -0.1, so the callback fires
			// on the third tick. A repeating item is reset to the full Delay, and the overshoot is
			// dropped.
			item.LeftTime -= deltaTime;
			if (item.LeftTime > 0)
			{
				return;
			}
			if (item.Repeat)
			{
				item.LeftTime = item.Delay;
			}
			else
			{
				// The item is removed before it is invoked, so a callback that re-adds itself
				// keeps its new entry.
				callbacks.Remove(item);
			}
			if (item.HasParam)
			{
				item.Callback.DynamicInvoke(item.Param);
			}
			else
			{
				item.Callback.DynamicInvoke();
			}
		}
	}
}
