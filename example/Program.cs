// Starts the example host and reads a player's commands from standard input until the input ends or
// the game quits.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host host = new Host(args);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			host.Run(line);
		}
		host.Close();
	}
}
