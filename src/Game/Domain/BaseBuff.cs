/*
 * Timed modifier with a multiplying Factor. Effect starts or restarts it, Update counts RemainTime
 * down, and IsEffect reports whether any time remains.
 */
using UnityEngine;

namespace Game.Domain
{
	public class BaseBuff
	{
		public float StartTime { get; set;}
		
		public string OwnerId { get; set; }
		
		public float Factor { get; set; }
		
		public float RemainTime { get; set; }
		
		public float MaxRemainTime { get; set; }
		
		public object Data { get; set; }
		
		public void Effect(object data = null, float time = -1)
		{
			Data = data;
			StartTime = Time.time;
			// A non-positive time restarts the buff with its previous length; e.g. Effect(null, 5)
			// followed by Effect() gives 5 seconds again.
			if (time > 0)
			{
				RemainTime = time;
				MaxRemainTime = time;
			}
			else
			{
				RemainTime = MaxRemainTime;
			}
		}
		
		public bool IsEffect()
		{
			return RemainTime > 0;
		}

		public void Update(float dt)
		{
			RemainTime = System.Math.Max(0, RemainTime - dt);
		}
	}
}
