/*
 * Scrolls a two-tile road background. The objects "Road/0" and "Road/1" are scaled to the view
 * width and stacked, so the second sits directly above the first. On each FIXED_TICK, while the
 * player is alive and the level runs, both tiles move down by the tick value times the player's
 * move. A tile that has fully left the bottom of the view is moved above the other, so the road
 * loops without end.
 */
using Exp.Domain;
using Exp.Logic;
using Game.Domain;
using Game.Logic;
using Game.Util;
using UnityEngine;

namespace Exp.Render
{
    public class RoadRenderer
    {
        // --------------------------------------------------
        // 道路
        // --------------------------------------------------
        private Transform[] roadObjs;
        private Sprite[] roadSprites;
        private IPlayerManager playerManager;
        private LevelManager levelManager;
        private GameEventManager gameEventManager;

        public RoadRenderer()
        {
            playerManager = BeanFactory.GetBean<IPlayerManager>();
            levelManager = BeanFactory.GetBean<LevelManager>();
            InitRoadObj();
            gameEventManager = BeanFactory.GetBean<GameEventManager>();
            gameEventManager.AddListener(GameEvent.FIXED_TICK, OnTick);
            gameEventManager.AddListener(GameEvent.GAME_WIN, OnWin);
            gameEventManager.AddListener(ExpGameEvent.PLAYER_DIED, OnDied);
        }

        private void InitRoadObj()
        {
            // 道路
            roadObjs = new Transform[2];
            roadSprites = new Sprite[2];
            for (int i = 0; i < roadObjs.Length; i++)
            {
                roadObjs[i] = GameObject.Find("Road/" + i).transform;
                roadSprites[i] = roadObjs[i].GetComponent<SpriteRenderer>().sprite;
            }

            Player player = playerManager.GetPlayer();
            // Scale comes before position because InitPosition measures tile height with the
            // localScale.y that InitScale sets.
            InitScale(player);
            InitPosition(player);
        }

        private void InitPosition(Player player)
        {
            // 垂直位置
            for (int i = 0; i < roadObjs.Length; i++)
            {
                float viewHeight = CameralUtils.GetViewHeight();
                float roadHeight = roadSprites[i].rect.height / 100 * roadObjs[i].localScale.y;
                Vector3 pos = roadObjs[i].position;

                // 初始位置，道路底部的位置
                pos.y = (roadHeight - viewHeight) / 2;
                
                // 垂直位置，两个循环贴图
                pos.y += i * roadHeight;
                roadObjs[i].localPosition = pos;
            }
        }

        private void InitScale(Player player)
        {
            for (int i = 0; i < roadObjs.Length; i++)
            {
                float viewWidth = CameralUtils.GetViewWidth();
                float roadWidth = roadSprites[i].rect.width / 100;

                // 按屏幕宽度缩放
                float scale = viewWidth / roadWidth;
                roadObjs[i].localScale = new Vector3(scale, scale, 1);
            }
        }

        /// <summary>
        /// 心跳，移动
        /// </summary>
        private void OnTick(GameEvent gameEvent)
        {
            Player player = playerManager.GetPlayer();
            if (!player.IsAlive())
            {
                return;
            }

            if (!levelManager.IsRunning())
            {
                return;
            }

            // Tick data is a float time step; for example 0.02 times a move of 5 gives 0.1 units
            // per tick.
            float step = (float) gameEvent.Data * player.GetMove();
            for (int i = 0; i < roadObjs.Length; i++)
            {
                Vector3 pos = roadObjs[i].localPosition;
                pos.y -= step;

                // 道路高度
                float roadHeight = roadSprites[i].rect.height / 100 * roadObjs[i].localScale.y;
                // The tile is off screen once its top edge, y plus half its height, is below the
                // view's bottom at minus half the view height.
                if (pos.y < -roadHeight / 2 - CameralUtils.GetViewHeight() / 2)
                {
                    int nextIndex = (i + 1) % roadObjs.Length;
                    // The tile goes one road height above its neighbour. When i is 0 the neighbour
                    // has not moved yet this tick, so subtracting step offsets the move it is
                    // about to get; a neighbour that has moved needs no offset. The 0.01 overlaps
                    // the two tiles slightly.
                    pos.y = roadObjs[nextIndex].localPosition.y + roadHeight - (nextIndex > i ? step : 0) - 0.01f;
                }

                roadObjs[i].localPosition = pos;
            }
        }

        private void OnDied(GameEvent gameEvent)
        {
            Reset();
        }

        private void OnWin(GameEvent gameEvent)
        {
            Reset();
        }
        
        private void Reset()
        {
        }
    }
}
