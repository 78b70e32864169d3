// Stand-in for the Simple Scroll-Snap asset's DanielLochner.Assets.SimpleScrollSnap.SimpleScrollSnap:
// a snapping scroll reel; here it keeps the velocity it has been given.
using UnityEngine;

namespace DanielLochner.Assets.SimpleScrollSnap
{
    public class SimpleScrollSnap : MonoBehaviour
    {
        public Vector2 Velocity { get; private set; }

        public void AddVelocity(Vector2 velocity)
        {
            Velocity += velocity;
        }
    }
}
