// Stand-in of the iTween tweening package: each static call adds one iTween component to the target, which
// tweens its world position, local scale or local rotation linearly over "time" (after "delay"), loops when asked,
// and otherwise ends by sending "oncomplete" to the target and removing itself. A disabled component stops.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum LoopType { none, loop, pingPong }

	private enum Kind { Move, Scale, Rotate, Shake }

	// A time this close to a tween's end counts as the end (0.02 s frames add up to a hair under whole seconds).
	private const float Epsilon = 1e-4f;

	private Kind mKind;
	private bool mFrom;
	private Hashtable mArgs;
	private float mTime = 1f;
	private float mDelay;
	private LoopType mLoopType = LoopType.none;
	private string mOnComplete;
	private bool mIgnoreTimeScale;
	private float mClock;
	private bool mBegun;
	private bool mForward = true;
	private bool mDone;
	private Vector3 mStart;
	private Vector3 mEnd;
	private Quaternion mStartRotation;

	public static Hashtable Hash(params object[] pArgs) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < pArgs.Length; i += 2) {
			hash[pArgs[i]] = pArgs[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject pTarget, Hashtable pArgs) { Launch(pTarget, pArgs, Kind.Move, false); }

	public static void MoveFrom(GameObject pTarget, Hashtable pArgs) { Launch(pTarget, pArgs, Kind.Move, true); }

	public static void ScaleFrom(GameObject pTarget, Hashtable pArgs) { Launch(pTarget, pArgs, Kind.Scale, true); }

	// Amounts are whole turns: "z", 1 is 360 degrees about the local z axis.
	public static void RotateBy(GameObject pTarget, Hashtable pArgs) { Launch(pTarget, pArgs, Kind.Rotate, false); }

	// Random offsets within the amounts for the time, then back to the original scale.
	public static void ShakeScale(GameObject pTarget, Hashtable pArgs) { Launch(pTarget, pArgs, Kind.Shake, false); }

	private static void Launch(GameObject pTarget, Hashtable pArgs, Kind pKind, bool pFrom) {
		if (pTarget == null) {
			return;
		}
		// A new tween replaces a running one on the same property; a From or shake tween is first put back to rest.
		foreach (iTween old in pTarget.GetComponents<iTween>()) {
			if (old.mDone || !old.enabled || Channel(old.mKind) != Channel(pKind)) {
				continue;
			}
			if (old.mBegun && (old.mFrom || old.mKind == Kind.Shake)) {
				old.Apply(1f);
			}
			old.mDone = true;
			Destroy(old);
		}
		iTween tween = pTarget.AddComponent<iTween>();
		tween.mKind = pKind;
		tween.mFrom = pFrom;
		tween.mArgs = pArgs ?? new Hashtable();
		tween.mTime = tween.Number("time", 1f);
		tween.mDelay = tween.Number("delay", 0f);
		if (tween.mArgs.ContainsKey("looptype")) {
			tween.mLoopType = (LoopType)tween.mArgs["looptype"];
		}
		if (tween.mArgs.ContainsKey("oncomplete")) {
			tween.mOnComplete = tween.mArgs["oncomplete"].ToString();
		}
		if (tween.mArgs.ContainsKey("ignoretimescale")) {
			tween.mIgnoreTimeScale = (bool)tween.mArgs["ignoretimescale"];
		}
		if (pFrom || tween.mDelay <= 0f) {
			tween.Begin();
		}
	}

	private static int Channel(Kind pKind) {
		return pKind == Kind.Shake ? (int)Kind.Scale : (int)pKind;
	}

	private float Number(string pKey, float pDefault) {
		return mArgs.ContainsKey(pKey) ? Convert.ToSingle(mArgs[pKey]) : pDefault;
	}

	// pBase with the whole vector under pVectorKey, or with the x, y, z keys that are given.
	private Vector3 Values(Vector3 pBase, string pVectorKey) {
		if (pVectorKey != null && mArgs.ContainsKey(pVectorKey)) {
			return (Vector3)mArgs[pVectorKey];
		}
		return new Vector3(Number("x", pBase.x), Number("y", pBase.y), Number("z", pBase.z));
	}

	// Takes the start and end values; a From tween jumps to its "from" value here.
	private void Begin() {
		mBegun = true;
		if (mKind == Kind.Rotate) {
			mStartRotation = transform.localRotation;
			mEnd = Values(Vector3.zero, null) * 360f;
			return;
		}
		if (mKind == Kind.Shake) {
			mStart = transform.localScale;
			mEnd = Values(Vector3.zero, null);
			return;
		}
		Vector3 current = mKind == Kind.Move ? transform.position : transform.localScale;
		Vector3 given = Values(current, mKind == Kind.Move ? "position" : "scale");
		mStart = mFrom ? given : current;
		mEnd = mFrom ? current : given;
		Apply(0f);
	}

	private void Apply(float pT) {
		switch (mKind) {
		case Kind.Move:
			transform.position = Vector3.Lerp(mStart, mEnd, pT);
			break;
		case Kind.Scale:
			transform.localScale = Vector3.Lerp(mStart, mEnd, pT);
			break;
		case Kind.Rotate:
			// Kept with w >= 0, so a whole turn compares equal to where it began.
			Quaternion rotation = mStartRotation * Quaternion.Euler(mEnd * pT);
			transform.localRotation = rotation.w < 0f ? new Quaternion(-rotation.x, -rotation.y, -rotation.z, -rotation.w) : rotation;
			break;
		case Kind.Shake:
			transform.localScale = pT >= 1f ? mStart : mStart + new Vector3(UnityEngine.Random.Range(-mEnd.x, mEnd.x),
				UnityEngine.Random.Range(-mEnd.y, mEnd.y), UnityEngine.Random.Range(-mEnd.z, mEnd.z));
			break;
		}
	}

	void Update() {
		if (mDone) {
			return;
		}
		mClock += mIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mBegun) {
			if (mClock < mDelay - Epsilon) {
				return;
			}
			mClock = mDelay;
			Begin();
			return;
		}
		float t = Progress();
		if (t < 1f - Epsilon) {
			Apply(mForward ? t : 1f - t);
			return;
		}
		if (mLoopType == LoopType.none) {
			mDone = true;
			Apply(1f);
			Destroy(this);
			if (mOnComplete != null) {
				gameObject.SendMessage(mOnComplete);
			}
			return;
		}
		mClock -= mTime;
		if (mLoopType == LoopType.pingPong) {
			mForward = !mForward;
		}
		t = Progress();
		Apply(mForward ? t : 1f - t);
	}

	private float Progress() {
		return mTime > 0f ? Mathf.Clamp01((mClock - mDelay) / mTime) : 1f;
	}
}
