// Stand-in of the Unity engine: the frame loop, messages, coroutines, triggers, scenes, time, input, prefs,
// and the host side (EngineHost) through which the example does the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class EngineHost {
		public const float FixedStep = 0.02f;

		public static void RegisterScene(string pName, Action pBuild) { Engine.sScenes[pName] = pBuild; }

		public static void LoadFirstScene(string pName) { Engine.LoadNow(pName); }

		public static void Step() { Engine.Frame(); }

		public static void Run(float pSeconds) {
			int frames = (int)Math.Round(pSeconds / FixedStep);
			for (int i = 0; i < frames && !QuitRequested; i++) {
				Engine.Frame();
			}
		}

		public static void PressKey(KeyCode pKey) { Engine.sKeys.Add(pKey); }

		public static bool QuitRequested { get; internal set; }

		public static string SceneName { get; internal set; } = string.Empty;

		public static IEnumerable<GameObject> SceneObjects { get { return Engine.SceneObjects(false); } }

		public static GameObject CreatePrefab(string pName, params Type[] pComponents) {
			bool building = Engine.sBuilding;
			Engine.sBuilding = true;
			var prefab = new GameObject(pName, pComponents);
			Engine.sRoots.Remove(prefab);
			prefab.mAsset = true;
			Engine.sBuilding = building;
			return prefab;
		}

		public static void Reset() {
			foreach (GameObject root in Engine.sRoots.ToArray()) {
				Engine.DestroyNow(root);
			}
			Engine.sRoots.Clear();
			Engine.sToDestroy.Clear();
			Engine.sCoroutines.Clear();
			Engine.sTouching.Clear();
			Engine.sKeys.Clear();
			Engine.sPending = null;
			Engine.sBuilding = false;
			Time.sTime = Time.sUnscaledTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			QuitRequested = false;
			SceneName = string.Empty;
			PlayerPrefs.FilePath = null;
		}
	}

	static class Engine {
		internal static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> sRoots = new List<GameObject>();
		internal static readonly List<Object> sToDestroy = new List<Object>();
		internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static readonly HashSet<(int, int)> sTouching = new HashSet<(int, int)>();
		internal static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode>();
		internal static AsyncOperation sPending;
		internal static bool sBuilding;
		static readonly Dictionary<(Type, string, int), MethodInfo> sMethods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static void AddRoot(GameObject pObject) {
			if (!sRoots.Contains(pObject)) {
				sRoots.Add(pObject);
			}
		}

		internal static IEnumerable<GameObject> SceneObjects(bool pActiveOnly) {
			var found = new List<GameObject>();
			foreach (GameObject root in sRoots.ToArray()) {
				Collect(root.transform, pActiveOnly, found);
			}
			return found;
		}

		static void Collect(Transform pTransform, bool pActiveOnly, List<GameObject> pFound) {
			GameObject go = pTransform.gameObject;
			if (go.mDestroyed || (pActiveOnly && !go.mActive)) {
				return;
			}
			pFound.Add(go);
			foreach (Transform child in pTransform.mChildren) {
				Collect(child, pActiveOnly, pFound);
			}
		}

		internal static IEnumerable<GameObject> ActiveObjects() { return SceneObjects(true); }

		/// <summary>Sends Awake/OnEnable/OnDisable to the behaviours whose active state changed under pObject.</summary>
		internal static void Refresh(GameObject pObject) {
			if (sBuilding || pObject == null) {
				return;
			}
			var objects = new List<GameObject>();
			Collect(pObject.transform, false, objects);
			foreach (GameObject go in objects) {
				bool active = go.activeInHierarchy;
				foreach (Component component in go.mComponents.ToArray()) {
					var behaviour = component as Behaviour;
					if (behaviour == null || behaviour.mDestroyed) {
						continue;
					}
					if (active) {
						if (!behaviour.mAwoken) {
							behaviour.mAwoken = true;
							Send(behaviour, "Awake");
						}
						if (behaviour.mEnabled && !behaviour.mOnEnabled && go.activeInHierarchy) {
							behaviour.mOnEnabled = true;
							Send(behaviour, "OnEnable");
						}
					}
					if (behaviour.mOnEnabled && !(behaviour.mEnabled && go.activeInHierarchy)) {
						behaviour.mOnEnabled = false;
						if (!go.activeInHierarchy) {
							StopCoroutines(behaviour as MonoBehaviour, null);
						}
						Send(behaviour, "OnDisable");
					}
				}
			}
		}

		internal static void Send(Behaviour pBehaviour, string pMessage, params object[] pArguments) {
			if (!(pBehaviour is MonoBehaviour)) {
				return;
			}
			var key = (pBehaviour.GetType(), pMessage, pArguments.Length);
			if (!sMethods.TryGetValue(key, out MethodInfo method)) {
				for (Type type = pBehaviour.GetType(); type != null && method == null; type = type.BaseType) {
					foreach (MethodInfo candidate in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (candidate.Name == pMessage && candidate.GetParameters().Length == pArguments.Length) {
							method = candidate;
							break;
						}
					}
				}
				sMethods[key] = method;
			}
			if (method == null) {
				return;
			}
			try {
				object result = method.Invoke(pBehaviour, pArguments);
				if (result is IEnumerator routine) {
					StartCoroutine((MonoBehaviour)pBehaviour, routine);
				}
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour pOwner, IEnumerator pRoutine) {
			var coroutine = new Coroutine { mOwner = pOwner, mRoutine = pRoutine };
			if (!pOwner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + pOwner.name + "' is inactive!");
				coroutine.mDone = true;
				return coroutine;
			}
			sCoroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour pOwner, IEnumerator pRoutine) {
			foreach (Coroutine coroutine in sCoroutines) {
				if (coroutine.mOwner == (object)pOwner && (pRoutine == null || coroutine.mRoutine == pRoutine)) {
					coroutine.mDone = true;
				}
			}
		}

		static void Advance(Coroutine pCoroutine) {
			bool more;
			try {
				more = pCoroutine.mRoutine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more) {
				pCoroutine.mDone = true;
				return;
			}
			pCoroutine.mFrame = Time.frameCount;
			pCoroutine.mUntil = Time.sTime;
			// Any other yielded value, including a nested Coroutine or an AsyncOperation, resumes
			// on the next frame in this stub, unlike Unity, which waits for the coroutine to
			// finish or the operation to be done.
			if (pCoroutine.mRoutine.Current is WaitForSeconds wait) {
				pCoroutine.mUntil = Time.sTime + wait.mSeconds;
			}
		}

		internal static void LoadNow(string pName) {
			if (!sScenes.TryGetValue(pName, out Action build)) {
				Debug.LogError("Scene '" + pName + "' couldn't be loaded: no builder is registered.");
				return;
			}
			foreach (GameObject root in sRoots.ToArray()) {
				if (!root.mKept) {
					DestroyNow(root);
				}
			}
			sTouching.Clear();
			EngineHost.SceneName = pName;
			sBuilding = true;
			try {
				build();
			} finally {
				sBuilding = false;
			}
			foreach (GameObject root in sRoots.ToArray()) {
				Refresh(root);
			}
		}

		internal static void DestroyNow(GameObject pObject) {
			if (pObject.mDestroyed) {
				return;
			}
			var objects = new List<GameObject>();
			Collect(pObject.transform, false, objects);
			foreach (GameObject go in objects) {
				foreach (Component component in go.mComponents.ToArray()) {
					if (component is Behaviour behaviour && behaviour.mOnEnabled) {
						behaviour.mOnEnabled = false;
						Send(behaviour, "OnDisable");
					}
				}
			}
			foreach (GameObject go in objects) {
				go.mDestroyed = true;
				foreach (Component component in go.mComponents) {
					component.mDestroyed = true;
				}
			}
			Transform parent = pObject.transform.mParent;
			if (parent != null) {
				parent.mChildren.Remove(pObject.transform);
			} else {
				sRoots.Remove(pObject);
			}
		}

		internal static void Frame() {
			Time.frameCount++;
			Time.sTime += EngineHost.FixedStep * Time.timeScale;
			Time.sUnscaledTime += EngineHost.FixedStep;
			if (sPending != null && Time.sUnscaledTime + 1e-6 >= sPending.mLandsAt) {
				AsyncOperation landing = sPending;
				sPending = null;
				LoadNow(landing.mScene);
				landing.isDone = true;
			}
			List<Behaviour> started;
			int rounds = 0;
			do {
				started = new List<Behaviour>();
				foreach (Behaviour behaviour in Behaviours()) {
					if (behaviour.mAwoken && !behaviour.mStarted) {
						behaviour.mStarted = true;
						started.Add(behaviour);
						Send(behaviour, "Start");
					}
				}
			} while (started.Count > 0 && ++rounds < 10);
			// FixedUpdate runs exactly once per frame in this stub, unlike Unity, which runs it
			// zero or more times per frame to keep a fixed rate.
			Call("FixedUpdate");
			Triggers();
			Call("Update");
			foreach (Behaviour behaviour in Behaviours()) {
				if (Runs(behaviour)) {
					behaviour.EngineUpdate();
				}
			}
			foreach (Coroutine coroutine in sCoroutines.ToArray()) {
				if (!coroutine.mDone && !coroutine.mOwner.IsDead && coroutine.mFrame < Time.frameCount && Time.sTime + 1e-6 >= coroutine.mUntil) {
					Advance(coroutine);
				}
			}
			Call("LateUpdate");
			foreach (Object item in sToDestroy.ToArray()) {
				if (item is GameObject go) {
					DestroyNow(go);
				} else if (item is Component component) {
					component.mDestroyed = true;
					if (component.gameObject != null) {
						component.gameObject.mComponents.Remove(component);
					}
				}
				if (item is MonoBehaviour owner) {
					StopCoroutines(owner, null);
				}
			}
			sToDestroy.Clear();
			sCoroutines.RemoveAll(coroutine => coroutine.mDone || coroutine.mOwner.IsDead);
			sKeys.Clear();
		}

		static List<Behaviour> Behaviours() {
			var found = new List<Behaviour>();
			foreach (GameObject go in ActiveObjects()) {
				foreach (Component component in go.mComponents) {
					if (component is Behaviour behaviour && behaviour.mEnabled) {
						found.Add(behaviour);
					}
				}
			}
			return found;
		}

		static bool Runs(Behaviour pBehaviour) {
			return !pBehaviour.IsDead && pBehaviour.mEnabled && pBehaviour.mStarted && pBehaviour.gameObject.activeInHierarchy;
		}

		static void Call(string pMessage) {
			foreach (Behaviour behaviour in Behaviours()) {
				if (Runs(behaviour)) {
					Send(behaviour, pMessage);
				}
			}
		}

		/// <summary>Two enabled colliders on active objects whose centres are nearer on (x, z) than the sum of their
		/// radii, and were not the step before, each get OnTriggerEnter with the other.</summary>
		static void Triggers() {
			var colliders = new List<Collider>();
			foreach (GameObject go in ActiveObjects()) {
				foreach (Component component in go.mComponents) {
					if (component is Collider collider && collider.enabled && go.activeInHierarchy) {
						colliders.Add(collider);
					}
				}
			}
			var touching = new HashSet<(int, int)>();
			var entering = new List<Collider[]>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject) {
						continue;
					}
					Vector3 pa = a.transform.position, pb = b.transform.position;
					// Overlap is judged on x and z from the summed radii alone, with no Rigidbody
					// or isTrigger check and no OnTriggerStay or OnTriggerExit, unlike Unity's
					// physics.
					float dx = pa.x - pb.x, dz = pa.z - pb.z, reach = a.Radius + b.Radius;
					if (dx * dx + dz * dz < reach * reach) {
						(int, int) key = (Math.Min(a.mId, b.mId), Math.Max(a.mId, b.mId));
						touching.Add(key);
						if (!sTouching.Contains(key)) {
							entering.Add(new[] { a, b });
						}
					}
				}
			}
			sTouching.Clear();
			sTouching.UnionWith(touching);
			foreach (Collider[] pair in entering) {
				for (int side = 0; side < 2; side++) {
					Collider self = pair[side], other = pair[1 - side];
					if (!self.enabled || !other.enabled || !self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) {
						break;
					}
					foreach (Component component in self.gameObject.mComponents.ToArray()) {
						if (component is MonoBehaviour behaviour) {
							Send(behaviour, "OnTriggerEnter", other);
						}
					}
				}
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal bool mDone;
		internal int mFrame;
		internal double mUntil;
	}

	public class AsyncOperation : YieldInstruction {
		internal string mScene;
		internal double mLandsAt;
		public bool isDone { get; internal set; }
		/// <summary>
		/// allowSceneActivation is stored but never read in this stub, so a queued load lands on
		/// time even when it is false, unlike Unity, which holds the load back until it is set
		/// true.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Time {
		internal static double sTime, sUnscaledTime;
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
		public static float time { get { return (float)sTime; } }
		/// <summary>
		/// deltaTime is always the fixed 0.02 seconds times timeScale in this stub, unlike Unity,
		/// where it is the measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return EngineHost.FixedStep * timeScale; } }
		public static float unscaledDeltaTime { get { return EngineHost.FixedStep; } }
	}

	/// <summary>
	/// Only None and Escape exist in this stub; Unity's KeyCode has a value for every key.
	/// </summary>
	public enum KeyCode { None, Escape }

	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return Engine.sKeys.Contains(key); }
	}

	public static class Application {
		/// <summary>
		/// OpenURL only logs the address in this stub, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static void Quit() {
			Debug.Log("Application.Quit");
			// Quit only raises QuitRequested for the host's loop to stop, unlike Unity, which
			// closes the player.
			EngineHost.QuitRequested = true;
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace); }
	}

	/// <summary>Ints kept in a text file that the host names (key=value lines), in memory when none.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> sValues = new Dictionary<string, int>();
		static string sFilePath;

		public static string FilePath {
			get { return sFilePath; }
			set {
				sFilePath = value;
				sValues.Clear();
				if (value != null && File.Exists(value)) {
					foreach (string line in File.ReadAllLines(value)) {
						int split = line.LastIndexOf('=');
						if (split > 0 && int.TryParse(line.Substring(split + 1), out int number)) {
							sValues[line.Substring(0, split)] = number;
						}
					}
				}
			}
		}

		public static int GetInt(string key, int defaultValue) { return sValues.TryGetValue(key, out int value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { sValues[key] = value; }

		/// <summary>
		/// Values reach the file only through Save in this stub; Unity also writes prefs on its own
		/// when the application quits.
		/// </summary>
		public static void Save() {
			if (sFilePath != null) {
				var lines = new List<string>();
				foreach (KeyValuePair<string, int> pair in sValues) {
					lines.Add(pair.Key + "=" + pair.Value);
				}
				File.WriteAllLines(sFilePath, lines);
			}
		}
	}

	public static class Resources {
		/// <summary>
		/// Unloads nothing and returns an operation that is already done, unlike Unity, which frees
		/// unused assets before isDone turns true.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>The scene changes at the start of the next frame.</summary>
		public static void LoadScene(string sceneName) { Queue(sceneName, 0); }

		/// <summary>The load lands half a second later; isDone turns true then.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Queue(sceneName, 0.5); }

		static AsyncOperation Queue(string pScene, double pDelay) {
			var operation = new AsyncOperation { mScene = pScene, mLandsAt = Time.sUnscaledTime + pDelay };
			Engine.sPending = operation;
			return operation;
		}
	}
}
