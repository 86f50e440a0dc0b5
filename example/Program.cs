// The start: `dotnet run --project example [Scene] < taps.txt`. The save folder is the
// environment variable HEIST_SAVE_DIR, else ~/.heist-save.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string saveFolder = Environment.GetEnvironmentVariable("HEIST_SAVE_DIR");
        Host.Start(args.Length > 0 ? args[0] : null, string.IsNullOrEmpty(saveFolder) ? Host.DefaultSaveFolder : saveFolder);
        Host.Run(Console.In);
        return 0;
    }
}
