// Stand-in for Unity's GameObject: components, active state, the Awake/OnEnable/OnDisable
// lifecycle and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		private bool _activeSelf;
		private Transform _transform;

		public int layer;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool active)
		{
			this.name = name;
			_activeSelf = active;
			_transform = (Transform)Attach(new Transform());
			Engine.objects.Add(this);
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return !destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			_activeSelf = value;
			Refresh();
		}

		/// <summary>
		/// Brings every behaviour below this object in line with its active state.
		/// </summary>
		internal void Refresh()
		{
			foreach(var c in components.ToArray())
			{
				(c as MonoBehaviour)?.Sync();
			}
			foreach(var child in transform.children.ToArray())
			{
				child.gameObject.Refresh();
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		private Component AddComponent(Type type)
		{
			foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach(var t in r.types)
				{
					if(GetComponent(t) == null) AddComponent(t);
				}
			}
			var c = Attach((Component)Activator.CreateInstance(type));
			(c as MonoBehaviour)?.Sync();
			return c;
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if(c is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		private Component GetComponent(Type type)
		{
			return components.Find(type.IsInstanceOfType);
		}

		/// <summary>
		/// This object's and its children's, active objects only.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			if(!activeInHierarchy) return new T[0];
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		/// <summary>
		/// The first active object whose path of names ends with name ("Parent/Child" or "Child").
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o.activeInHierarchy && ("/" + o.path).EndsWith("/" + name));
		}

		public string path
		{
			get { return transform.parent == null ? name : transform.parent.gameObject.path + "/" + name; }
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if(!activeInHierarchy) return;
			foreach(var c in components.ToArray())
			{
				if(c is MonoBehaviour) Engine.Call(c, methodName, value);
			}
		}
	}
}
