/*
 * A Bot subtype that carries one boolean overtake flag, read and written through a getter and
 * setter pair.
 */
using Game.Domain;

namespace Exp.Domain
{
    public class BitRole : Bot
    {
        private bool overtake;

        public BitRole()
        {
        }

        public bool IsOvertake()
        {
            return overtake;
        }

        public void SetOvertake(bool value)
        {
            overtake = value;
        }
    }
}
