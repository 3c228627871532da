// Stand-in for UnityEngine (physics, animation, rendering components); not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	// Simple physics: gravity on y, lands on the y it had when it became non-kinematic, mass 1.
	public class Rigidbody : Component
	{
		bool kinematic, sleeping; float? ground; Vector3 v;
		public bool useGravity { get; set; } = true;
		public bool isKinematic
		{
			get { return kinematic; }
			set { if (kinematic && !value) ground = transform.localPosition.y; kinematic = value; }
		}
		public Vector3 velocity { get { return v; } set { v = value; sleeping = false; } }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force : force * Time.fixedDeltaTime;
		}
		public bool IsSleeping() => sleeping;
		internal override void Cloned() { ground = null; sleeping = false; }
		internal void Step(float dt)
		{
			if (kinematic || sleeping) return;
			var t = transform; var p = t.localPosition;
			if (ground == null) ground = p.y;
			if (useGravity) v.y -= 9.81f * dt;
			p += v * dt;
			if (p.y <= ground.Value && v.y <= 0)
			{
				p.y = ground.Value; v.y = 0; v.x *= 0.5f; v.z *= 0.5f;
				if (v.magnitude < 0.1f) { v = Vector3.zero; sleeping = true; }
			}
			t.localPosition = p;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class ParticleSystem : Component
	{
		/// <summary>
		/// Does nothing here; Unity's Clear removes the particles that are currently alive.
		/// </summary>
		public void Clear() { }
	}

	public class Camera : Behaviour { }

	// Art is missing: every state lasts placeholderLength seconds.
	public class Animator : Behaviour
	{
		public static float placeholderLength = 0.2f;
		string state = ""; float t;
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			state = stateName;
			t = float.IsInfinity(normalizedTime) ? 0 : normalizedTime * placeholderLength;
			EngineLoop.Print("Animator " + name + ": " + stateName);
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state, t / placeholderLength);
		internal override void Cloned() { state = ""; t = 0; }
		internal void Advance(float dt) => t += dt;
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		public float normalizedTime { get; }
		internal AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
		public bool IsName(string name) => name == state;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always true here, whereas Unity reports whether the shader can run on the current
		/// hardware.
		/// </summary>
		public bool isSupported => true;
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Shader shader { get; set; }
		public Material(Shader shader) { this.shader = shader ?? throw new System.ArgumentNullException("shader"); name = shader.name; }
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0f;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public void DiscardContents() { }
	}

	public static class Graphics
	{
		/// <summary>
		/// Neither overload copies any pixels; each only records in EngineLoop.lastBlit which path
		/// ran, where Unity draws the source into dest.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) => EngineLoop.lastBlit = "plain";
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) => EngineLoop.lastBlit = mat == null ? "plain" : "material " + mat.shader?.name;
	}
}
