// Stand-in for UnityEngine.AnimationCurve and UnityEngine.Keyframe (Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> list = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return list.ToArray(); }
			set { list = new List<Keyframe>(value ?? new Keyframe[0]); list.Sort((a, b) => a.time.CompareTo(b.time)); }
		}
		public int length { get { return list.Count; } }

		// Cubic Hermite between the two keys around t, from the out- and in-tangents; held at
		// the end values outside the keys.
		public float Evaluate(float t)
		{
			int n = list.Count;
			if (n == 0) return 0f;
			if (t <= list[0].time) return list[0].value;
			if (t >= list[n - 1].time) return list[n - 1].value;
			int i = 1;
			while (list[i].time < t) i++;
			Keyframe a = list[i - 1], b = list[i];
			float dt = b.time - a.time;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
				+ (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
	}
}
