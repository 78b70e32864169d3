/*
 * Registers a repeating 0.2-second timer callback that calls UpdateUI, which only defers to the
 * base class; InitUI does nothing.
 */
using Game.Domain;
using Game.Logic;
using Game.UI;
using Game.Util;
using Exp.Domain;
using Exp.Logic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

namespace Exp.UI
{
    public class DebugPane : UISupport
    {
		private Transform panel;

        public DebugPane()
        {
			GameTimer gameTimer = BeanFactory.GetBean<GameTimer>();
			gameTimer.AddCallback<GameEvent>(UpdateUI, 0.2f, null, true);
		}
		
		protected override void InitUI(GameEvent gameEvent = null)
		{
		}
		
		protected override void UpdateUI(GameEvent gameEvent = null)
		{
			base.UpdateUI(gameEvent);
		}
    }
}
