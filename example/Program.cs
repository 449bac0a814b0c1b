// The host program: plays Unity's part for the scripts in src/. It builds the scene named on the
// command line, runs the frame loop and reads one command a line from standard input.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1 || !Host.Scenes.ContainsKey(args[0]))
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- Paint|Lobby|Room  (commands on standard input)");
            return 2;
        }
        Host.Start(args[0]);
        string line;
        while ((line = Console.ReadLine()) != null) Host.Run(line);
        return 0;
    }
}
