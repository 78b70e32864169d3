/*
 * Names two bot states: NORMAL and END.
 */
namespace Game.Domain
{
    public enum BotStatus
    {
        NORMAL,
        END
    }
}
