/*
 * Sets up the splash scene with only a MockPlayerManager and the SplashManager bean; it creates no
 * renderers and no UI, so both of those hooks stay empty.
 */
using Game.Logic;
using Game.Scene;
using Exp.Logic;

namespace Exp.Scene
{
    public class SplashScene : SceneSupport
    {
        protected override void InitLogic()
        {
            BeanFactory.AddBean(typeof(IPlayerManager),new MockPlayerManager());
            BeanFactory.GetBean<SplashManager>();
        }

        protected override void InitRenderer()
        {
        }

        protected override void InitUI()
        {
        }
    }
}
