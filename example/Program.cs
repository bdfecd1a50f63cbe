using System;

namespace Example
{
    /// <summary>
    /// Reads the page's calls from standard input, one a line, until the input or the app ends.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Host host = new Host();
            string line;
            while (!host.Exited && (line = Console.ReadLine()) != null)
            {
                host.Run(line);
            }
        }
    }
}
