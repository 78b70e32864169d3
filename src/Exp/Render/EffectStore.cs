/*
 * Holds the game's sound clips as static readonly fields, each loaded through ResourceLoader from
 * a path under "Audio/". All of them load together when the class is first used, and callers such
 * as UpgradePane and UISoundEffect then share them.
 */
using Game.Util;
using UnityEngine;

namespace Exp.Render
{
    public class EffectStore
    {
        public static readonly AudioClip AUDIO_BGM = ResourceLoader.Load<AudioClip>("Audio/BgMusic");

        public static readonly AudioClip AUDIO_TOKEN_COLLECT = ResourceLoader.Load<AudioClip>("Audio/Notice");

        public static readonly AudioClip AUDIO_UPGRADE = ResourceLoader.Load<AudioClip>("Audio/Upgrade");

        public static readonly AudioClip AUDIO_FINISH = ResourceLoader.Load<AudioClip>("Audio/Finish");

        public static readonly AudioClip AUDIO_SCORE_CHANGE = ResourceLoader.Load<AudioClip>("Audio/ScoreChange");

        /// <summary>
        /// AUDIO_TOKEN_COLLECT, AUDIO_SHOW_STAR and AUDIO_GOODS_NEXT all load the same
        /// "Audio/Notice" path, so replacing that one resource changes all three sounds.
        /// </summary>
        public static readonly AudioClip AUDIO_SHOW_STAR = ResourceLoader.Load<AudioClip>("Audio/Notice");

        public static readonly AudioClip AUDIO_GOODS_NEXT = ResourceLoader.Load<AudioClip>("Audio/Notice");
        public static readonly AudioClip AUDIO_GOODS_SEND = ResourceLoader.Load<AudioClip>("Audio/Right");
        public static readonly AudioClip AUDIO_GOODS_ERROR = ResourceLoader.Load<AudioClip>("Audio/Error");

        public static readonly AudioClip AUDIO_ENGINE = ResourceLoader.Load<AudioClip>("Audio/EngineStart");

        public static readonly AudioClip AUDIO_UI_FORWARD = ResourceLoader.Load<AudioClip>("Audio/UIForward");
        public static readonly AudioClip AUDIO_UI_BACK = ResourceLoader.Load<AudioClip>("Audio/UIBack");
    }
}
