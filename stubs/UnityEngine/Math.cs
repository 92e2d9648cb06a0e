// Stand-in of the Unity engine: math (vectors, quaternions, Mathf, Random, Color, AnimationCurve, Screen).
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float pX, float pY) { x = pX; y = pY; }

		public static implicit operator Vector3(Vector2 pV) => new Vector3(pV.x, pV.y, 0f);
		public static implicit operator Vector2(Vector3 pV) => new Vector2(pV.x, pV.y);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float pX, float pY, float pZ) { x = pX; y = pY; z = pZ; }
		public Vector3(float pX, float pY) { x = pX; y = pY; z = 0f; }

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);
		public static Vector3 right => new Vector3(1f, 0f, 0f);

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt(sqrMagnitude);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public void Normalize() { this = normalized; }

		public static Vector3 operator +(Vector3 pA, Vector3 pB) => new Vector3(pA.x + pB.x, pA.y + pB.y, pA.z + pB.z);
		public static Vector3 operator -(Vector3 pA, Vector3 pB) => new Vector3(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z);
		public static Vector3 operator *(Vector3 pV, float pF) => new Vector3(pV.x * pF, pV.y * pF, pV.z * pF);
		public static Vector3 operator /(Vector3 pV, float pF) => new Vector3(pV.x / pF, pV.y / pF, pV.z / pF);
		public static bool operator ==(Vector3 pA, Vector3 pB) => (pA - pB).sqrMagnitude < 1e-10f;
		public static bool operator !=(Vector3 pA, Vector3 pB) => !(pA == pB);

		public static float Distance(Vector3 pA, Vector3 pB) => (pA - pB).magnitude;
		public static Vector3 Cross(Vector3 pA, Vector3 pB) =>
			new Vector3(pA.y * pB.z - pA.z * pB.y, pA.z * pB.x - pA.x * pB.z, pA.x * pB.y - pA.y * pB.x);
		public static Vector3 Scale(Vector3 pA, Vector3 pB) => new Vector3(pA.x * pB.x, pA.y * pB.y, pA.z * pB.z);
		public static Vector3 Lerp(Vector3 pA, Vector3 pB, float pT) => pA + (pB - pA) * Mathf.Clamp01(pT);

		public static Vector3 MoveTowards(Vector3 pCurrent, Vector3 pTarget, float pMaxDelta) {
			Vector3 lDiff = pTarget - pCurrent;
			float lDist = lDiff.magnitude;
			if (lDist <= pMaxDelta || lDist == 0f) return pTarget;
			return pCurrent + lDiff / lDist * pMaxDelta;
		}

		public override bool Equals(object pOther) => pOther is Vector3 lV && x.Equals(lV.x) && y.Equals(lV.y) && z.Equals(lV.z);
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float pX, float pY, float pZ, float pW) { x = pX; y = pY; z = pZ; w = pW; }

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		public static Quaternion AngleAxis(float pAngle, Vector3 pAxis) {
			Vector3 lAxis = pAxis.normalized;
			if (lAxis.sqrMagnitude == 0f) return identity;
			double lHalf = pAngle * Mathf.Deg2Rad * 0.5;
			float lSin = (float)Math.Sin(lHalf);
			return new Quaternion(lAxis.x * lSin, lAxis.y * lSin, lAxis.z * lSin, (float)Math.Cos(lHalf));
		}

		// z first, then x, then y.
		public static Quaternion Euler(float pX, float pY, float pZ) =>
			AngleAxis(pY, Vector3.up) * AngleAxis(pX, Vector3.right) * AngleAxis(pZ, Vector3.forward);
		public static Quaternion Euler(Vector3 pAngles) => Euler(pAngles.x, pAngles.y, pAngles.z);

		public static Quaternion LookRotation(Vector3 pForward) => LookRotation(pForward, Vector3.up);

		public static Quaternion LookRotation(Vector3 pForward, Vector3 pUp) {
			Vector3 lF = pForward.normalized;
			if (lF.sqrMagnitude == 0f) return identity;
			// Pitch and yaw bring forward onto lF; then roll brings up as close as possible to pUp.
			float lPitch = Mathf.Atan2(-lF.y, Mathf.Sqrt(lF.x * lF.x + lF.z * lF.z)) * Mathf.Rad2Deg;
			Quaternion lQ = Euler(lPitch, Mathf.Atan2(lF.x, lF.z) * Mathf.Rad2Deg, 0f);
			Vector3 lU = Inverse(lQ) * Vector3.Cross(lF, Vector3.Cross(pUp, lF));
			if (lU.sqrMagnitude < 1e-12f) return lQ;
			return lQ * AngleAxis(Mathf.Atan2(-lU.x, lU.y) * Mathf.Rad2Deg, Vector3.forward);
		}

		public static Quaternion Inverse(Quaternion pQ) {
			float lN = pQ.x * pQ.x + pQ.y * pQ.y + pQ.z * pQ.z + pQ.w * pQ.w;
			if (lN == 0f) return identity;
			return new Quaternion(-pQ.x / lN, -pQ.y / lN, -pQ.z / lN, pQ.w / lN);
		}

		public Vector3 eulerAngles {
			get {
				// From the rotation matrix R = Ry * Rx * Rz, in double for precision near +-90 degrees of x.
				double lX = x, lY = y, lZ = z, lW = w;
				double lM02 = 2 * (lX * lZ + lY * lW), lM22 = 1 - 2 * (lX * lX + lY * lY);
				double lM10 = 2 * (lX * lY + lZ * lW), lM11 = 1 - 2 * (lX * lX + lZ * lZ);
				double lCosX = Math.Sqrt(lM02 * lM02 + lM22 * lM22);
				double lAx = Math.Atan2(-2 * (lY * lZ - lX * lW), lCosX), lAy, lAz = 0;
				if (lCosX > 1e-6) {
					lAy = Math.Atan2(lM02, lM22);
					lAz = Math.Atan2(lM10, lM11);
				} else {
					lAy = Math.Atan2(-2 * (lX * lZ - lY * lW), 1 - 2 * (lY * lY + lZ * lZ));
				}
				return new Vector3(Wrap(lAx), Wrap(lAy), Wrap(lAz));
			}
		}

		static float Wrap(double pRadians) {
			float lA = Mathf.Repeat((float)(pRadians * (180 / Math.PI)), 360f);
			return lA >= 360f ? 0f : lA;
		}

		public static Quaternion operator *(Quaternion pA, Quaternion pB) => new Quaternion(
			pA.w * pB.x + pA.x * pB.w + pA.y * pB.z - pA.z * pB.y,
			pA.w * pB.y + pA.y * pB.w + pA.z * pB.x - pA.x * pB.z,
			pA.w * pB.z + pA.z * pB.w + pA.x * pB.y - pA.y * pB.x,
			pA.w * pB.w - pA.x * pB.x - pA.y * pB.y - pA.z * pB.z);

		public static Vector3 operator *(Quaternion pQ, Vector3 pV) {
			// v' = v + 2w(q x v) + 2 q x (q x v)
			Vector3 lQ = new Vector3(pQ.x, pQ.y, pQ.z);
			Vector3 lT = Vector3.Cross(lQ, pV) * 2f;
			return pV + lT * pQ.w + Vector3.Cross(lQ, lT);
		}

		static float Dot(Quaternion pA, Quaternion pB) => pA.x * pB.x + pA.y * pB.y + pA.z * pB.z + pA.w * pB.w;
		public static bool operator ==(Quaternion pA, Quaternion pB) => Dot(pA, pB) > 0.999999f;
		public static bool operator !=(Quaternion pA, Quaternion pB) => !(pA == pB);

		public override bool Equals(object pOther) => pOther is Quaternion lQ && x.Equals(lQ.x) && y.Equals(lQ.y) && z.Equals(lQ.z) && w.Equals(lQ.w);
		public override int GetHashCode() => HashCode.Combine(x, y, z, w);
		public override string ToString() => FormattableString.Invariant($"({x:F5}, {y:F5}, {z:F5}, {w:F5})");
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Min(float pA, float pB) => pA < pB ? pA : pB;
		public static float Max(float pA, float pB) => pA > pB ? pA : pB;
		public static float Sqrt(float pF) => (float)Math.Sqrt(pF);
		public static float Atan2(float pY, float pX) => (float)Math.Atan2(pY, pX);
		public static float Clamp(float pV, float pMin, float pMax) => pV < pMin ? pMin : pV > pMax ? pMax : pV;
		public static float Clamp01(float pV) => Clamp(pV, 0f, 1f);
		public static float Lerp(float pA, float pB, float pT) => pA + (pB - pA) * Clamp01(pT);
		public static float LerpAngle(float pA, float pB, float pT) => pA + DeltaAngle(pA, pB) * Clamp01(pT);
		public static float Sign(float pF) => pF >= 0f ? 1f : -1f;
		public static float Repeat(float pT, float pLength) => Clamp(pT - (float)Math.Floor(pT / pLength) * pLength, 0f, pLength);

		public static float DeltaAngle(float pCurrent, float pTarget) {
			float lDelta = Repeat(pTarget - pCurrent, 360f);
			return lDelta > 180f ? lDelta - 360f : lDelta;
		}
	}

	public static class Random {
		static System.Random sRandom = new System.Random();

		/// <summary>
		/// InitState reseeds System.Random, so a given seed yields other numbers in this stub than
		/// the same seed yields in Unity.
		/// </summary>
		public static void InitState(int pSeed) { sRandom = new System.Random(pSeed); }

		// Uniform in [0, 1], both ends included.
		public static float value => sRandom.Next(0, 0x1000001) / (float)0x1000000;

		public static int Range(int pMin, int pMax) => pMax <= pMin ? pMin : sRandom.Next(pMin, pMax);
		public static float Range(float pMin, float pMax) => pMin + (pMax - pMin) * value;
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float pR, float pG, float pB) : this(pR, pG, pB, 1f) { }
		public Color(float pR, float pG, float pB, float pA) { r = pR; g = pG; b = pB; a = pA; }

		public static Color white => new Color(1f, 1f, 1f);

		public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
	}

	public struct Keyframe {
		public float time, value, inTangent, outTangent;

		public Keyframe(float pTime, float pValue, float pInTangent, float pOutTangent) {
			time = pTime; value = pValue; inTangent = pInTangent; outTangent = pOutTangent;
		}
	}

	public class AnimationCurve {
		Keyframe[] mKeys;

		public AnimationCurve(params Keyframe[] pKeys) { keys = pKeys; }

		public Keyframe[] keys {
			get => (Keyframe[])mKeys.Clone();
			set {
				mKeys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(mKeys, (pA, pB) => pA.time.CompareTo(pB.time));
			}
		}

		public float Evaluate(float pTime) {
			int lN = mKeys.Length;
			if (lN == 0) return 0f;
			if (pTime <= mKeys[0].time) return mKeys[0].value;
			if (pTime >= mKeys[lN - 1].time) return mKeys[lN - 1].value;
			int i = 0;
			while (pTime > mKeys[i + 1].time) i++;
			Keyframe lA = mKeys[i], lB = mKeys[i + 1];
			float lDt = lB.time - lA.time;
			// An infinite tangent means a constant (stepped) segment, as in Unity.
			if (lDt <= 0f || float.IsInfinity(lA.outTangent) || float.IsInfinity(lB.inTangent)) return lA.value;
			float s = (pTime - lA.time) / lDt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * lA.value + (s3 - 2f * s2 + s) * lDt * lA.outTangent
				+ (-2f * s3 + 3f * s2) * lB.value + (s3 - s2) * lDt * lB.inTangent;
		}
	}

	public static class Screen {
		/// <summary>
		/// The screen size is fixed at 1280 by 720 in this stub, unlike Unity, which reports the
		/// real window or display.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}
}
