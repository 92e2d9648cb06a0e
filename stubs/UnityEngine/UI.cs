// Stand-in of the Unity engine: the UI components, UnityEvents and pointer events the scripts use. Nothing is drawn:
// each element keeps its value, and the host presses buttons and types text through the same members a touch would reach.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>An exception from a listener is printed, as Unity's console does, and the others still run.</summary>
	public class UnityEvent {
		readonly List<UnityAction> mListeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { mListeners.Add(call); }

		public void Invoke() {
			foreach (UnityAction listener in mListeners.ToArray()) {
				try {
					listener();
				} catch (Exception e) {
					Debug.LogException(e);
				}
			}
		}
	}

	public class UnityEvent<T0> {
		readonly List<UnityAction<T0>> mListeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { mListeners.Add(call); }

		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> listener in mListeners.ToArray()) {
				try {
					listener(arg0);
				} catch (Exception e) {
					Debug.LogException(e);
				}
			}
		}
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem { }

	public class PointerEventData {
		public PointerEventData(EventSystem eventSystem) { }

		public Vector2 position { get; set; }
	}

	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
}

namespace UnityEngine.UI {
	public class Image : MonoBehaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Text : MonoBehaviour {
		public string text = string.Empty;
	}

	public class Slider : MonoBehaviour {
		float mMin, mMax = 1f, mValue;

		public float minValue { get { return mMin; } set { mMin = value; this.value = mValue; } }
		public float maxValue { get { return mMax; } set { mMax = value; this.value = mValue; } }
		public float value { get { return mValue; } set { mValue = Mathf.Clamp(value, mMin, mMax); } }
	}

	public class Button : MonoBehaviour {
		public class ButtonClickedEvent : UnityEvent { }

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : MonoBehaviour {
		public enum CharacterValidation { None, Integer }

		public CharacterValidation characterValidation;
		public TouchScreenKeyboardType keyboardType;
		public UnityEvent<string> onValueChanged = new UnityEvent<string>();
		string mText = string.Empty;

		/// <summary>Setting it is typing: characters the validation refuses are dropped, and onValueChanged runs on a change.</summary>
		public string text {
			get { return mText; }
			set {
				string kept = Validate(value ?? string.Empty);
				if (kept != mText) {
					mText = kept;
					onValueChanged.Invoke(mText);
				}
			}
		}

		string Validate(string pText) {
			if (characterValidation != CharacterValidation.Integer) {
				return pText;
			}
			var kept = new System.Text.StringBuilder();
			foreach (char c in pText) {
				bool sign = c == '-' && kept.Length == 0;
				if (char.IsDigit(c) || sign) {
					kept.Append(c);
				}
			}
			return kept.ToString();
		}
	}
}
