/*
 * Starts the game at its logo (level 0) and reads the host's commands from standard input, one a
 * line, until the input ends.
 */
using System;

namespace Host
{
	public static class Program
	{
		public static void Main()
		{
			Game.Start(0);
			string line;
			while ((line = Console.ReadLine()) != null) Game.Run(line);
		}
	}
}
