// Stand-in for Unity's AudioClip: only its name.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
