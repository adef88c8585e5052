// The start: plays Unity's part, reading one command a line and printing the screen after each.
using System;

public static class Program {
	public static void Main() {
		Game game = new Game();
		Console.Write(game.Screen());
		string line;
		while (!game.over && (line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			Console.Write(game.Do(line));
		}
	}
}
