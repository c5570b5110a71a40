// Stand-in for the Unity engine (UnityEngine): built-in components and assets with their state kept
// (no renderer, physics or sound): Camera, Renderer, Material, Rigidbody, Colliders, Animator,
// AudioSource, Texture.
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fov = 60f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public int cullingMask = -1;
	}

	public class Material : Object {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Color color = new Color(1f, 1f, 1f, 1f);
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
	}

	public class Renderer : Component {
		Material mat;
		public Material material { get { return mat ?? (mat = new Material { name = name + " (Instance)" }); } set { mat = value; } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
	}

	public class Collider : Component {
		public bool enabled = true;
	}
	public class BoxCollider : Collider {}
	public class MeshCollider : Collider {}

	public class Animator : Behaviour {
		/// <summary>Every trigger set, in order.</summary>
		public readonly List<string> triggers = new List<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	public class AudioSource : Behaviour {}

	public class Texture : Object {}
	public class Texture2D : Texture {}
}
