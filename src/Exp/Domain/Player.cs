/*
 * Keeps the player's game state on top of Bot: health, counts of finger and time items, a
 * slow-time buff, the chosen car, a delivery count and a cycling list of goods to deliver. The
 * constructor loads the car from PlayerPrefs under CAR_KEY, defaulting to 1, and sets the other
 * starting values. Callers set the delivery order with ResetGoods, read the current entry with
 * GetGoods and move on with NextGoods after each delivery.
 */
using Game.Domain;
using UnityEngine;

namespace Exp.Domain
{
    public class Player : Bot
    {
        public static readonly int CAR_NUM = 5;
        public static readonly string CAR_KEY = "playerCar";
        //表示玩家选中的车index
        private int car;
        private int send;
        //表示玩家下一个索要牛奶的种类
        private int goodsIndex;

        private System.Collections.Generic.IList<string> goodsList;
        private int fingerNum;
        private int timeNum;
        private BaseBuff timeBuff;

        public Player()
        {
            goodsIndex = 0;
            goodsList = new System.Collections.Generic.List<string>();
            Health = 3f;
            fingerNum = 3;
            timeNum = 3;
            timeBuff = new BaseBuff();
            timeBuff.MaxRemainTime = 10f;
            // While the buff is in effect, GetMove multiplies the speed by this factor, so 0.5
            // halves it.
            timeBuff.Factor = 0.5f;
            SetCar(PlayerPrefs.GetInt(CAR_KEY,1));
        }
        //获得玩家的速度，如果玩家有时间buff状态，则速度*0.5
        public float GetMove()
        {
            float originMove = MoveVelocity.magnitude;
            if (timeBuff.IsEffect())
            {
                originMove *= timeBuff.Factor;
            }
            return originMove;
        }
        //send {get set} 是玩家拿货的记录
        public void AddSend()
        {
            send += 1;
        }
        public int GetSend()
        {
            return send;
        }
        public void SetGoods(string name)
        {
            goodsIndex = goodsList.IndexOf(name);
        }
        //走到一家去送货之后，去设置下一家的索取货物种类
        public void NextGoods()
        {
            goodsIndex += 1;
        }
        //设置玩家送货顺序
        public void ResetGoods(System.Collections.Generic.IList<string> values)
        {
            // The list is kept by reference, so later changes the caller makes to it change the
            // order; the index starts again at the first entry.
            goodsList = values;
            goodsIndex = 0;
        }
        //获取下一个的种类
        public string GetGoods()
        {
            if (goodsList == null || goodsList.Count <= 0)
            {
                return null;
            }
            else
            {
                // The index keeps growing and is wrapped here. With 3 goods, an index of 4 returns
                // the second entry.
                return (goodsList[goodsIndex % goodsList.Count]);
            }
        }
        public void SetTimeNum(int value)
        {
            timeNum = value;
        }
        public int GetTimeNum()
        {
            return timeNum;
        }
        public BaseBuff GetTimeBuff()
        {
            return timeBuff;
        }
        public void SetFingerNum(int value)
        {
            fingerNum = value;
        }
        public int GetFingerNum()
        {
            return fingerNum;
        }
        //获取选中小车的种类
        public int GetCar()
        {
            return car;
        }
        public void SetCar(int value)
        {
            car = value;
        }
    }
}
