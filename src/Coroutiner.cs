using UnityEngine;
using System.Collections;

/// <summary>
/// Runs coroutines for classes that are not MonoBehaviours, on one hidden object made on first use.
/// </summary>
public class Coroutiner : MonoBehaviour
{
	private static Coroutiner _instance;

	public static new void StartCoroutine(IEnumerator routine)
	{
		if(_instance == null)
		{
			_instance = new GameObject("Coroutiner").AddComponent<Coroutiner>();
		}

		((MonoBehaviour)_instance).StartCoroutine(routine);
	}
}
