/*
 * Represents one house on the delivery track as an Agent. It records the owner bucket and the
 * goods the house wants, whether the player has passed it, and whether the delivery there matched.
 * HomeManager fills and recycles these fields, and PlayerManager.Arrive sets the right flag.
 */
using Game.Domain;

namespace Exp.Domain
{
    public class Home : Agent
    {
        /// <summary>
        /// Moduli for HomeManager's random picks, giving owner names "0" to "6" and buckets "0" to
        /// "3".
        /// </summary>
        public static readonly int HOME_NUM = 7;
        public static readonly int BUCKET_NUM = 4;
        private bool arrived;
        private string goods;
        private bool right;
        private string bucket;

        public Home()
        {
            arrived = false;
            right = false;
        }

        public string GetBucket()
        {
            return bucket;
        }

        public void SetBucket(string value)
        {
            bucket = value;
        }

        public string GetGoods()
        {
            return goods;
        }

        public void SetGoods(string goods)
        {
            this.goods = goods;
        }


        public bool IsArrived()
        {
            return arrived;
        }

        public void SetArrived(bool value)
        {
            arrived = value;
        }

        public void SetRight(bool value)
        {
            right = value;
        }

        public bool IsRight()
        {
            return right;
        }
    }
}
