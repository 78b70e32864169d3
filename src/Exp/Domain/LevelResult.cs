/*
 * Plain data for one run's outcome, built by ScoreManager.GetResult and kept in its best-runs
 * history.
 */
namespace Exp.Domain
{
    public class LevelResult
    {
        public int Right { get; set; }
        public int Star { get; set; }
        public int Score { get; set; }
    }
}
