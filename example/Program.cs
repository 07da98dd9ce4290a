using System;
using UnityEngine;

/// <summary>
/// Does Unity's part: loads the game scene, runs the frames and turns typed lines into a player's taps and contacts.
/// </summary>
public static class Program
{
	public static void Main()
	{
		GameScene.Register();
		Host.LoadScene("game");
		Host.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string output = Commands.Run(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
	}
}
