// Stand-in for Unity's object model (UnityEngine): Object, ScriptableObject, GameObject, Component,
// Transform, Behaviour, MonoBehaviour. Objects live in the scene that the Engine runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_destroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool a_gone = !a, b_gone = !b;
			if (a_gone || b_gone) return a_gone && b_gone;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>Clones a GameObject with its components (or the GameObject of a component) into the scene.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject clone = source.clone(position);
			return original is GameObject ? clone : clone.GetComponent(original.GetType());
		}

		public static void Destroy(Object obj)
		{
			if (!obj) return;
			Engine.destroy(obj);
		}

		internal Object shallow_copy() { return (Object)MemberwiseClone(); }
		public override string ToString() { return name; }
	}

	public class ScriptableObject : Object
	{
		/// <summary>Creates the game class of that name; a component class gets a GameObject of its own.</summary>
		public static Object CreateInstance(string class_name)
		{
			Type type = Engine.find_type(class_name);
			if (type == null) { Debug.LogError("CreateInstance: no class " + class_name); return null; }
			return CreateInstance(type);
		}

		public static Object CreateInstance(Type type)
		{
			if (typeof(Component).IsAssignableFrom(type))
				return new GameObject(type.Name).AddComponent(type);
			Object instance = (Object)Activator.CreateInstance(type);
			instance.name = type.Name;
			return instance;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awake_done, m_start_done;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>Moves in the space of relative_to; rotations are not simulated, so that is world space.</summary>
		public void Translate(Vector3 translation, Transform relative_to) { position = position + translation; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		bool m_active = true;
		public string tag = "Untagged";
		public int layer;
		internal bool m_is_prefab;

		/// <summary>A new object joins the scene being built or run.</summary>
		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool is_prefab)
		{
			this.name = name;
			m_is_prefab = is_prefab;
			AddComponent(typeof(Transform));
			if (!is_prefab) Engine.add_object(this);
		}

		/// <summary>An object kept outside the scene, for Instantiate to copy (Unity's prefab asset).</summary>
		public static GameObject CreatePrefab(string name) { return new GameObject(name, true); }

		public bool active
		{
			get { return m_active; }
			set { m_active = value; }
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.name = name;
			c.gameObject = this;
			m_components.Add(c);
			if (!m_is_prefab) Engine.component_added(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}

		public Component GetComponent(string type_name)
		{
			foreach (Component c in m_components)
				if (c.GetType().Name == type_name && !c.m_destroyed) return c;
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			return m_components.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed).ToArray();
		}

		public static GameObject Find(string name) { return Engine.find(name); }

		/// <summary>Calls the method of that name on every MonoBehaviour of the object that has one.</summary>
		public void SendMessage(string method_name) { SendMessage(method_name, null); }

		public void SendMessage(string method_name, object value)
		{
			bool found = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed) found |= Engine.call(c, method_name, value);
			if (!found) Debug.LogError("SendMessage " + method_name + " has no receiver on " + name);
		}

		internal GameObject clone(Vector3 position)
		{
			GameObject copy = new GameObject(name + "(Clone)", true);
			copy.tag = tag;
			copy.layer = layer;
			copy.m_components.Clear();
			var map = new Dictionary<Object, Object> { { this, copy } };
			foreach (Component c in m_components)
			{
				Component d = (Component)c.shallow_copy();
				d.gameObject = copy;
				if (d is MonoBehaviour) ((MonoBehaviour)d).m_awake_done = ((MonoBehaviour)d).m_start_done = false;
				copy.m_components.Add(d);
				map[c] = d;
			}
			// References to the original or its parts point at the copy's own parts, as in Unity.
			foreach (Component d in copy.m_components)
				for (Type t = d.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(d) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(d, mapped);
			copy.transform.position = position;
			copy.m_is_prefab = false;
			Engine.add_object(copy);
			foreach (Component d in copy.m_components) Engine.component_added(d);
			return copy;
		}
	}
}
