// Replacement for HOTween's LoopType.
namespace Holoville.HOTween
{
	public enum LoopType {Yoyo}
}
