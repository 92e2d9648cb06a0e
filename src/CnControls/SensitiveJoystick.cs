/*
 * Reshapes the joystick's output: after the base class sets both axes, each axis magnitude goes
 * through SensitivityCurve and its sign is put back, so -0.5 becomes -Evaluate(0.5).
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls {
	public class SensitiveJoystick : SimpleJoystick {

		public AnimationCurve SensitivityCurve = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));

		public override void OnDrag(PointerEventData eventData)
		{
			base.OnDrag(eventData);
			var x = HorizintalAxis.Value;
			var y = VerticalAxis.Value;
			var signX = Mathf.Sign(x);
			var signY = Mathf.Sign(y);
			HorizintalAxis.Value = signX * SensitivityCurve.Evaluate(signX * x);
			VerticalAxis.Value = signY * SensitivityCurve.Evaluate(signY * y);
		}
	}
}
