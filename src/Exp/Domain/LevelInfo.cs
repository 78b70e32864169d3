/*
 * Plain data for one level entry, loaded from the "Levels" JSON resource by LevelManager.
 */
namespace Exp.Domain
{
    public class LevelInfo
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
