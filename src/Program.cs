using System;

namespace GameName1
{
    /// <summary>
    /// The main class.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            using (Game1 game = new Game1())
            {
                // Run returns when the game exits; the using block then disposes it.
                game.Run();
            }
        }
    }
}
