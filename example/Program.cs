using System;

/// <summary>
/// Starts the game in scene 0 and runs one command a line from standard input (README.md).
/// </summary>
public static class Program
{
	public static void Main()
	{
		var host = new Host();
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.Write(host.Run(line));
	}
}
