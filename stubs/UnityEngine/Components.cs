// Stand-in of the Unity engine: the built-in components and assets the scripts use (camera, light, animation,
// audio, materials, sprites, colliders, character controller, particles, navigation agent). No rendering, sound or physics:
// each keeps its state plainly so the scripts and the host can read it.
using System;

namespace UnityEngine {
	public sealed class Camera : Behaviour {
		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled) {
						return camera;
					}
				}
				return null;
			}
		}
	}

	public sealed class Light : Behaviour {
		public float intensity = 1f;
		public float range = 10f;
	}

	/// <summary>There is no animation data: a clip is just a name. The current clip counts as playing for its first second.</summary>
	public sealed class Animation : Behaviour {
		string mCurrent;
		double mStartedAt;

		public string CurrentClip { get { return mCurrent; } }

		public void CrossFade(string animation) { Play(animation); }

		public bool Play(string animation) {
			mCurrent = animation;
			mStartedAt = Time.sTime;
			return true;
		}

		public bool IsPlaying(string name) { return name == mCurrent && Time.sTime - mStartedAt < 1.0; }
	}

	public sealed class AudioClip : Object {
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	/// <summary>Plays nothing aloud; what it plays can be shown.</summary>
	public sealed class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		bool mPlaying;
		double mStartedAt;

		public bool isPlaying {
			get { return mPlaying && (loop || clip == null || Time.sTime - mStartedAt < clip.length / Mathf.Max(pitch, 0.01f)); }
		}

		public void Play() {
			mPlaying = true;
			mStartedAt = Time.sTime;
		}

		public void Stop() { mPlaying = false; }
	}

	public sealed class Shader : Object {
		Shader(string pName) { name = pName; }

		public static Shader Find(string name) { return new Shader(name); }
	}

	public sealed class Material : Object {
		public Shader shader;
		public Color color = Color.white;

		public Material(Shader shader) {
			this.shader = shader;
			name = shader == null ? "Material" : shader.name;
		}
	}

	public sealed class Sprite : Object {
		public Sprite(string name) { this.name = name; }
	}

	/// <summary>Triggers use a collider's centre (its transform's position) and its radius on the ground plane.</summary>
	public class Collider : Component {
		public bool enabled = true;

		internal virtual float Radius { get { return 0.5f; } }
	}

	public sealed class BoxCollider : Collider {
		public Vector3 size = Vector3.one;

		internal override float Radius { get { return Mathf.Max(size.x, size.z) / 2f; } }
	}

	public sealed class SphereCollider : Collider {
		public float radius = 0.5f;

		internal override float Radius { get { return radius; } }
	}

	public sealed class CharacterController : Collider {
		public float radius = 0.5f;

		internal override float Radius { get { return radius; } }

		/// <summary>Nothing blocks: the transform moves by the whole motion.</summary>
		public void Move(Vector3 motion) { transform.position += motion; }
	}

	/// <summary>Kinematic: no gravity, forces move nothing.</summary>
	public sealed class Rigidbody : Component {
		public void AddForce(Vector3 force) { }
	}

	public sealed class EllipsoidParticleEmitter : Component {
		public bool emit;
	}

	/// <summary>Each frame it moves straight toward its destination at its speed on the ground plane, facing its way,
	/// and stops just within its stopping distance. There is no navmesh.</summary>
	public sealed class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		public float stoppingDistance;
		Vector3 mDestination;
		bool mHasDestination;
		bool mStopped;

		public Vector3 destination {
			get { return mHasDestination ? mDestination : transform.position; }
			set {
				mDestination = value;
				mHasDestination = true;
			}
		}

		public float remainingDistance {
			get {
				if (!mHasDestination) {
					return 0f;
				}
				Vector3 offset = mDestination - transform.position;
				return new Vector3(offset.x, 0f, offset.z).magnitude;
			}
		}

		public void Stop() { mStopped = true; }

		public void Resume() { mStopped = false; }

		internal override void EngineUpdate() {
			float remaining = remainingDistance;
			if (mStopped || remaining <= stoppingDistance || remaining <= 0f) {
				return;
			}
			Vector3 offset = mDestination - transform.position;
			Vector3 direction = new Vector3(offset.x, 0f, offset.z) / remaining;
			float step = Mathf.Min(speed * Time.deltaTime, stoppingDistance > 0f ? remaining - stoppingDistance + 0.001f : remaining);
			transform.position += direction * step;
			transform.rotation = Quaternion.LookRotation(direction);
		}
	}

	public enum TouchScreenKeyboardType { Default, NumberPad }
}
