// Stand-in for Unity's value types, assets and the components the scripts use; art and sound are blank.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public static Vector2 zero = new Vector2(0, 0);

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
	}

	public struct Quaternion {}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Texture : Object {}

	public class Material : Object {}

	// a clip has a length and makes no sound
	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}
	}

	public class AudioListener : Behaviour {
		public static float volume = 1;
	}

	public class Camera : Behaviour {}

	public class GUITexture : Behaviour {}

	public class Renderer : Component {
		public Material material;
	}

	// velocity and isGrounded are what the last move left
	public class CharacterController : Component {
		public Vector3 velocity;
		public bool isGrounded;
	}

	public class ControllerColliderHit {
		public GameObject gameObject;
		public Vector3 normal;
	}
}

namespace UnityEngine.UI {}

namespace UnityScript.Lang {

	// Stand-in for UnityScript's dynamic array
	public class Array : System.Collections.ArrayList {
		public Array() {}

		public Array(params object[] values) : base(values) {}

		public int length { get { return Count; } }
	}
}
