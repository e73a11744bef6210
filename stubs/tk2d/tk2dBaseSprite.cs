// Stand-in for 2D Toolkit's sprite base: holds its colour and the name of the sprite it shows.
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public string spriteName;

	public void SetSprite(string name)
	{
		spriteName = name;
	}
}
