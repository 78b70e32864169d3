// Stand-in for Coffee's UIParticle (Coffee.UIExtensions): a particle effect drawn in the UI; here it
// only keeps whether it plays.
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIParticle : MonoBehaviour
    {
        public bool IsPlaying { get; private set; }

        public void Play()
        {
            IsPlaying = true;
        }

        public void Stop()
        {
            IsPlaying = false;
        }
    }
}
