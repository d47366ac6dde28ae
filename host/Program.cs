/*
 * The start: builds the scenes, loads Title, then runs one command a line from standard input.
 */
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scenes.Register();
        UnityPlayer.Boot("Title");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Commands.Run(line));
        }
        UnityPlayer.Quit();
    }
}
