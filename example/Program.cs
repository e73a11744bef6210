using System;
using System.Globalization;
using System.Threading.Tasks;

/// <summary>
/// Runs the leaderboard screen in real time and reads commands from standard input: press NAME,
/// move DX DY, release, wait SECONDS, quit. The screen is printed after each.
/// </summary>
public class Program
{
	public static void Main(string[] args)
	{
		Scene.Start(args);
		Scene.Wait(1);
		Console.WriteLine(Scene.Screen());

		while(true)
		{
			Task<string> read = Task.Run(Console.In.ReadLine);
			while(!read.IsCompleted) Scene.Frame();
			string line = read.Result;
			if(line == null || line.Trim() == "quit")
			{
				// Unity writes PlayerPrefs to disk when the application quits.
				UnityEngine.PlayerPrefs.Save();
				return;
			}

			string[] words = line.Trim().Split(' ');
			switch(words[0])
			{
			case "press":
				if(!Scene.Press(line.Trim().Substring(6))) Console.WriteLine("Nothing is called " + line.Trim().Substring(6));
				break;
			case "move":
				Scene.Move(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				break;
			case "release":
				Scene.Release();
				break;
			case "wait":
				Scene.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			default:
				Console.WriteLine("Commands: press NAME, move DX DY, release, wait SECONDS, quit");
				continue;
			}
			Scene.Frame();
			Console.WriteLine("> " + line.Trim());
			Console.WriteLine(Scene.Screen());
		}
	}
}
