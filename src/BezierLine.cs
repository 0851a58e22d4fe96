using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pieces of a map line, one per game.
/// </summary>
[Serializable]
public class BezierLine
{
	public List<BezierSegment> segments = new List<BezierSegment>();

	public BezierSegment GetSegment(int index)
	{
		return segments[index];
	}

	public Vector3 Evaluate(float t, BezierSegment seg)
	{
		float u = 1 - t;
		return seg.p0 * (u * u * u) + seg.p1 * (3 * u * u * t) + seg.p2 * (3 * u * t * t) + seg.p3 * (t * t * t);
	}
}
