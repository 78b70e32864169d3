/*
 * A pickup that carries amounts of health, finger items and time items, with a flag for whether it
 * has been taken.
 */
using Game.Domain;
using UnityEngine;

namespace Exp.Domain
{
    public class Token : Agent
    {
        //表示拿了没有
        public bool Collected { get; set; }
        public float HP { get; set; }
        public int Finger { get; set; }
        public int Time { get; set; }

        public Token()
        {
            Collected = false;
            HP = 0;
            Finger = 0;
            Time = 0;
        }
        public bool IsEmpty()
        {
            // Empty only when all three amounts are zero or below, so any one positive amount
            // makes it non-empty.
            return (HP <= 0 && Finger <= 0 && Time <= 0);
        }
    }
}
