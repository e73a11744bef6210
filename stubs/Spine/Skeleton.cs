// Stand-in for Spine's Skeleton: the colour of each named slot and the attachments worn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		public Dictionary<string, Color> slots = new Dictionary<string, Color>();
		public List<string> attachments = new List<string>();
	}
}
