using System;
using System.IO;

/// <summary>
/// Starts the berthing scene, or with "replay FILE" the replay of a recording, and feeds it the
/// commands read from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host host = args.Length == 2 && args[0] == "replay"
            ? Host.Replay(File.ReadAllText(args[1]), Console.Out)
            : Host.Berthing(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null && host.Execute(line))
        {
        }
        host.End();
    }
}
