using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The NGUI widget that draws the map line: the path is a list of points on the line's segments,
/// drawn as one quad of lineWidth per piece between two points.
/// </summary>
public class UIBezierLine : UIWidget
{
	public BezierLine line = new BezierLine();
	public float lineWidth = 16f;

	List<Vector3> path = new List<Vector3>();

	/// <summary>
	/// The path walked up to a segment: every segment before it, whole.
	/// </summary>
	public void FillLine(int upToSegment)
	{
		path.Clear();
		for (int i = 0; i < upToSegment && i < line.segments.Count; i++)
			for (int step = 1; step < line.segments[i].segments_per_line; step++)
				FillSubSegment(line, line.segments[i], step);
		MarkAsChanged();
	}

	/// <summary>
	/// Adds the piece that starts at a segment's step (1-based, as MapDialog walks it): from point
	/// step - 1 to point step of its segments_per_line points.
	/// </summary>
	public void FillSubSegment(BezierLine line, BezierSegment seg, int step)
	{
		float n = seg.segments_per_line - 1;
		Vector3 from = line.Evaluate((step - 1) / n, seg);
		if (path.Count == 0 || path[path.Count - 1] != from) path.Add(from);
		path.Add(line.Evaluate(step / n, seg));
	}

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		for (int i = 1; i < path.Count; i++)
		{
			Vector3 d = path[i] - path[i - 1];
			Vector3 side = new Vector3(-d.y, d.x, 0).normalized * (lineWidth * 0.5f);
			verts.Add(path[i - 1] - side);
			verts.Add(path[i - 1] + side);
			verts.Add(path[i] + side);
			verts.Add(path[i] - side);
			uvs.Add(new Vector2(0, 0));
			uvs.Add(new Vector2(0, 1));
			uvs.Add(new Vector2(1, 1));
			uvs.Add(new Vector2(1, 0));
			for (int c = 0; c < 4; c++) cols.Add(color);
		}
	}
}
