/*
 * Shows the player's health and send count in two TextMeshPro labels, refreshed on goods sent,
 * goods errors, token collection and game resume. Setup also hooks the health image to AddProps,
 * which adds health and then broadcasts a token collection. That broadcast makes these labels, and
 * every other listener, refresh.
 */
using Game.Domain;
using Game.Logic;
using Game.UI;
using Exp.Domain;
using Exp.Logic;
using TMPro;
using UnityEngine;

namespace Exp.UI
{
    public class PlayerLabel : UISupport
    {
        private TextMeshProUGUI hpText;
        private TextMeshProUGUI sendText;
        private IPlayerManager playerManager;

        public PlayerLabel()
        {
            playerManager = BeanFactory.GetBean<IPlayerManager>();

            GetGameEventManager().AddListener(ExpGameEvent.GOODS_SEND, UpdateUI);
            GetGameEventManager().AddListener(ExpGameEvent.GOODS_ERROR, UpdateUI);
            GetGameEventManager().AddListener(ExpGameEvent.TOKEN_COLLECT, UpdateUI);
            GetGameEventManager().AddListener(GameEvent.GAME_RESUME, UpdateUI);
        }

        protected override void InitUI(GameEvent gameEvent = null)
        {
            InitHpLabel();
        }

        private void InitHpLabel()
        {
            var hpLabel = GameObject.Find("UI Canvas/HpLabel/Text").transform;
            hpText = hpLabel.GetComponent<TextMeshProUGUI>();

            var sendLabel = GameObject.Find("UI Canvas/SendLabel/Text").transform;
            sendText = sendLabel.GetComponent<TextMeshProUGUI>();

            new HackButtonHandler(GameObject.Find("UI Canvas/HpLabel/Image").transform, AddProps);
        }

        protected override void UpdateUI(GameEvent gameEvent = null)
        {
            base.UpdateUI(gameEvent);

            Player player = playerManager.GetPlayer();

            // Health is truncated to int before formatting, and with a warn threshold of 1 it
            // turns red at 1 or below; a health of 0.8 shows a red 0.
            hpText.text = FormatText((int)player.Health, 1);
            // Send uses the default warn of 0, so it is never coloured.
            sendText.text = FormatText(player.GetSend());
        }

        private string FormatText(int value, int warn = 0)
        {
            // Wraps the number in a red rich-text color tag only when the threshold is positive
            // and the value is at or below it; value 1 with warn 1 turns red, value 2 does not.
            if (warn > 0 && value <= warn) return "<color=#FF0000>" + value.ToString() + "</color>";
            return value.ToString();
        }

        private void AddProps()
        {
            var player = playerManager.GetPlayer();

            // A dead player gets nothing. Otherwise 10 health is added, and the TOKEN_COLLECT
            // broadcast carries a Token with the same HP, which drives UpdateUI here and in
            // PlayerButton.
            if (!player.IsAlive()) return;

            player.Health += 10f;

            GetGameEventManager().Broadcast(ExpGameEvent.TOKEN_COLLECT, new Token { HP = 10f });
        }
    }
}
