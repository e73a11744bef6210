using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A list of listeners, each a GameObject and the name of a method on it. Dispatch sends the method
/// to each listener through SendMessage, in the order they were added. Add keeps repeats.
/// </summary>
public class Signal
{
	private List<KeyValuePair<GameObject, string>> _listeners = new List<KeyValuePair<GameObject, string>>();

	/// <summary>
	/// types names what Dispatch carries, for the reader.
	/// </summary>
	public Signal(params System.Type[] types)
	{
	}

	public void Add(GameObject listener, string method)
	{
		_listeners.Add(new KeyValuePair<GameObject, string>(listener, method));
	}

	public void Remove(GameObject listener, string method)
	{
		_listeners.Remove(new KeyValuePair<GameObject, string>(listener, method));
	}

	public void RemoveAll()
	{
		_listeners.Clear();
	}

	/// <summary>
	/// Runs over a copy, so a listener may remove itself.
	/// </summary>
	public void Dispatch(params object[] args)
	{
		object value = args.Length > 0 ? args[0] : null;
		foreach(var l in _listeners.ToArray())
		{
			l.Key.SendMessage(l.Value, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
