// Starts the scene named by the first argument (default 0) and reads one command a line until the
// end of input or until the game quits.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "0");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try { if (!Host.Execute(line)) break; }
            catch (Exception e) { Console.WriteLine(e.Message); }
        }
    }
}
