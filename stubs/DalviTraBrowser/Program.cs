// Stand-in for the browser program that DalviTra opens AI courses and course pages in (a whole
// program, not rebuilt): it prints the url and the single-instance id it was asked to open.
using System;

namespace DalviTraBrowser
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: DalviTraBrowser <url> [singleId]");
                return 1;
            }
            Console.WriteLine("url: " + args[0]);
            Console.WriteLine("id: " + (args.Length > 1 ? args[1] : string.Empty));
            return 0;
        }
    }
}
