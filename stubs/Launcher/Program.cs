// Stand-in for the phone (see README): starts the app and prints its screen as text.
namespace Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
