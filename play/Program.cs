// The start: `dotnet run --project play -- N` loads stage N and plays the actions read from
// standard input, one a line.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		var player = new Player(Scenes.Load(int.Parse(args[0])));
		string line;
		while ((line = Console.ReadLine()) != null) player.Act(line);
	}
}
