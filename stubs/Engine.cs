// Stand-in for the Unity player loop (UnityEngine): it holds the running scene's objects, loads a
// scene built in code, and runs frames: Start, Update, a physics step, then OnGUI once. The host
// (and the tests, through the host) drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Each scene's builder: it creates the scene's objects and components.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static string pending_level;
		public static bool quit_requested;
		public static float fixed_delta_time = 1f / 30f;
		/// <summary>Exceptions thrown by the game's messages, in order.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		/// <summary>The object that plug-ins send their answers to (Unity's UnitySendMessage).</summary>
		public static string plugin_receiver;
		static readonly List<(float due, Action deliver)> m_plugin_messages = new List<(float, Action)>();

		static readonly List<MonoBehaviour> m_new_behaviours = new List<MonoBehaviour>();
		static bool m_building;

		/// <summary>A new run: no errors, answers or quit left from the last one.</summary>
		public static void reset()
		{
			errors.Clear();
			m_plugin_messages.Clear();
			quit_requested = false;
		}

		/// <summary>Creates every object of the scene first, then Awake on all, then Start on all.</summary>
		public static void load_scene(string scene_name)
		{
			foreach (GameObject go in objects.ToArray()) destroy(go);
			objects.Clear();
			m_new_behaviours.Clear();
			Physics.reset();
			pending_level = null;
			m_building = true;
			scenes[scene_name]();
			m_building = false;
			var built = m_new_behaviours.ToList();
			foreach (MonoBehaviour m in built) awake(m);
			foreach (MonoBehaviour m in built) start(m);
		}

		/// <summary>One frame at the fixed time step.</summary>
		public static void frame()
		{
			Time.advance(fixed_delta_time);
			GUI.begin_frame();
			foreach (var message in m_plugin_messages.Where(m => m.due <= Time.time).ToList())
			{
				m_plugin_messages.Remove(message);
				message.deliver();
			}
			foreach (MonoBehaviour m in behaviours()) start(m);
			foreach (MonoBehaviour m in behaviours()) if (m.enabled && m.gameObject.active) call(m, "Update", null);
			Physics.step(fixed_delta_time);
			foreach (MonoBehaviour m in behaviours()) if (m.enabled && m.gameObject.active) call(m, "OnGUI", null);
			GUI.end_frame();
			Input.end_frame();
			if (quit_requested) send_to_all("OnApplicationQuit", null);
			else if (pending_level != null) load_scene(pending_level);
		}

		/// <summary>A plug-in's answer, delivered to the receiver object at the start of the first frame
		/// after the delay (in seconds of game time).</summary>
		public static void send_message(string method_name, object value, float delay = 0)
		{
			m_plugin_messages.Add((Time.time + delay, () =>
			{
				GameObject receiver = find(plugin_receiver);
				if (receiver) receiver.SendMessage(method_name, value);
			}));
		}

		/// <summary>The application losing (true) or regaining (false) the focus.</summary>
		public static void pause(bool paused) { send_to_all("OnApplicationPause", paused); }

		public static void send_to_all(string message, object value)
		{
			foreach (MonoBehaviour m in behaviours()) call(m, message, value);
		}

		static List<MonoBehaviour> behaviours()
		{
			return objects.SelectMany(o => o.m_components).OfType<MonoBehaviour>().Where(m => !m.m_destroyed).ToList();
		}

		internal static void add_object(GameObject go) { objects.Add(go); }

		internal static void component_added(Component c)
		{
			if (c is Collider) Physics.add((Collider)c);
			if (!(c is MonoBehaviour)) return;
			// Built with a scene: awake once the whole scene is there; added later: awake at once.
			if (m_building) m_new_behaviours.Add((MonoBehaviour)c);
			else awake((MonoBehaviour)c);
		}

		static void awake(MonoBehaviour m)
		{
			if (m.m_awake_done) return;
			m.m_awake_done = true;
			call(m, "Awake", null);
		}

		static void start(MonoBehaviour m)
		{
			if (m.m_start_done || m.m_destroyed) return;
			m.m_start_done = true;
			call(m, "Start", null);
		}

		internal static GameObject find(string name)
		{
			return objects.FirstOrDefault(o => o.name == name && o.active && !o.m_destroyed);
		}

		internal static void destroy(Object obj)
		{
			obj.m_destroyed = true;
			GameObject go = obj as GameObject;
			if (ReferenceEquals(go, null)) return;
			foreach (Component c in go.m_components) c.m_destroyed = true;
			objects.Remove(go);
		}

		/// <summary>Calls a message method (public or not) with no argument or with the one given.</summary>
		internal static bool call(Component target, string method_name, object value)
		{
			foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (method.Name != method_name) continue;
				int count = method.GetParameters().Length;
				if (count > 1 || (count == 1 && value == null)) continue;
				try { method.Invoke(target, count == 0 ? null : new[] { value }); }
				catch (TargetInvocationException e)
				{
					// As in Unity, an exception in a message is logged and the frame goes on.
					errors.Add(e.InnerException);
					Debug.LogError(e.InnerException.ToString());
				}
				return true;
			}
			return false;
		}

		internal static Type find_type(string class_name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = assembly.GetType(class_name);
				if (t != null) return t;
			}
			return null;
		}
	}
}
