// Runs the game in the player as the README's start command does, and keeps what it printed.
using System.IO;
using GamePlayer;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class Play
    {
        public const string PRIVACY = "UI Canvas/PrivacyPane/CenterPane/";

        private readonly StringWriter log = new StringWriter();
        private readonly Session session;

        // A first run forgets every remembered value; a later run keeps them.
        public Play(bool firstRun = true)
        {
            if (firstRun)
            {
                PlayerPrefs.DeleteAll();
            }
            session = new Session(log);
        }

        // Runs the commands and returns what they printed.
        public string Do(params string[] commands)
        {
            int start = log.GetStringBuilder().Length;
            foreach (string command in commands)
            {
                session.Run(command);
            }
            return log.ToString().Substring(start);
        }

        public string Log => log.ToString();

        // A first run, past the splash and the privacy consent, on the menu.
        public static Play Menu()
        {
            Play play = new Play();
            play.Do("wait 2", "click " + PRIVACY + "ReadToggle", "click " + PRIVACY + "AcceptButton");
            return play;
        }

        // A first run, in a level whose countdown is over.
        public static Play Level()
        {
            Play play = Menu();
            play.Do("click UI Canvas/ButtonPane/StartButton", "wait 0.1", "click UI Canvas/GuidePane/CloseButton", "wait 3.2");
            return play;
        }
    }
}
