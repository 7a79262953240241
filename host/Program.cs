/*
 * Reads --save DIR and --offline from the arguments, starts the game, prints its first report,
 * then passes each line of standard input to Execute until input ends or the game quits. At end of
 * input a quit is sent, so the game always ends through Quit.
 */
using System;

namespace Host
{
    // The start: runs the game and reads one command a line from standard input, answering each.
    static class Program
    {
        static int Main(string[] args)
        {
            string save = "save";
            bool offline = false;
            for (int i = 0; i < args.Length; i++)
            {
                // A --save with no following value falls through to the usage message and exit
                // code 2.
                if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
                else if (args[i] == "--offline") offline = true;
                else
                {
                    Console.Error.WriteLine("usage: [--save DIR] [--offline]");
                    return 2;
                }
            }
            var game = new Game(save, offline);
            Console.WriteLine(game.Start());
            string line;
            while (!game.HasQuit && (line = Console.ReadLine()) != null)
            {
                var answer = game.Execute(line);
                if (answer != "") Console.WriteLine(answer);
            }
            if (!game.HasQuit) Console.WriteLine(game.Execute("quit"));
            return 0;
        }
    }
}
