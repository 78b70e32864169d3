/*
 * Builds the in-game level scene by registering a real PlayerManager and then obtaining its logic,
 * renderer and UI beans in three hook methods. Each GetBean result is discarded. The calls exist
 * for what obtaining the bean causes, such as constructors that subscribe to game events.
 */
using Game.Logic;
using Game.Scene;
using Exp.Logic;
using Exp.Render;
using Exp.UI;

namespace Exp.Scene
{
    public class GameLevelScene : SceneSupport
    {
        protected override void InitLogic()
        {
            // Added first in this method, this PlayerManager is the IPlayerManager instance that
            // CameraRenderer, PlayerButton and PlayerLabel fetch from BeanFactory.
            BeanFactory.AddBean(typeof(IPlayerManager),new PlayerManager());
            BeanFactory.GetBean<LevelManager>();
            BeanFactory.GetBean<AnalyticsManager>();
            BeanFactory.GetBean<TokenManager>();
            BeanFactory.GetBean<AudioManager>();
        }

        protected override void InitRenderer()
        {
            BeanFactory.GetBean<PlayerRenderer>();
            BeanFactory.GetBean<RoadRenderer>();
            BeanFactory.GetBean<CameraRenderer>();
            BeanFactory.GetBean<HomeRenderer>();
            BeanFactory.GetBean<PlayerEffect>();
            // BitRoleRenderer's constructor looks up the "BitRole" object, so this scene must
            // contain one.
            BeanFactory.GetBean<BitRoleRenderer>();
        }

        protected override void InitUI()
        {
            BeanFactory.GetBean<BgMusicHandler>();
            BeanFactory.GetBean<GameLevelUI>();
            BeanFactory.GetBean<GameStartPane>();
            BeanFactory.GetBean<GamePauseMenu>();
            BeanFactory.GetBean<GameFinishPane>();
            BeanFactory.GetBean<GameMsgPane>();
            BeanFactory.GetBean<GuidePane>();
            BeanFactory.GetBean<PlayerButton>();
            BeanFactory.GetBean<PlayerLabel>();
            BeanFactory.GetBean<UpgradePane>();
            BeanFactory.GetBean<UISoundEffect>();
        }
    }
}
