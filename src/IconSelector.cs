using UnityEngine;

/// <summary>
/// Shows the mountain's icon.
/// </summary>
[RequireComponent(typeof(tk2dSprite))]
public class IconSelector : MonoBehaviour
{
	public void SetIcon(Mountain m)
	{
		GetComponent<tk2dSprite>().SetSprite("icon_" + m);
	}
}
