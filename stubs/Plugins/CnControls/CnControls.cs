// Stand-in of the CnControls virtual joystick package: named virtual axes read through CnInputManager.GetAxis,
// and a SimpleJoystick whose pointer drags set its Horizontal/Vertical axes within the unit circle.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls {

	public class VirtualAxis {
		public string Name;
		public float Value;

		public VirtualAxis(string pName) {
			Name = pName;
		}
	}

	public static class CnInputManager {
		private static List<VirtualAxis> mAxes = new List<VirtualAxis>();

		// The first registered axis of that name that is not at rest, else 0.
		public static float GetAxis(string pName) {
			foreach (VirtualAxis axis in mAxes) {
				if (axis.Name == pName && axis.Value != 0f) {
					return axis.Value;
				}
			}
			return 0f;
		}

		public static void RegisterVirtualAxis(VirtualAxis pAxis) {
			if (pAxis != null && !mAxes.Contains(pAxis)) {
				mAxes.Add(pAxis);
			}
		}

		public static void UnregisterVirtualAxis(VirtualAxis pAxis) {
			mAxes.Remove(pAxis);
		}
	}

	public class SimpleJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler {
		public float MovementRange = 50f;
		public string HorizontalAxisName = "Horizontal";
		public string VerticalAxisName = "Vertical";

		private VirtualAxis mHorizontalAxis;
		private VirtualAxis mVerticalAxis;

		// Made on first use, so a drag or release before OnEnable is harmless.
		public VirtualAxis HorizintalAxis {
			get {
				if (mHorizontalAxis == null) {
					mHorizontalAxis = new VirtualAxis(HorizontalAxisName);
				}
				return mHorizontalAxis;
			}
		}

		public VirtualAxis VerticalAxis {
			get {
				if (mVerticalAxis == null) {
					mVerticalAxis = new VirtualAxis(VerticalAxisName);
				}
				return mVerticalAxis;
			}
		}

		void OnEnable() {
			CnInputManager.RegisterVirtualAxis(HorizintalAxis);
			CnInputManager.RegisterVirtualAxis(VerticalAxis);
		}

		void OnDisable() {
			CnInputManager.UnregisterVirtualAxis(HorizintalAxis);
			CnInputManager.UnregisterVirtualAxis(VerticalAxis);
		}

		// The pointer's offset from the joystick's centre, in movement ranges, kept within the unit circle.
		public virtual void OnDrag(PointerEventData pEventData) {
			Vector3 centre = transform.position;
			float x = (pEventData.position.x - centre.x) / MovementRange;
			float y = (pEventData.position.y - centre.y) / MovementRange;
			float length = Mathf.Sqrt(x * x + y * y);
			if (length > 1f) {
				x /= length;
				y /= length;
			}
			HorizintalAxis.Value = x;
			VerticalAxis.Value = y;
		}

		public void OnPointerUp(PointerEventData pEventData) {
			HorizintalAxis.Value = 0f;
			VerticalAxis.Value = 0f;
		}

		public void OnPointerDown(PointerEventData pEventData) {
			OnDrag(pEventData);
		}
	}
}
