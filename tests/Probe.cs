using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A listener for signals: keeps every value dispatched to its Got.
/// </summary>
public class Probe : MonoBehaviour
{
	public List<object> got = new List<object>();

	private void Got(object value)
	{
		got.Add(value);
	}
}
