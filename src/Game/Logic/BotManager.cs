/*
 * Extends the agent manager for bots. Ticks skip bots whose status is END, and adding or removing
 * a bot queues BOT_ADD or BOT_REMOVE with the bot as data.
 */
using Game.Domain;

namespace Game.Logic
{
	public abstract class BotManager<T> : AgentManager<T> where T : Bot
	{
		public override void Initialize()
		{
			base.Initialize();
		}
		
		protected override void OnTick(T bot, float deltaTime)
		{
			if (bot.Status == BotStatus.END)
			{
				return;
			}
			base.OnTick(bot, deltaTime);
		}
		
		protected virtual void DoMove(T bot, float deltaTime)
		{
		}

		public override void AddAgent(T agent)
		{
			base.AddAgent(agent);
			GetGameEventManager().Broadcast(new GameEvent(GameEvent.BOT_ADD, agent));
		}

		public override void RemoveAgent(T agent)
		{
			base.RemoveAgent(agent);
			GetGameEventManager().Broadcast(new GameEvent(GameEvent.BOT_REMOVE, agent));
		}
	}
}
