/*
 * Spins every slot reel by giving each SimpleScrollSnap an upward velocity.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace DanielLochner.Assets.SimpleScrollSnap
{
    public class SlotMachine : MonoBehaviour
    {
		#region Fields
        [SerializeField] protected SimpleScrollSnap[] slots = null;
		#endregion

        #region Methods
        public void OnSpin()
        {
            for (int i = 0; i < slots.Length; i++)
            {
                // Each reel gets its own random speed from 2500 up to 9999, since the integer
                // Range leaves out its maximum, so the reels spin by different amounts.
                slots[i].AddVelocity(Random.Range(2500, 10000) * Vector2.up);
            }
        }
		#endregion
    }
}
