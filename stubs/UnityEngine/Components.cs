// Stand-in for the Unity engine (a plain one, for this project's console host): the built-in components
// (renderers, colliders, rigidbody, camera, audio, light, ...) and the blank placeholder assets.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;
		bool instanced;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// Like Unity: the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!instanced && m_Material != null) { m_Material = new Material(m_Material); instanced = true; }
				return m_Material;
			}
			set { m_Material = value; instanced = true; }
		}

		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; instanced = false; } }
	}

	public class MeshRenderer : Renderer { }

	public abstract class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// The point of this collider's world shape nearest to p (p itself when inside).
		internal abstract Vector3 ClosestPoint(Vector3 p);

		// Entry distance of a ray (0 when it starts inside), with the surface normal there.
		internal abstract bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal);

		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Size = new Vector3(1, 1, 1);

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		// The world box: rotation ignored, scale applied.
		void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(m_Center);
			Vector3 half = Abs(Vector3.Scale(m_Size, transform.lossyScale)) * 0.5f;
			min = c - half;
			max = c + half;
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 min, max;
			WorldBox(out min, out max);
			return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
		}

		internal override bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
		{
			Vector3 min, max;
			WorldBox(out min, out max);
			distance = 0;
			normal = -dir;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = At(origin, axis), d = At(dir, axis), lo = At(min, axis), hi = At(max, axis);
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				float sign = -1;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; sign = 1; }
				if (t1 > tmin)
				{
					tmin = t1;
					normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
				}
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmax < 0) return false;
			if (tmin < 0) { tmin = 0; normal = -dir; }
			if (tmin > maxDistance) return false;
			distance = tmin;
			return true;
		}

		static float At(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
	}

	public class Rigidbody : Component
	{
		[SerializeField] float m_Mass = 1, m_Drag;

		public Vector3 velocity { get; set; }
		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public float drag { get { return m_Drag; } set { m_Drag = value; } }
		public Vector3 angularVelocity { get; set; }
		public Vector3 centerOfMass { get; set; }
		public Vector3 position { get { return transform.position; } }
		public Quaternion rotation { get { return transform.rotation; } }

		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
		// A continuous force: velocity changes by force / mass over this frame's (scaled) time.
		public void AddForce(Vector3 force) { velocity += force * (Time.deltaTime / m_Mass); }
		// Rotation is not simulated.
		public void AddRelativeTorque(Vector3 torque) { }

		internal void Step(float dt)
		{
			// Runs once a frame from the engine loop, with no gravity; Unity moves bodies on its
			// fixed physics step and applies gravity by default.
			if (velocity == Vector3.zero || dt <= 0) return;
			transform.position += velocity * dt;
			velocity *= Math.Max(0, 1 - m_Drag * dt);
		}
	}

	public class Camera : Behaviour
	{
		[SerializeField] float m_OrthographicSize = 5;
		[SerializeField] Rect m_PixelRect;
		[SerializeField] bool m_HasPixelRect;

		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public Rect pixelRect
		{
			get { return m_HasPixelRect ? m_PixelRect : new Rect(0, 0, Screen.width, Screen.height); }
			set { m_PixelRect = value; m_HasPixelRect = true; }
		}
		public float aspect { get { Rect r = pixelRect; return r.width / r.height; } }

		// The enabled camera on the active object named MainCamera.
		public static Camera main
		{
			get
			{
				// Found by name here; Unity finds the main camera by its MainCamera tag.
				GameObject g = GameObject.Find("MainCamera");
				Camera c = g == null ? null : g.GetComponent<Camera>();
				return c != null && c.enabled ? c : null;
			}
		}

		/// <summary>
		/// Draws nothing; Unity renders the camera's view when this is called.
		/// </summary>
		public void Render() { }

		// Orthographic: from screen pixels (y up, within pixelRect) to a ray along the camera's forward.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect r = pixelRect;
			float nx = (position.x - r.x) / r.width * 2 - 1, ny = (position.y - r.y) / r.height * 2 - 1;
			Transform t = transform;
			Vector3 origin = t.position + t.right * (nx * m_OrthographicSize * aspect) + t.up * (ny * m_OrthographicSize);
			return new Ray(origin, t.forward);
		}

		internal Vector3 WorldToScreen(Vector3 world)
		{
			Rect r = pixelRect;
			Transform t = transform;
			Vector3 d = world - t.position;
			float nx = Vector3.Dot(d, t.right) / (m_OrthographicSize * aspect), ny = Vector3.Dot(d, t.up) / m_OrthographicSize;
			return new Vector3(r.x + (nx + 1) / 2 * r.width, r.y + (ny + 1) / 2 * r.height, Vector3.Dot(d, t.forward));
		}
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1;
		bool playing;
		double started;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = value; } }

		// Plays until the clip's length has passed in unscaled time; nothing is heard.
		public bool isPlaying { get { return playing && m_Clip != null && Engine.unscaledClock - started + 1e-5 < m_Clip.length; } }

		public void Play() { playing = true; started = Engine.unscaledClock; }
		public void Stop() { playing = false; }
	}

	public class Animation : Behaviour { }

	public enum LightShadows { None = 0, Hard = 1 }

	public class Light : Behaviour
	{
		[SerializeField] LightShadows m_Shadows;

		public LightShadows shadows { get { return m_Shadows; } set { m_Shadows = value; } }
	}

	public class Terrain : MonoBehaviour
	{
		[SerializeField] float m_DetailObjectDensity = 1;

		public float detailObjectDensity { get { return m_DetailObjectDensity; } set { m_DetailObjectDensity = value; } }
	}

	public class ParticleSystem : Component
	{
		[SerializeField] bool m_EnableEmission = true;

		public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
	}

	public class TextMesh : Component
	{
		[SerializeField] string m_Text = "";
		[SerializeField] Color m_Color = Color.white;

		public string text { get { return m_Text; } set { m_Text = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class Collision
	{
		internal Collision() { }
		/// <summary>
		/// Never set, so it is always null; Unity gives the object that was hit.
		/// </summary>
		public GameObject gameObject { get; }
	}

	// Blank placeholder assets, made by the host with a name.
	public class Material : Object
	{
		public Material(string name) { this.name = name; color = Color.white; }
		internal Material(Material source) { name = source.name + " (Instance)"; color = source.color; mainTextureOffset = source.mainTextureOffset; }

		public Color color { get; set; }
		public Vector2 mainTextureOffset { get; set; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name, float length) { this.name = name; this.length = length; }

		public float length { get; private set; }
	}

	public class Texture : Object
	{
		protected Texture() { }
	}

	public class Texture2D : Texture
	{
		public Texture2D(string name) { this.name = name; }
	}

	public class Font : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string name, string text) { this.name = name; this.text = text; }

		public string text { get; private set; }
	}
}
