/*
 * Runs a loop of four houses that the player passes. The houses are created spaced upward and
 * scrolled down each tick at the player's speed. Any house that falls below the screen is recycled
 * to sit above the house before it in the list. When a house drops below the player's y, it is
 * marked arrived and handed to the player manager. The player is then pointed at the next house in
 * list order, wrapping from last to first. Ticks do nothing until the level is running and the
 * player is alive.
 */
using Exp.Domain;
using Game.Domain;
using Game.Logic;
using Game.Util;
using UnityEngine;

namespace Exp.Logic
{
    public class HomeManager : AgentManager<Home>
    {
        /// <summary>
        /// Base gap between houses. Each actual gap adds a random extra of up to the same amount,
        /// so gaps range from 3.5 to 7.
        /// </summary>
        private static readonly float INTERVAL_DIS = 3.5f;
        private IPlayerManager playerManager;
        private LevelManager levelManager;

        public HomeManager()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            playerManager = BeanFactory.GetBean<IPlayerManager>();
            levelManager = BeanFactory.GetBean<LevelManager>();
            InitHomes();
        }

        private void InitHomes()
        {
            // In the mock level the start is shifted down one interval, so the first house lands
            // between 0 and 3.5 instead of between 3.5 and 7.
            var y = levelManager.IsMockLevel() ? -INTERVAL_DIS : 0;
            // Houses are created in ascending y. The wrap-around indexing in OnTick depends on
            // list order matching bottom-to-top order.
            for (var i = 0; i < 4; i++)
            {
                var home = new Home();
                home.Name = SelectOwner();
                home.SetBucket(SelectBucket());
                home.SetGoods(SelectGoods());
                y += INTERVAL_DIS + Random.value * INTERVAL_DIS;
                home.Position = new Vector3(0, y, 0);
                AddAgent(home);
            }

            // The lowest house is the first target, and Next builds the player's goods choices
            // around its goods.
            playerManager.Next(GetAgents()[0]);
        }

        private string SelectGoods()
        {
            // In the mock level houses carry no goods, so GetGoods returns null for them.
            if (levelManager.IsMockLevel())
            {
                return null;
            }

            return Goods.RandomSelect();
        }

        private string SelectOwner()
        {
            // Random.Range(0, 100) yields 0 to 99, and modulo 7 gives owners "0" to "6". Since 100
            // is 14·7 + 2, owners 0 and 1 come up 15 times in 100 against 14 for the others.
            return (Random.Range(0, 100) % Home.HOME_NUM).ToString();
        }

        private string SelectBucket()
        {
            // 100 divides evenly by 4, so buckets "0" to "3" are equally likely.
            return (Random.Range(0, 100) % Home.BUCKET_NUM).ToString();
        }

        protected override void OnTick(GameEvent gameEvent)
        {
            if (!levelManager.IsRunning())
            {
                return;
            }

            if (!playerManager.GetPlayer().IsAlive())
            {
                return;
            }

            // The tick event's data must be a boxed float holding the elapsed time; unboxing
            // anything else throws.
            var deltaTime = (float) gameEvent.Data;

            var homes = GetAgents();
            var viewHeight = CameralUtils.GetViewHeight();
            var player = playerManager.GetPlayer();
            for (var i = 0; i < homes.Count; i++)
            {
                var home = homes[i];
                var position = home.Position;
                // target arrived
                if (!home.IsArrived() && position.y < player.Position.y)
                {
                    // Arrival fires once per pass, when the house's y first drops below the
                    // player's. The flag blocks repeats until Reset clears it. The next target is
                    // the following list entry, wrapping from index 3 to index 0.
                    home.SetArrived(true);
                    playerManager.Arrive(home);
                    playerManager.Next(homes[(i + 1) % homes.Count]);
                }


                // reset if out screen
                if (position.y < -viewHeight / 2 - INTERVAL_DIS)
                {
                    // get previous home
                    var prevIndex = (i + homes.Count - 1) % homes.Count;
                    // A house is recycled once it is more than one interval below the bottom
                    // screen edge; with a view height of 10 that means y < -8.5. It is moved 3.5
                    // to 7 above the previous list entry, which is the highest house.
                    position = homes[prevIndex].Position;
                    position.y += INTERVAL_DIS + Random.value * INTERVAL_DIS;
                    // Reset re-rolls goods, owner and bucket and clears both flags, but leaves
                    // Position alone. The new position is written after the scroll step below.
                    Reset(home);
                }

                // vertical move
                position.y -= deltaTime * player.GetMove();
                // Houses move down by player speed times elapsed time. A house recycled in this
                // tick is scrolled in the same tick.
                home.Position = position;
            }
        }

        private void Reset(Home home)
        {
            home.SetGoods(SelectGoods());
            home.Name = SelectOwner();
            home.SetBucket(SelectBucket());
            home.SetArrived(false);
            home.SetRight(false);
            // HOME_CHANGE carries the recycled house as its data.
            GetGameEventManager().Broadcast(new GameEvent(ExpGameEvent.HOME_CHANGE, home), false);
        }
    }
}
