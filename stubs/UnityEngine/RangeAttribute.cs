// Stand-in for Unity's Range attribute (an inspector hint).
using System;

namespace UnityEngine
{
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}
}
