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
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (Console.IsInputRedirected)
                    Console.WriteLine("> " + line);
                Console.WriteLine(phone.Command(line));
            }
            return 0;
        }
    }
}
