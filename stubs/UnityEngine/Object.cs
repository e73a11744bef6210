// Stand-in for Unity's UnityEngine.Object: a name, an instance id and Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int _lastID;
		private readonly int _id = ++_lastID;

		public virtual string name { get; set; }

		public int GetInstanceID()
		{
			return _id;
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		/// <summary>
		/// Clones the whole hierarchy of the original. Serialized fields are copied, with references
		/// inside the hierarchy pointed at their clones; the rest come from each clone's constructor.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			var source = ((Component)(object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var root = Clone(source, null, map);
			root.name = source.name + "(Clone)";
			foreach(var pair in map)
			{
				if(pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			root.Refresh();
			return (T)map[original];
		}

		private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name, source.activeSelf);
			clone.layer = source.layer;
			clone.transform.Attach(parent);
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localScale = source.transform.localScale;
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach(var c in source.components)
			{
				if(!(c is Transform))
				{
					map[c] = clone.Attach((Component)Activator.CreateInstance(c.GetType()));
				}
			}
			foreach(var child in source.transform.children)
			{
				Clone(child.gameObject, clone.transform, map);
			}
			return clone;
		}

		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for(var t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach(var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					var value = f.GetValue(from);
					if(value == null || value is Object || value is string || f.FieldType.IsValueType)
					{
						f.SetValue(to, Map(value, map));
					}
				}
			}
		}

		private static object Map(object value, Dictionary<Object, Object> map)
		{
			Object clone;
			return value is Object && map.TryGetValue((Object)value, out clone) ? clone : value;
		}
	}
}
