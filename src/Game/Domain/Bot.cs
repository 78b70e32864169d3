/*
 * An Agent with health, body size, a status and a list of buffs. GetBuffs filters by runtime type,
 * so subclasses of T are included when their factors are combined.
 */
using Game.Logic;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Domain
{
	public class Bot : Agent
	{
		public BotStatus Status { get; set; }
		
		public float BodyRadius { get; set; }
		
		public float BodyWidth { get; set; }
		
		public float BodyHeight { get; set; }
		
		public float Health { get; set; }
		
		public float MaxHealth { get; set; }
		
		public IList<BaseBuff> buffs;
		
		public Bot()
		{
			Status = BotStatus.NORMAL;
			BodyRadius = 0.5f;
			Health = 1;
			MaxHealth = 1;
			buffs = new List<BaseBuff>();
		}

		public void Damage(float value)
		{
			// Health is clamped at zero, so IsAlive turns false once damage meets or exceeds what
			// remains.
			Health = Mathf.Max(Health - value, 0);
		}

		public bool IsAlive()
		{
			return Health > 0;
		}
		
		public float GetBuffFactor<T>() where T : BaseBuff
		{
			// Starts at 1, so having no buffs means no change; two buffs with factors 1.5 and 0.5
			// give 0.75.
			float factor = 1;
			foreach (T buff in GetBuffs<T>())
			{
				factor *= buff.Factor;
			}
			return factor;
		}
		
		public void AddBuff(BaseBuff buff)
		{
			if (buffs.Contains(buff))
			{
				return;
			}
			// StartTime comes from the game timer's accumulated time, while BaseBuff.Effect uses
			// Unity's Time.time.
			buff.StartTime = GameTimer.time;
			Debug.Log("add buff : bot=" + ID + ", buff=" + buff.GetType().Name);
			buffs.Add(buff);
		}
		
		public void RemoveBuff(BaseBuff buff)
		{
			if (!buffs.Contains(buff))
			{
				return;
			}
			Debug.Log("remove buff : bot=" + ID + ", buff=" + buff.GetType().Name);
			buffs.Remove(buff);
		}
		
		public IList<T> GetBuffs<T>() where T : BaseBuff
		{
			IList<T> list = new List<T>();
			foreach (BaseBuff buff in buffs)
			{
				if (buff is T)
				{
					list.Add((T)buff);
				}
			}
			return list;
		}
	}
}
