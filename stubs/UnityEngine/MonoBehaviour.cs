// Stand-in for Unity's MonoBehaviour: the lifecycle messages and coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		private bool _awoken;
		internal bool live, started;

		/// <summary>
		/// Awake on the first activation, then OnEnable or OnDisable as the active state changes.
		/// </summary>
		internal void Sync()
		{
			if(gameObject.activeInHierarchy && !_awoken)
			{
				_awoken = true;
				Engine.Call(this, "Awake", null);
			}
			bool wanted = enabled && gameObject.activeInHierarchy;
			if(wanted != live)
			{
				live = wanted;
				Engine.Call(this, wanted ? "OnEnable" : "OnDisable", null);
			}
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(routine);
		}

		public void StartCoroutine(string methodName)
		{
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			StartCoroutine((IEnumerator)method.Invoke(this, null));
		}
	}
}
