using System;

/// <summary>
/// The start: runs the game, then reads the player's commands from standard input, one a line,
/// until the input ends or the game quits.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Console.WriteLine(Game.Commands);
		Game.Start();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected)
			{
				Console.WriteLine("> " + line);
			}

			if (!Game.Run(line))
			{
				break;
			}
		}
	}
}
