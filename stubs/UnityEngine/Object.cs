// Stand-in of the Unity engine: objects, game objects, components, behaviours and transforms (the scene graph).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int sNextId;
		internal readonly int mId = ++sNextId;
		internal bool mDestroyed;
		string mName = string.Empty;

		public virtual string name { get { return mName; } set { mName = value; } }

		internal virtual bool IsDead { get { return mDestroyed; } }

		public static bool operator ==(Object pA, Object pB) {
			bool aNull = (object)pA == null || pA.IsDead;
			bool bNull = (object)pB == null || pB.IsDead;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(pA, pB);
		}

		public static bool operator !=(Object pA, Object pB) { return !(pA == pB); }

		public static implicit operator bool(Object pObject) { return (object)pObject != null && !pObject.IsDead; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T pOriginal, Vector3 pPosition, Quaternion pRotation) where T : Object {
			GameObject source = pOriginal as GameObject ?? ((Component)(object)pOriginal).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component) {
					((Component)pair.Value).CopyFrom((Component)pair.Key, map);
				}
			}
			clone.name = source.name + "(Clone)";
			Engine.AddRoot(clone);
			clone.transform.position = pPosition;
			clone.transform.rotation = pRotation;
			Engine.Refresh(clone);
			return (T)map[pOriginal];
		}

		static GameObject CloneTree(GameObject pSource, Dictionary<Object, Object> pMap) {
			var clone = new GameObject(pSource.name, pSource.transform is RectTransform, false);
			clone.tag = pSource.tag;
			clone.mActive = pSource.mActive;
			pMap[pSource] = clone;
			pMap[pSource.transform] = clone.transform;
			foreach (Component component in pSource.mComponents) {
				if (!(component is Transform)) {
					var copy = (Component)Activator.CreateInstance(component.GetType(), true);
					clone.Attach(copy);
					pMap[component] = copy;
				}
			}
			Transform from = pSource.transform, to = clone.transform;
			to.mLocalPosition = from.mLocalPosition;
			to.mLocalRotation = from.mLocalRotation;
			to.mLocalScale = from.mLocalScale;
			foreach (Transform child in from.mChildren) {
				GameObject childClone = CloneTree(child.gameObject, pMap);
				childClone.transform.mParent = to;
				to.mChildren.Add(childClone.transform);
			}
			return clone;
		}

		public static void Destroy(Object pObject) {
			if ((object)pObject != null) {
				Engine.sToDestroy.Add(pObject);
			}
		}

		public static void DontDestroyOnLoad(Object pObject) {
			GameObject go = pObject as GameObject ?? ((Component)pObject).gameObject;
			// Unity's DontDestroyOnLoad applies only to a root object or a component on one. This
			// stub instead marks the root of the given object's hierarchy as kept, so a call on a
			// child keeps its whole tree.
			go.transform.root.gameObject.mKept = true;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActive = true;
		internal bool mAsset;
		internal bool mKept;
		readonly Transform mTransform;

		/// <summary>
		/// Any string is accepted as a tag here. Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, true) {
			foreach (Type type in components) {
				if (type != typeof(RectTransform) && type != typeof(Transform)) {
					AddComponent(type);
				}
			}
		}

		internal GameObject(string pName, bool pRect, bool pInScene) {
			this.name = pName;
			mTransform = pRect ? new RectTransform() : new Transform();
			Attach(mTransform);
			if (pInScene) {
				Engine.AddRoot(this);
			}
		}

		internal void Attach(Component pComponent) {
			pComponent.mGameObject = this;
			mComponents.Add(pComponent);
		}

		public Transform transform { get { return mTransform; } }

		public bool activeSelf { get { return mActive; } }

		public bool activeInHierarchy {
			get {
				for (Transform t = mTransform; t != null; t = t.mParent) {
					if (!t.gameObject.mActive) {
						return false;
					}
				}
				return InScene;
			}
		}

		internal bool InScene { get { GameObject root = mTransform.root.gameObject; return !root.mAsset && !root.mDestroyed; } }

		public void SetActive(bool pValue) {
			mActive = pValue;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type pType) {
			var component = (Component)Activator.CreateInstance(pType, true);
			Attach(component);
			Engine.Refresh(this);
			return component;
		}

		public T GetComponent<T>() {
			foreach (Component component in mComponents) {
				if (component is T found && !component.mDestroyed) {
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>() {
			var found = new List<T>();
			foreach (Component component in mComponents) {
				if (component is T item && !component.mDestroyed) {
					found.Add(item);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() {
			if (!mActive) {
				return default(T);
			}
			T found = GetComponent<T>();
			if (found != null) {
				return found;
			}
			foreach (Transform child in mTransform.mChildren) {
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) {
					return found;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName) {
			foreach (Component component in mComponents.ToArray()) {
				if (component is MonoBehaviour behaviour) {
					Engine.Send(behaviour, methodName);
				}
			}
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.ActiveObjects()) {
				if (go.name == name) {
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined simply matches nothing in this stub, whereas Unity throws for
		/// it.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject go in Engine.ActiveObjects()) {
				if (go.tag == tag) {
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			var found = new List<GameObject>();
			foreach (GameObject go in Engine.ActiveObjects()) {
				if (go.tag == tag) {
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}

	public class Component : Object {
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

		internal override bool IsDead { get { return mDestroyed || mGameObject == null || mGameObject.mDestroyed; } }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }

		/// <summary>Engine work done each frame after Update (agents, clocks).</summary>
		internal virtual void EngineUpdate() { }

		/// <summary>Copies what a scene file would keep: an engine part's own state, a script's public and [SerializeField] fields.
		/// A reference into the cloned hierarchy points at the clone's part.</summary>
		internal virtual void CopyFrom(Component pSource, Dictionary<Object, Object> pMap) {
			bool engineType = GetType().Assembly == typeof(Component).Assembly;
			for (Type type = GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (engineType || field.IsPublic || field.IsDefined(typeof(SerializeField), true)) {
						field.SetValue(this, MapValue(field.GetValue(pSource), pMap));
					}
				}
			}
			if (this is Behaviour behaviour) {
				behaviour.mEnabled = ((Behaviour)pSource).mEnabled;
			}
		}

		static object MapValue(object pValue, Dictionary<Object, Object> pMap) {
			if (pValue is Object item) {
				return pMap.TryGetValue(item, out Object mapped) ? mapped : item;
			}
			if (pValue is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) {
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) {
					copy.SetValue(MapValue(copy.GetValue(i), pMap), i);
				}
				return copy;
			}
			return pValue;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Behaviour : Component {
		internal bool mEnabled = true;
		internal bool mAwoken;
		internal bool mOnEnabled;
		internal bool mStarted;

		public bool enabled {
			get { return mEnabled; }
			set { mEnabled = value; Engine.Refresh(gameObject); }
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine); }

		public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.mDone = true; } }
	}

	public class Transform : Component, IEnumerable {
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		internal Vector3 mLocalPosition;
		internal Quaternion mLocalRotation = Quaternion.identity;
		internal Vector3 mLocalScale = Vector3.one;

		public Transform parent { get { return mParent; } set { SetParent(value, true); } }

		public Transform root { get { return mParent == null ? this : mParent.root; } }

		public int childCount { get { return mChildren.Count; } }

		public Transform GetChild(int index) { return mChildren[index]; }

		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

		public void SetParent(Transform pParent) { SetParent(pParent, true); }

		public void SetParent(Transform pParent, bool worldPositionStays) {
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			if (mParent != null) {
				mParent.mChildren.Remove(this);
			} else {
				Engine.sRoots.Remove(gameObject);
			}
			mParent = pParent;
			if (pParent != null) {
				pParent.mChildren.Add(this);
			} else {
				Engine.AddRoot(gameObject);
			}
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
			}
			Engine.Refresh(gameObject);
		}

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

		public Vector3 lossyScale { get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); } }

		public Vector3 position {
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}


		public Vector3 TransformPoint(Vector3 pPoint) { return position + rotation * Vector3.Scale(lossyScale, pPoint); }

		public Vector3 InverseTransformPoint(Vector3 pPoint) {
			Vector3 local = Quaternion.Inverse(rotation) * (pPoint - position);
			Vector3 scale = lossyScale;
			return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
		}

		static float Divide(float pValue, float pBy) { return pBy == 0f ? 0f : pValue / pBy; }

		public Vector3 TransformDirection(Vector3 pDirection) { return rotation * pDirection; }

		internal override void CopyFrom(Component pSource, Dictionary<Object, Object> pMap) { }

		public void LookAt(Transform pTarget) { LookAt(pTarget.position); }

		public void LookAt(Vector3 pPoint) {
			Vector3 direction = pPoint - position;
			if (direction.sqrMagnitude > 0f) {
				rotation = Quaternion.LookRotation(direction);
			}
		}
	}

	public class RectTransform : Transform { }
}
