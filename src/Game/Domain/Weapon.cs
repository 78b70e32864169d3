/*
 * Weapon settings: damage, bullet count and speed, a cooldown and a list of muzzle positions. The
 * Cooling starts with zero duration, so it is always ready until SetDuration is called on the
 * object that GetCooling returns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Domain
{
	public class Weapon
	{
		private Cooling cooling = new Cooling();

		private string name;

		private IList<Vector3> positions = new List<Vector3>();

		private int bulletCount;

		private float damage;

		private float bulletVelocity;

		public Vector3 GetPosition()
		{
			// Uses only the first entry. Because the default list is empty, this and SetPosition
			// throw until SetPositions supplies at least one position.
			return positions[0];
		}

		public Vector3 SetPosition(Vector3 position)
		{
			return positions[0] = position;
		}

		public float GetDamage()
		{
			return damage;
		}

		public void SetDamage(float damage)
		{
			this.damage = damage;
		}

		public string GetName()
		{
			return name;
		}

		public void SetName(string name)
		{
			this.name = name;
		}

		public int GetBulletCount()
		{
			return bulletCount;
		}

		public void SetBulletCount(int bulletCount)
		{
			this.bulletCount = bulletCount;
		}

		public float GetBulletVelocity()
		{
			return bulletVelocity;
		}

		public void SetBulletVelocity(float bulletVelocity)
		{
			this.bulletVelocity = bulletVelocity;
		}

		public Cooling GetCooling()
		{
			return cooling;
		}

		public IList<Vector3> GetPositions()
		{
			// Returns the live list, so the caller's changes affect this weapon.
			return positions;
		}

		public void SetPositions(IList<Vector3> positions)
		{
			this.positions = positions;
		}
	}
}
