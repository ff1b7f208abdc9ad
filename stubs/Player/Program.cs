// The start: plays the engine's part for one game, reading commands from standard input.
using System;
using System.Linq;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var names = GameHost.Games.Select(g => g.Name).ToArray();
            if (args.Length == 0 || !names.Contains(args[0]))
            {
                Console.WriteLine("usage: dotnet run --project stubs/Player -- <game>");
                Console.WriteLine("games: " + (names.Length == 0 ? "(none yet)" : string.Join(", ", names)));
                Console.WriteLine("commands, one a line: wait <seconds> | tap <x> <y> | down|move|up <x> <y> | key <KeyCode> | click <object name> | touch2 [<x> <y>] | pause | resume | end <reason> [message] | quit");
                return args.Length == 0 ? 0 : 1;
            }
            GameHost.Start(args[0]);
            string line;
            // Reading stops at end of input or when Command returns false; in both cases the
            // session record is printed.
            while ((line = Console.ReadLine()) != null && GameHost.Command(line)) { }
            Console.WriteLine("== platform record");
            Console.WriteLine(Session.Record);
            return 0;
        }
    }
}
