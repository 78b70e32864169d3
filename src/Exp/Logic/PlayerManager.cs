/*
 * Drives the player during a run. Each tick it recomputes speed from the count of correct
 * deliveries and advances the time buff. On each arrival it compares the carried goods with the
 * house's goods: a match counts a delivery, a mismatch costs one health and ends the run at death.
 * Choosing the next target builds a fresh random choice list with the target's goods inserted
 * among the distinct goods the player may carry. It also spends time and finger charges; the
 * finger charge switches the carried goods to the target's.
 */
using System;
using System.Collections.Generic;
using Exp.Domain;
using Game.Domain;
using Game.Logic;
using Game.Util;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Exp.Logic
{
    public class PlayerManager : IInitialize, IPlayerManager
    {
        private Home next;
        private Player player;
        private LevelManager levelManager;
        private GameEventManager gameEventManager;

        public PlayerManager()
        {
            player = new Player();
            var viewHeight = CameralUtils.GetViewHeight();
            // Starts one eighth of the view height below the centre. HomeManager scrolls houses
            // past this y and never moves the player.
            player.Position = new Vector3(0, -viewHeight / 8, 0);
            player.MoveVelocity = new Vector3(0, 1f, 0);
        }

        public void Initialize()
        {
            levelManager = BeanFactory.GetBean<LevelManager>();
            gameEventManager = BeanFactory.GetBean<GameEventManager>();
            gameEventManager.AddListener(GameEvent.FIXED_TICK, OnTick);
            gameEventManager.AddListener(GameEvent.GAME_WIN, OnWin);
        }

        public Player GetPlayer()
        {
            return player;
        }

        private void OnWin(GameEvent gameEvent)
        {
        }

        private void OnTick(GameEvent gameEvent)
        {
            if (!levelManager.IsRunning())
            {
                return;
            }

            if (!player.IsAlive())
            {
                return;
            }

            // Speed is 1 / (s / s^1.17) = s^0.17 for s sends, so 1 send gives 1, 10 give about
            // 1.48 and 100 give about 2.19. With no sends, speed stays 1.
            var moveVelocity = 1f;
            if (player.GetSend() > 0)
            {
                moveVelocity /= player.GetSend() / Mathf.Pow(player.GetSend(), 1.17f);
            }

            player.MoveVelocity = new Vector3(0, moveVelocity, 0);
            var deltaTime = (float) gameEvent.Data;
            player.GetTimeBuff().Update(deltaTime);
        }

        public void Arrive(Home home)
        {
            // Requires the house to carry goods, since calling Equals on null goods throws. Goods
            // are matched by string value.
            if (home.GetGoods().Equals(player.GetGoods()))
            {
                home.SetRight(true);
                player.AddSend();
                gameEventManager.Broadcast(ExpGameEvent.GOODS_SEND, home, false);
            }
            else
            {
                home.SetRight(false);
                // Each wrong delivery costs one health. On death Lose runs first, and GOODS_ERROR
                // is still broadcast after it.
                player.Health -= 1;
                if (!player.IsAlive())
                {
                    levelManager.Lose();
                }

                gameEventManager.Broadcast(ExpGameEvent.GOODS_ERROR, home, false);
            }
        }

        public void Next(Home home)
        {
            this.next = home;
            // For s sends the bounds are 3·s^0.13 and 5·s^0.13, truncated and capped at 5 and 9.
            // For example, 10 sends give 3·1.349 = 4.05, so 4, and 5·1.349 = 6.74, so 6.
            var minCount = 3;
            var maxCount = 5;
            if (player.GetSend() > 0)
            {
                minCount = (int) (3 / (player.GetSend() / Mathf.Pow(player.GetSend(), 1.13f)));
                maxCount = (int) (5 / (player.GetSend() / Mathf.Pow(player.GetSend(), 1.13f)));
                minCount = Math.Min(5, minCount);
                maxCount = Math.Min(9, maxCount);
            }

            // Integer Range excludes maxCount, so count runs from minCount to maxCount - 1; at the
            // start that is 3 or 4.
            var count = Random.Range(minCount, maxCount);
            var values = Goods.Values();
            var nextGoods = new List<string>();
            // Draws without replacement from a copy of the catalogue and skips the target's goods.
            // The list therefore ends with count distinct goods, none equal to the target.
            while (nextGoods.Count < count)
            {
                var i = Random.Range(0, values.Count);
                var goods = values[i];
                values.RemoveAt(i);
                if (!goods.Equals(home.GetGoods()))
                {
                    nextGoods.Add(goods);
                }
            }

            Debug.Log($"Reset goods : {JsonUtils.ToJson(nextGoods)}, target={home.GetGoods()}");
            // Range(1, count) inserts the target at index 1 to count - 1 of a list that grows to
            // count + 1 entries, so it is never first or last.
            nextGoods.Insert(Random.Range(1, count), home.GetGoods());
            player.ResetGoods(nextGoods);
        }

        public void UseTime()
        {
            // A time charge is spent only if one is held and the buff is not already active.
            if (player.GetTimeNum() <= 0)
            {
                return;
            }

            if (player.GetTimeBuff().IsEffect())
            {
                return;
            }

            player.SetTimeNum(player.GetTimeNum() - 1);
            player.GetTimeBuff().Effect(null, -1);
            this.gameEventManager.Broadcast(ExpGameEvent.USE_TIME, null, false);
        }

        public void UseFinger()
        {
            if (player.GetFingerNum() <= 0)
            {
                return;
            }

            // Skips when no target has been chosen yet or the player already carries the target's
            // goods, so a charge is not spent for nothing.
            if (next == null)
            {
                return;
            }

            if (player.GetGoods().Equals(next.GetGoods()))
            {
                return;
            }

            player.SetFingerNum(player.GetFingerNum() - 1);
            player.SetGoods(next.GetGoods());
            this.gameEventManager.Broadcast(ExpGameEvent.USE_FINGER, null, false);
        }

        public void SetCar(int car)
        {
        }
    }
}
