/*
 * Shows the "CommentPane" panel under "UI Canvas" when SHOW_COMMENT arrives. The go button opens
 * an external web page and then hides the pane. Closing the pane by either button broadcasts
 * SHOW_INTRO_MENU, so the intro menu returns afterwards.
 */
using Exp.Domain;

using Game.Domain;
using Game.Logic;
using Game.Util;
using Game.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Exp.UI
{
    public class CommentPane : UISupport
    {
		private Transform pane;
		
		protected override void InitUI(GameEvent gameEvent = null)
		{
			Transform uiCanvas = GameObject.Find("UI Canvas").transform;
			pane = uiCanvas.Find("CommentPane");
			InitButtons();
			GetGameEventManager().AddListener(ExpGameEvent.SHOW_COMMENT, Show);
		}
		
		private void InitButtons()
		{
			pane.Find("CenterPane/GoButton").GetComponent<Button>().onClick.AddListener(OpenHtml);
			pane.Find("CenterPane/CloseButton").GetComponent<Button>().onClick.AddListener(Hide);
		}
		
		private void OpenHtml()
		{
			Application.OpenURL("https://www.taptap.com/app/APP_ID");
			Hide();
		}
		
		private void Hide()
		{
			Hide(pane);
			// The event is queued rather than sent at once, because Broadcast defaults to pending
			// delivery.
			GetGameEventManager().Broadcast(ExpGameEvent.SHOW_INTRO_MENU);
		}
		
		private void Show(GameEvent gameEvent = null)
		{
			Show(pane);
		}
    }
}
