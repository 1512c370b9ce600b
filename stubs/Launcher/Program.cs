// Stand-in for the phone (see README): starts the app (the first argument may be a tapped link), then reads one command
// a line from standard input and prints the screen after each, until "quit" or the end of the input.
using System;

namespace Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var phone = new Phone();
            Console.WriteLine(phone.Start(args.Length > 0 ? args[0] : null));
            while (true)
            {
                // A prompt for a person typing; piped commands are echoed instead.
                if (!Console.IsInputRedirected)
                    Console.Write("> ");
                var line = Console.ReadLine();
                if (line == null || line.Trim() == "quit")
                    break;
                if (Console.IsInputRedirected)
                    Console.WriteLine("> " + line);
                Console.WriteLine(phone.Command(line));
            }
            return 0;
        }
    }
}
