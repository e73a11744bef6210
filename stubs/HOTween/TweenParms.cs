// Replacement for HOTween's TweenParms: the property, ease and loops of a tween.
namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal string property;
		internal object endValue;
		internal EaseType ease;
		internal int loops = 1;
		internal LoopType loopType;

		public TweenParms Prop(string propertyName, object endValue)
		{
			property = propertyName;
			this.endValue = endValue;
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}

		public TweenParms Loops(int count, LoopType type)
		{
			loops = count;
			loopType = type;
			return this;
		}
	}
}
