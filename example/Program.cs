using System;
using UnityEngine;

/// <summary>
/// Starts the game at its first scene and reads a player's actions from standard input.
/// </summary>
static class Program
{
    static void Main()
    {
        Player player = new Player(Console.Out);
        string line;
        while (!Host.Quitting && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            player.Execute(line);
        }
    }
}
