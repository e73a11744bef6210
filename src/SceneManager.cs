using UnityEngine;

public class SceneManager
{
	public static string PreviousScene = "";

	public static void ChangeScene(string name)
	{
		PreviousScene = Application.loadedLevelName;
		Application.LoadLevel(name);
	}
}
