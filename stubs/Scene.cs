// Stand-in for Unity's art, sound, camera and physics components (UnityEngine). Textures, materials,
// renderers, sounds and particles hold their state and draw or play nothing. Physics is plain: a
// non-kinematic Rigidbody moves by its velocity each step, colliders are boxes or spheres, a new
// overlap with a trigger sends OnTriggerEnter to both objects, and rays test the colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public int renderQueue = 2000;
		readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		public Vector2 GetTextureOffset(string property) { Vector2 v; return m_offsets.TryGetValue(property, out v) ? v : Vector2.zero; }
		public void SetTextureOffset(string property, Vector2 offset) { m_offsets[property] = offset; }
		public void SetTexture(string property, Texture texture) { m_textures[property] = texture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit;
		/// <summary>There are no particles to clear: nothing is drawn.</summary>
		public void ClearParticles() { }
	}

	public class Camera : Behaviour
	{
		/// <summary>Half the height of the view in world units (an orthographic camera).</summary>
		public float orthographicSize = 5;
		/// <summary>The camera's axes in the world (rotations are not simulated); right is up x forward.</summary>
		public Vector3 forward = new Vector3(0, 0, 1), up = new Vector3(0, 1, 0);

		public static Camera main
		{
			get
			{
				// This stub picks the first active object tagged MainCamera even when its Camera
				// is disabled or missing; Unity's Camera.main returns the first enabled camera
				// with that tag.
				GameObject tagged = Engine.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.active);
				return tagged ? tagged.GetComponent(typeof(Camera)) as Camera : null;
			}
		}

		/// <summary>A screen point (bottom-left origin) becomes a ray along the camera's forward.</summary>
		public Ray ScreenPointToRay(Vector3 screen_point)
		{
			// Every camera is orthographic in this stub; Unity's ScreenPointToRay also serves
			// perspective cameras, whose rays spread out from the camera's position.
			float units_per_pixel = orthographicSize * 2 / Screen.height;
			Vector3 right = new Vector3(up.y * forward.z - up.z * forward.y, up.z * forward.x - up.x * forward.z, up.x * forward.y - up.y * forward.x);
			Vector3 origin = transform.position + right * ((screen_point.x - Screen.width / 2f) * units_per_pixel) + up * ((screen_point.y - Screen.height / 2f) * units_per_pixel);
			return new Ray(origin, forward);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity, angularVelocity;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		internal bool live { get { return enabled && !m_destroyed && gameObject.active; } }
		internal Vector3 world_center { get { return transform.position + center; } }
		/// <summary>Half the size of the box around it, in world units.</summary>
		internal abstract Vector3 extents { get; }
		internal abstract float? hit_distance(Ray ray);
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 extents
		{
			get { Vector3 s = transform.localScale; return new Vector3(size.x * s.x, size.y * s.y, size.z * s.z) / 2; }
		}

		internal override float? hit_distance(Ray ray)
		{
			Vector3 min = world_center - extents, max = world_center + extents;
			float near = float.MinValue, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-7f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return null;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || far < 0) return null;
			// A ray that starts inside the box hits it at distance 0 here, and one inside a sphere
			// hits its far side; Unity's Raycast reports no hit on colliders the ray starts
			// inside.
			return Math.Max(near, 0);
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal float world_radius { get { Vector3 s = transform.localScale; return radius * Math.Max(s.x, Math.Max(s.y, s.z)); } }
		internal override Vector3 extents { get { return new Vector3(world_radius, world_radius, world_radius); } }

		internal override float? hit_distance(Ray ray)
		{
			Vector3 to_center = world_center - ray.origin;
			float along = to_center.x * ray.direction.x + to_center.y * ray.direction.y + to_center.z * ray.direction.z;
			float miss_sqr = to_center.sqrMagnitude - along * along, r = world_radius;
			if (miss_sqr > r * r) return null;
			float t = along - (float)Math.Sqrt(r * r - miss_sqr);
			if (t < 0) t = along + (float)Math.Sqrt(r * r - miss_sqr);
			return t < 0 ? (float?)null : t;
		}
	}

	public static class Physics
	{
		public const int IGNORE_RAYCAST_LAYER = 2;
		static readonly List<Collider> m_colliders = new List<Collider>();
		static readonly HashSet<(Collider, Collider)> m_touching = new HashSet<(Collider, Collider)>();

		internal static void reset() { m_colliders.Clear(); m_touching.Clear(); }
		internal static void add(Collider c) { m_colliders.Add(c); }

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float best = distance;
			// As Unity's default layer mask: objects on layer 2 ("Ignore Raycast") are not hit.
			foreach (Collider c in m_colliders.Where(c => c.live && c.gameObject.layer != IGNORE_RAYCAST_LAYER))
			{
				float? t = c.hit_distance(ray);
				if (t == null || t.Value > best) continue;
				best = t.Value;
				hit = new RaycastHit { collider = c, point = ray.GetPoint(t.Value) };
			}
			return hit.collider != null;
		}

		static bool overlap(Collider a, Collider b)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null)
				return (sa.world_center - sb.world_center).magnitude < sa.world_radius + sb.world_radius;
			if (sa == null && sb != null) return overlap(b, a);
			Vector3 ca = a.world_center, cb = b.world_center, ea = a.extents, eb = b.extents;
			if (sa != null)
			{
				// The point of the box nearest to the sphere's centre.
				Vector3 near = new Vector3(Mathf.Clamp(ca.x, cb.x - eb.x, cb.x + eb.x), Mathf.Clamp(ca.y, cb.y - eb.y, cb.y + eb.y), Mathf.Clamp(ca.z, cb.z - eb.z, cb.z + eb.z));
				return (near - ca).magnitude < sa.world_radius;
			}
			return Math.Abs(ca.x - cb.x) < ea.x + eb.x && Math.Abs(ca.y - cb.y) < ea.y + eb.y && Math.Abs(ca.z - cb.z) < ea.z + eb.z;
		}

		/// <summary>Moves the bodies, then sends OnTriggerEnter for each new overlap with a trigger:
		/// to the trigger's object first.</summary>
		internal static void step(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody body = go.GetComponent(typeof(Rigidbody)) as Rigidbody;
				// Only velocity moves a body in this stub, with no gravity, contacts or turning by
				// angularVelocity; Unity's Rigidbody also falls under gravity by default and
				// resolves collisions.
				if (body && go.active && !body.isKinematic) go.transform.position = go.transform.position + body.velocity * dt;
			}
			m_colliders.RemoveAll(c => c.m_destroyed);
			Collider[] live = m_colliders.Where(c => c.live).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++)
				{
					Collider a = live[i], b = live[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
					if (!a.gameObject.GetComponent(typeof(Rigidbody)) && !b.gameObject.GetComponent(typeof(Rigidbody))) continue;
					if (!overlap(a, b)) continue;
					now.Add((a, b));
					if (m_touching.Contains((a, b))) continue;
					if (!a.isTrigger) { Collider t = a; a = b; b = t; }
					send_trigger(a, b);
					send_trigger(b, a);
				}
			m_touching.Clear();
			m_touching.UnionWith(now);
		}

		static void send_trigger(Collider to, Collider other)
		{
			if (!to.live) return;
			// Disabled MonoBehaviours get no OnTriggerEnter here, and OnTriggerStay and
			// OnTriggerExit are never sent; Unity sends trigger messages to disabled
			// MonoBehaviours too.
			foreach (Component c in to.gameObject.m_components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) Engine.call(c, "OnTriggerEnter", other);
		}
	}
}
