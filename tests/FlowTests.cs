/*
 * Checks the splash scene lasts at least 1.4 seconds and reaches the intro menu by 1.6.
 */
using Xunit;

namespace Tests
{
    public class FlowTests
    {
        [Fact]
        public void SplashLoadsTheMenu()
        {
            Play play = new Play();
            Assert.Contains("scene: Splash", play.Do("wait 1.4", "look"));
            Assert.Contains("scene: IntroMenu", play.Do("wait 0.2", "look"));
        }
    }
}
