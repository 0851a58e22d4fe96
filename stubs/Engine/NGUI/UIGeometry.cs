// Stand-in for NGUI's UIGeometry (NGUI is not available here): the vertices a widget's OnFill produced.
using UnityEngine;

public class UIGeometry
{
	public BetterList<Vector3> verts = new BetterList<Vector3>();
	public BetterList<Vector2> uvs = new BetterList<Vector2>();
	public BetterList<Color32> cols = new BetterList<Color32>();
}
