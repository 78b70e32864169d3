/*
 * Event message made of a string type and an optional payload. The static strings are the type
 * names that listeners register under. Handlers cast Data themselves, so sender and listener must
 * agree on its type. For example, TICK carries a float delta time and GAME_STATUS_CHANGE carries a
 * GameStatus.
 */
namespace Game.Domain
{
	public class GameEvent
	{
		public static readonly string TICK = "tick";
		
		public static readonly string FIXED_TICK = "fixed_tick";
		
		public static readonly string AGENT_ADD = "agent_add";
		
		public static readonly string AGENT_REMOVE = "agent_remove";
		
		public static readonly string BOT_ADD = "bot_add";
		
		public static readonly string BOT_REMOVE = "bot_remove";
		
		public static readonly string BULLET_FIRE = "bullet_fire";
		
		public static readonly string BULLET_HIT = "bullet_hit";

		public static readonly string SCENE_LOAD = "scene_load";
		
		public static readonly string SCENE_DESTROY = "scene_destroy";

		public static readonly string GAME_PAUSE = "game_pause";
		
		public static readonly string GAME_RESUME = "game_resume";

		public static readonly string GAME_STATUS_CHANGE = "game_status_change";
		
		public static readonly string GAME_WIN = "game_win";
		
		public static readonly string GAME_LOSE = "game_lose";

		public static readonly string UI_CLICK = "ui_click";
		
		public static readonly string UI_FORWARD = "ui_forward";
		
		public static readonly string UI_BACK = "ui_back";
		
		public static readonly string LANGUAGE_CHANGE = "language_change";
		
		public string Type { get; }
		
		public object Data { get; }
		
		public GameEvent(string type)
		{
			Type = type;
			Data = null;
		}

		/// <summary>
		/// Both properties are get-only, so an event cannot change after it is queued or delivered.
		/// </summary>
		public GameEvent(string type, object data)
		{
			Type = type;
			Data = data;
		}
	}
}
