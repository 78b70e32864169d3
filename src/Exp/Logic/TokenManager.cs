/*
 * Rewards correct deliveries with occasional charges. Each GOODS_SEND raises a chance by 0.03.
 * When a random roll falls under that chance, a token worth one finger or one time charge is added
 * to the player and announced with TOKEN_COLLECT, and the chance drops back to zero.
 */
using Exp.Domain;
using Game.Logic;

namespace Exp.Logic
{
    public class TokenManager : AgentManager<Token>
    {
        private static readonly float FACTOR_ADD = 0.03f;
        private IPlayerManager playerManager;
        private GameEventManager gameEventManager;
        private float randomFactor;

        public TokenManager()
        {
            randomFactor = 0;
        }

        public override void Initialize()
        {
            playerManager = BeanFactory.GetBean<IPlayerManager>();
            gameEventManager = BeanFactory.GetBean<GameEventManager>();
            gameEventManager.AddListener(ExpGameEvent.GOODS_SEND, OnGoodsSend);
        }

        private void OnGoodsSend(Game.Domain.GameEvent gameEvent)
        {
            // After n sends since the last token the chance is 0.03·n, so 3%, then 6%, and so on.
            // From 34 sends it exceeds 1 and the token is certain.
            randomFactor += FACTOR_ADD;
            if (UnityEngine.Random.value < randomFactor)
            {
                TokenCollect();
                randomFactor = 0;
            }
        }

        private void TokenCollect()
        {
            var token = new Token();
            // An even split between a finger charge and a time charge. The token's HP is also
            // added to health, though it is not set here.
            if (UnityEngine.Random.value > 0.5)
            {
                token.Finger = 1;
            }
            else
            {
                token.Time = 1;
            }

            var player = playerManager.GetPlayer();
            player.SetFingerNum(player.GetFingerNum() + token.Finger);
            player.SetTimeNum(player.GetTimeNum() + token.Time);
            player.Health = player.Health + token.HP;
            gameEventManager.Broadcast(ExpGameEvent.TOKEN_COLLECT, token, false);
        }
    }
}
