/*
 * Names five game states, from READY and COUNT_DOWN to WIN or LOSE.
 */
namespace Game.Domain
{
    public enum GameStatus
    {
        READY,
        COUNT_DOWN,
        RUNNING,
        WIN,
        LOSE
    }
}
