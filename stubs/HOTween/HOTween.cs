// Replacement for HOTween's entry point: To starts a tween that the engine's frames drive.
namespace Holoville.HOTween
{
	public class HOTween
	{
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			return new Tweener(target, duration, parms);
		}
	}
}
