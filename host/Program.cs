// The host: plays Unity's part for the game. It registers the build settings, loads "Menu", then reads typed
// commands from standard input, running frames of 1/30 s, until `quit`, the end of input or Application.Quit.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            try { Host.Run(line); }
            catch (Exception e) { Console.WriteLine("? " + e.Message); }
        }
    }
}
