// Replacement for HOTween's Tweener: moves a Vector3 or float property from its value now to the
// end value each frame, looping (Yoyo runs every other loop backwards), until killed.
using System.Collections;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener
	{
		private bool _killed;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			Engine.StartCoroutine(null, Run(target, duration, parms));
		}

		public void Kill()
		{
			_killed = true;
		}

		private IEnumerator Run(object target, float duration, TweenParms parms)
		{
			var property = target.GetType().GetProperty(parms.property) as System.Reflection.MemberInfo ?? target.GetType().GetField(parms.property);
			var from = Get(property, target);
			for(float t = 0; !_killed && t / duration < parms.loops; t += Time.deltaTime)
			{
				int loop = (int)(t / duration);
				float k = t / duration - loop;
				if(parms.loopType == LoopType.Yoyo && loop % 2 == 1) k = 1 - k;
				if(parms.ease == EaseType.EaseInOutQuad) k = k < 0.5f ? 2 * k * k : 1 - 2 * (1 - k) * (1 - k);
				object value = from is float ? (object)((float)from + ((float)parms.endValue - (float)from) * k) : (Vector3)from + ((Vector3)parms.endValue - (Vector3)from) * k;
				Set(property, target, value);
				yield return null;
			}
		}

		private static object Get(System.Reflection.MemberInfo m, object target)
		{
			var p = m as System.Reflection.PropertyInfo;
			return p != null ? p.GetValue(target) : ((System.Reflection.FieldInfo)m).GetValue(target);
		}

		private static void Set(System.Reflection.MemberInfo m, object target, object value)
		{
			var p = m as System.Reflection.PropertyInfo;
			if(p != null) p.SetValue(target, value); else ((System.Reflection.FieldInfo)m).SetValue(target, value);
		}
	}
}
