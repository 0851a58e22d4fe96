using System;
using UnityEngine;

/// <summary>
/// One cubic Bezier piece of a map line, from p0 to p3, drawn in segments_per_line steps.
/// </summary>
[Serializable]
public class BezierSegment
{
	public Vector3 p0, p1, p2, p3;
	public int segments_per_line;
}
