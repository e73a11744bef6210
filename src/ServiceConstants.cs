using UnityEngine;

public class ServiceConstants {
	/// <summary>
	/// Endpoint names are appended with no separator, so this must end with a slash. The setting
	/// GAME_SERVER_ROOT points it elsewhere.
	/// </summary>
	public static string ROOT
	{
		get { return System.Environment.GetEnvironmentVariable("GAME_SERVER_ROOT") ?? "http://gameserver.example/"; }
	}
}
