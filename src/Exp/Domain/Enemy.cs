/*
 * Holds enemy data as a Bot subtype. Static tuning figures cover bullets, missiles and movement.
 * Each enemy also has a boss flag, a weapon list, an offset, an anchor, a move area and a reward
 * token. Apart from IsMovable, every method is a plain getter or setter, or the constructor that
 * creates the empty weapon list.
 */
using System.Collections.Generic;
using Game.Domain;
using UnityEngine;

namespace Exp.Domain
{
    public class Enemy : Bot
    {
        public static readonly float BULLET_VELOCITY = 2.4f;
        public static readonly float BULLET_DAMAGE = 1;
        public static readonly float BULLET_CD = 1f;

        public static readonly float MISSILE_VELOCITY = 2.0f;
        public static readonly float MISSILE_DAMAGE = 5;
        public static readonly float MISSILE_CD = 2f;

        public static readonly float MOVE_VELOCITY = 0.6f;

        private bool boss;
        /// <summary>
        /// Created empty in the constructor and handed out by reference, so callers fill it through
        /// GetWeapons.
        /// </summary>
        private IList<Weapon> weapons;

        private Vector3 offset;
        private Vector3 anchor;

        private Vector3 moveArea;

        private Token reward;

        public Enemy()
        {
            weapons = new List<Weapon>();
        }

        /// <summary>
        /// An enemy is movable when the x or y extent of its move area is positive. The z component
        /// is ignored, and an area that was never set (all components zero) means the enemy stays
        /// in place.
        /// </summary>
        public bool IsMovable()
        {
            return moveArea.x > 0 || moveArea.y > 0;
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes made by the caller affect this enemy.
        /// </summary>
        public IList<Weapon> GetWeapons()
        {
            return weapons;
        }

        public void SetBoss(bool boss)
        {
            this.boss = boss;
        }

        public bool IsBoss()
        {
            return boss;
        }

        public void SetOffset(Vector3 vector)
        {
            this.offset = vector;
        }

        public Vector3 GetOffset()
        {
            return this.offset;
        }

        public void SetAnchor(Vector3 vector)
        {
            this.anchor = vector;
        }

        public Vector3 GetAnchor()
        {
            return this.anchor;
        }

        public Vector3 GetMoveArea()
        {
            return moveArea;
        }

        public void SetMoveArea(Vector3 v)
        {
            moveArea = v;
        }

        public Token GetReward()
        {
            return reward;
        }

        public void SetReward(Token reward)
        {
            this.reward = reward;
        }
    }
}
