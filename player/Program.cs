using System;

/// <summary>
/// The host example: starts the game and reads the player's typed commands until end of input or quit.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host host = new Host(Console.Out);
        host.Start();
        string line;
        while ((line = Console.ReadLine()) != null && host.Execute(line))
        {
        }
    }
}
