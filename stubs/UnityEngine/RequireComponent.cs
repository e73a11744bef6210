// Stand-in for Unity's RequireComponent: AddComponent adds these types first.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type[] types;

		public RequireComponent(params Type[] types)
		{
			this.types = types;
		}
	}
}
