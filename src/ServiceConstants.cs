using UnityEngine;

public class ServiceConstants {
	/// <summary>
	/// Endpoint names are appended with no separator, so this must end with a slash.
	/// </summary>
	public const string ROOT = "http://gameserver.example/";
}
