using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses instances of a prefab. Recycled instances are inactive until spawned again.
/// </summary>
public static class ObjectPool
{
	private static Dictionary<Component, List<Component>> _pools = new Dictionary<Component, List<Component>>();
	private static Dictionary<Component, Component> _spawned = new Dictionary<Component, Component>();

	public static void CreatePool<T>(T prefab) where T : Component
	{
		if(!_pools.ContainsKey(prefab))
		{
			_pools.Add(prefab, new List<Component>());
		}
	}

	public static T Spawn<T>(T prefab) where T : Component
	{
		List<Component> pool = _pools[prefab];
		T obj;

		if(pool.Count > 0)
		{
			obj = (T)pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
		}
		else
		{
			obj = Object.Instantiate(prefab);
		}

		_spawned[obj] = prefab;
		obj.gameObject.SetActive(true);
		return obj;
	}

	public static void Recycle<T>(this T obj) where T : Component
	{
		Component prefab;

		if(_spawned.TryGetValue(obj, out prefab))
		{
			_spawned.Remove(obj);
			_pools[prefab].Add(obj);
			obj.gameObject.SetActive(false);
		}
	}
}
