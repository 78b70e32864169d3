/*
 * Builds the intro menu with a MockPlayerManager in place of the real one, so the player, road and
 * home renderers and PlayerSelect all work against that mock. Compared with the level scene, it
 * leaves out tokens, the camera, the BitRole and the in-game panes. It adds menu panes such as
 * settings, privacy, comments and the level gallery.
 */
using Game.Logic;
using Game.Scene;
using Exp.Logic;
using Exp.Render;
using Exp.UI;

namespace Exp.Scene
{
    public class IntroMenuScene : SceneSupport
    {
        protected override void InitLogic()
        {
            BeanFactory.AddBean(typeof(IPlayerManager), new MockPlayerManager());
            BeanFactory.GetBean<LevelManager>();
            BeanFactory.GetBean<AnalyticsManager>();
            BeanFactory.GetBean<AudioManager>();
        }

        protected override void InitRenderer()
        {
            BeanFactory.GetBean<PlayerRenderer>();
            BeanFactory.GetBean<RoadRenderer>();
            BeanFactory.GetBean<HomeRenderer>();
        }

        protected override void InitUI()
        {
            BeanFactory.GetBean<IntroMenuUI>();
            BeanFactory.GetBean<PlayerSelect>();
            BeanFactory.GetBean<SettingPane>();
            BeanFactory.GetBean<LevelGallery>();
            BeanFactory.GetBean<PrivacyPane>();
            BeanFactory.GetBean<GuidePane>();
            BeanFactory.GetBean<CommentPane>();
            BeanFactory.GetBean<UISoundEffect>();
            BeanFactory.GetBean<BgMusicHandler>();
        }
    }
}
