/*
 * Moves a BitRole up the screen on each FIXED_TICK while the level runs. After a random wait, it
 * rises from below the view at the magnitude of its velocity. Once past the top, it wraps back
 * below with a new wait. Within 1.4 units of a fixed anchor it swings sideways along a capped arc
 * and sets its overtake flag. GetBitRole lets other code read the role's position and state.
 */
using Exp.Domain;
using Game.Domain;
using Game.Logic;
using Game.Util;
using UnityEngine;

namespace Exp.Logic
{
    public class BitRoleManager : IInitialize
    {
        private float waitTime;
        private BitRole bitRole;
        private LevelManager levelManager;
        private GameEventManager gameEventManager;

        public BitRoleManager()
        {
            bitRole = new BitRole();
            float x = CameralUtils.GetViewWidth() / 4;
            float y = -CameralUtils.GetViewHeight();
            bitRole.Position = new Vector3(x, y, 0);
            bitRole.MoveVelocity = new Vector3(0, 1, 0);
            // Random.Range with int arguments excludes the maximum, so the first wait is 1 or 2
            // and later waits are 1, 2 or 3.
            waitTime = Random.Range(1, 3);
        }

        public void Initialize()
        {
            levelManager = BeanFactory.GetBean<LevelManager>();
            gameEventManager = BeanFactory.GetBean<GameEventManager>();
            gameEventManager.AddListener(GameEvent.FIXED_TICK, OnTick);
        }

        public BitRole GetBitRole()
        {
            return bitRole;
        }

        private void OnTick(GameEvent gameEvent)
        {
            if (!levelManager.IsRunning())
            {
                return;
            }

            // The tick data is the time step, and it counts down the wait too.
            float step = (float) gameEvent.Data;

            if (waitTime > 0)
            {
                waitTime -= step;
                return;
            }
            
            // 速度导致的移动
            float magnitude = bitRole.MoveVelocity.magnitude;
            Vector3 position = bitRole.Position;
            // Only the velocity's magnitude is used, so the role always moves straight up.
            float y = position.y + step * magnitude;
            if (y > CameralUtils.GetViewHeight())
            {
                y = -CameralUtils.GetViewHeight();
                waitTime = Random.Range(1, 4);
            }
            position.y = y;

            // 映照移动
            float distance = Mathf.Abs(GetAnchor().y - y);
            float maxDistance = 1.4f;
            float x = CameralUtils.GetViewWidth() / 4; // 初始位置
            if (maxDistance > distance)
            {
                // 防止距离导致 Sqrt 为负数
                x += Mathf.Min(0.8f, Mathf.Sqrt(maxDistance * maxDistance - distance * distance));
            }
            position.x = x;

            // Overtake is true exactly while the role is within 1.4 units of the anchor's y.
            bitRole.SetOvertake(maxDistance > distance);
            bitRole.Position = position;
        }

        private Vector3 GetAnchor()
        {
            float x = CameralUtils.GetViewWidth() / 4;
            // With a view height of 10, the anchor's y is -10 / 8 - 1 = -2.25.
            float y = -CameralUtils.GetViewHeight() / 8 - 1;
            return new Vector3(x, y, 0);
        }
    }
}
