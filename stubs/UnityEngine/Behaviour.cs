// Stand-in for Unity's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField] private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				(this as MonoBehaviour)?.Sync();
			}
		}
	}
}
