/*
 * Projectile agent that records the firing bot, its damage, an optional target and whatever it
 * hit.
 */
using UnityEngine;

namespace Game.Domain
{
	public class Bullet : Agent
	{
		private float damage;

		private Agent target;
		
		private object hit;

		private Bot owner;

		public Bullet(Bot owner)
		{
			this.owner = owner;
			// Vector3 is a struct, so the owner's position is copied once and the bullet does not
			// follow later owner movement.
			Position = owner.Position;
		}

		public float GetDamage()
		{
			return damage;
		}
		
		public void SetDamage(float damage)
		{
			this.damage = damage;
		}
		
		public Bot GetOwner()
		{
			return owner;
		}
		
		public Agent GetTarget()
		{
			return target;
		}
		
		public void SetTarget(Agent target)
		{
			this.target = target;
		}
		
		public object GetHit()
		{
			return hit;
		}
		
		public void SetHit(object hit)
		{
			this.hit = hit;
		}
	}
}
