/*
 * An IPlayerManager whose player keeps a fixed position and speed. Its delivery, targeting,
 * power-up and tick handlers are all empty. Only SetCar has an effect: it wraps the car number,
 * applies it to the player, saves it to PlayerPrefs and broadcasts CAR_CHANGE.
 */
using Exp.Domain;
using Game.Domain;
using Game.Logic;
using UnityEngine;

namespace Exp.Logic
{
    public class MockPlayerManager : IInitialize, IPlayerManager
    {
        private Player player;

        private LevelManager levelManager;

        private GameEventManager gameEventManager;

        public MockPlayerManager()
        {
            player = new Player();
            player.MoveVelocity = new Vector3(0, 0.5f, 0);
            player.Position = new Vector3(0, 0.5f, 0);
        }

        public void Initialize()
        {
            levelManager = BeanFactory.GetBean<LevelManager>();
            gameEventManager = BeanFactory.GetBean<GameEventManager>();
            gameEventManager.AddListener(GameEvent.FIXED_TICK, OnTick);
        }

        /// <summary>
        /// Car numbers wrap within 1 to 4: zero or below becomes 4, and 5 or above becomes 1.
        /// Stepping by ±1 therefore cycles through the four cars, for example 4 + 1 gives 1 and 1 -
        /// 1 gives 4.
        /// </summary>
        public void SetCar(int car)
        {
            if (car <= 0)
            {
                car = 4;
            }
            if (car > 4)
            {
                car = 1;
            }

            this.player.SetCar(car);
            PlayerPrefs.SetInt(Player.CAR_KEY, car);

            this.gameEventManager.Broadcast(ExpGameEvent.CAR_CHANGE, null, false);
        }

        private void OnTick(GameEvent gameEvent)
        {
        }

        public Player GetPlayer()
        {
            return player;
        }

        public void Arrive(Home home)
        {
        }

        public void Next(Home home)
        {
        }

        public void UseTime()
        {
        }

        public void UseFinger()
        {
        }
    }
}
