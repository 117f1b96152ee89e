using System;

/// <summary>
/// The start: plays Unity's part for the game's scripts. Loads the seed, builds the first scene and
/// runs one command a line from standard input (see README).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(System.IO.Path.Combine(AppContext.BaseDirectory, "seed.json"), args.Length > 0 ? args[0] : "StartUpScene");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
                Host.Command(line.Trim());
            }
        }
    }
}
