/*
 * Event name strings for the game's broadcast bus. They cover menu navigation, player death, car
 * change, goods delivery, level-up, token pickup, power-up use and ads. Broadcast calls and
 * listeners elsewhere match on these values, for example HOME_CHANGE sent by HomeManager and
 * GOODS_SEND heard by TokenManager.
 */
namespace Exp.Domain
{
    public class ExpGameEvent
    {
        public static readonly string SHOW_LEVEL_SELECT = "show_level_select";
        public static readonly string SHOW_INTRO_MENU = "show_intro_menu";
        public static readonly string SHOW_SETTING = "show_setting";
        public static readonly string SHOW_GUIDE = "show_guide";
        public static readonly string SHOW_PRIVACY = "show_privacy";
        public static readonly string SHOW_LEVEL_GALLERY = "show_level_gallery";
        public static readonly string SHOW_COMMENT = "show_comment";

        public static readonly string PLAYER_DIED = "player_died";

        /// <summary>
        /// The field name and the string value differ. Subscribers compare the string, so only the
        /// value has to stay stable.
        /// </summary>
        public static readonly string CAR_CHANGE = "player_level_change";

        public static readonly string GOODS_SEND = "goods_send";
        public static readonly string GOODS_ERROR = "goods_error";
        public static readonly string GOODS_NEXT = "goods_next";
        public static readonly string HOME_CHANGE = "home_change";
        public static readonly string LEVEL_UPGRADE = "level_upgrade";

        public static readonly string TOKEN_COLLECT = "token_collect";

        public static readonly string USE_TIME = "use_time";
        public static readonly string USE_FINGER = "use_finger";

        public static readonly string AD_SHOW = "ad_show";
        public static readonly string AD_REWARD = "ad_reward";
        public static readonly string AD_CLOSE = "ad_close";
    }
}
