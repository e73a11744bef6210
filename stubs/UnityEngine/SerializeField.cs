// Stand-in for Unity's SerializeField: Instantiate copies the fields it marks.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}
