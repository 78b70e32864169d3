/*
 * On initialization, starts the current level through LevelManager. It then schedules a switch to
 * the IntroMenu scene 1.5 units later on the game timer.
 */
using Game.Logic;

namespace Exp.Logic
{
    public class SplashManager : IInitialize
    {
        public SplashManager()
        {
        }

        public virtual void Initialize()
        {
            var levelManager = BeanFactory.GetBean<LevelManager>();
            levelManager.Start();
            var gameTimer = BeanFactory.GetBean<GameTimer>();
            gameTimer.AddCallback(() => levelManager.IntroMenu(), 1.5f, false);
        }
    }
}
