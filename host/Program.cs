// The start: `dotnet run --project host -- [DATA_DIR] [SWITCH ...]` boots the game and reads typed commands from standard input.
using System;
using System.Linq;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.Write(GameHost.Boot(args.Length > 0 ? args[0] : "save", args.Skip(1).ToArray()));
        string line;
        while (!GameHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            Console.Write(GameHost.Execute(line));
        }
        if (!GameHost.HasQuit)
        {
            Console.Write(GameHost.Execute("quit"));
        }
        return 0;
    }
}
