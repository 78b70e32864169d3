/*
 * A Bot subtype with no members beyond an empty constructor.
 */
using Game.Domain;

namespace Exp.Domain
{
    public class BgItem : Bot
    {
        public BgItem()
        {
        }
    }
}
