// Example (the engine's part): starts the game and feeds it typed commands from standard input, one a line.
using System;
using System.IO;

public static class Program {

	public static void Main() {
		Game.Boot(Path.Combine(Directory.GetCurrentDirectory(), "example.prefs"));
		string line;
		while ((line = Console.ReadLine()) != null && Game.Execute(line)) {
		}
	}
}
