// Stands in for the Unity player: runs the game, reading one command a line from standard input.
using System;

namespace GamePlayer
{
    public static class Program
    {
        public static void Main()
        {
            Session session = new Session(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null && session.Run(line))
            {
            }
        }
    }
}
