// Stand-in for Unity's Transform: position only adds up the parents' positions (no rotation or
// inherited scale).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		private Transform _parent;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		/// <summary>
		/// Keeps the world position, as Unity does.
		/// </summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				var p = position;
				Attach(value);
				position = p;
				gameObject.Refresh();
			}
		}

		internal void Attach(Transform parent)
		{
			_parent?.children.Remove(this);
			_parent = parent;
			parent?.children.Add(this);
		}
	}
}
