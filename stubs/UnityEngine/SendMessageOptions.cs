// Stand-in for Unity's SendMessageOptions.
namespace UnityEngine
{
	public enum SendMessageOptions {DontRequireReceiver}
}
