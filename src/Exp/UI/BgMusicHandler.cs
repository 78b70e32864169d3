/*
 * Keeps the background music in step with the game state. The constructor subscribes to status,
 * pause and resume events. InitUI collects every AudioSource on the "GameController" object and
 * silences them, and the handlers then start or stop that whole set together. Music starts when
 * the status becomes RUNNING and stops through a timer callback half a second after WIN or LOSE.
 * Pause and resume are ignored while the level is READY, so they cannot start music before play
 * begins.
 */
using Game.Domain;
using Game.Logic;
using Game.Util;
using Game.UI;
using Exp.Domain;
using Exp.Logic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

namespace Exp.UI
{
    public class BgMusicHandler : UISupport
    {
        private AudioSource[] audios;
		
		private GameTimer gameTimer;
		
		private LevelManager levelManager;

        public BgMusicHandler()
        {
			gameTimer = BeanFactory.GetBean<GameTimer>();
			levelManager = BeanFactory.GetBean<LevelManager>();
			GetGameEventManager().AddListener(GameEvent.GAME_STATUS_CHANGE, OnStatusChange);
			GetGameEventManager().AddListener(GameEvent.GAME_PAUSE, OnPause);
			GetGameEventManager().AddListener(GameEvent.GAME_RESUME, OnResume);
		}
		
		protected override void InitUI(GameEvent gameEvent = null)
		{
			base.InitUI(gameEvent);
			audios = GameObject.Find("GameController").GetComponents<AudioSource>();
			StopAudio();
		}
		
		private void OnStatusChange(GameEvent gameEvent)
		{
			GameStatus status = (GameStatus)gameEvent.Data;
			if (status == GameStatus.RUNNING)
			{
				PlayAudio();
			}
			if (status == GameStatus.WIN || status == GameStatus.LOSE)
			{
				gameTimer.AddCallback(StopAudio, 0.5f);
			}
		}
		
		private void StopAudio()
		{
			// The array is filled only by InitUI, so events that arrive before it has run have no
			// effect.
			if (audios == null)
			{
				return;
			}
			foreach (AudioSource audio in audios)
			{
				audio.Stop();
			}
		}
		
		private void PlayAudio()
		{
			if (audios == null)
			{
				return;
			}
			foreach (AudioSource audio in audios)
			{
				audio.Play();
			}
		}
		
		private void OnPause(GameEvent gameEvent)
		{
			if (levelManager.GetStatus() == GameStatus.READY)
				return;
			StopAudio();
		}
		
		private void OnResume(GameEvent gameEvent)
		{
			if (levelManager.GetStatus() == GameStatus.READY)
				return;
			PlayAudio();
		}
    }
}
