// Stand-in for Unity's Application: scenes are not part of this project, so loading one only
// records and logs its name.
namespace UnityEngine
{
	public class Application
	{
		public static string loadedLevelName = "";

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Debug.Log("Loading level " + name);
		}
	}
}
