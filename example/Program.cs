// The example: plays the engine's part for the game. Reads commands from standard input, one a
// line (tap NAME, draw 2 5 8, slide NAME 0.5, key escape, wait SECONDS, restart, quit), and prints
// after each what changed on the screen. Debug.Log goes to standard error. End of input quits.
using System;
using System.Collections.Generic;

namespace Example
{
    static class Program
    {
        static void Main()
        {
            Game game = new Game();
            Print(game.Start());
            string line;
            while (!game.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                Console.WriteLine("> " + line.Trim());
                Print(game.Run(line));
            }
            if (!game.QuitRequested)
                Print(game.Quit());
        }

        static void Print(List<string> lines)
        {
            foreach (string line in lines)
                Console.WriteLine(line);
        }
    }
}
