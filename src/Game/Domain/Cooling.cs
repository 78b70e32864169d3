/*
 * Cooldown timer: CheckAndReset succeeds only after the remaining time has reached zero, and then
 * restarts it at the full duration.
 */
using UnityEngine;

namespace Game.Domain
{
	public class Cooling
	{
		private float duration;

		/// <summary>
		/// Starts at 0, so the first CheckAndReset always succeeds.
		/// </summary>
		private float time;

		public Cooling()
		{
			duration = 0;
		}

		public Cooling(float duration)
		{
			this.duration = duration;
		}

		public void Update(float dt)
		{
			time = Mathf.Max(0, time - dt);
		}

		public bool IsReady()
		{
			return time <= 0;
		}

		public bool CheckAndReset()
		{
			if (time > 0)
			{
				return false;
			}
			time = duration;
			return true;
		}

		public void SetDuration(float duration)
		{
			this.duration = duration;
		}

		public float GetDuration()
		{
			return duration;
		}
	}
}
