/*
 * Builds a thick polyline mesh for a sprite widget from the points array, and shows or blinks it
 * through the widget's alpha. OnFill turns each pair of neighbouring points into one quad offset
 * half lineWidth to each side. It mitres the joints through GetCrossPoint so each quad starts
 * where the previous one ended, and maps an equal slice of the sprite's texture area onto each
 * segment. ShowLine and ShowLineBlink place the widget and time its visibility with coroutines.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class UILineRenderer : UI2DSprite 
{
	public float centerY;
	
	[SerializeField]
	public Vector3[] points = new Vector3[3] { new Vector3(-400f,0,0), new Vector3(0, 200f,0), new Vector3(400f,0,0) };
	
	float lineWidth = 24;
	
	public override void MakePixelPerfect ()
	{
	}
	
	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		Texture tex = mainTexture;
		if (tex == null) return;
		if (points.Length <= 1) return;
		
		Rect rect = sprite2D.textureRect;
		
		// Convert to normalized space
		rect.x = rect.x / sprite2D.texture.width;
		rect.y = rect.y / sprite2D.texture.height;
		rect.width = rect.width / sprite2D.texture.width;
		rect.height = rect.height / sprite2D.texture.height;
		
		int offset = 0;
		
		Vector3 prevLinePoint1 = Vector3.zero;
		Vector3 prevLinePoint2 = Vector3.zero;
		
		// Every point, including the stored ones, is flattened to the widget's local z.
		points[0].z = this.transform.localPosition.z;
		
		lineWidth = Mathf.Clamp(lineWidth,1f,100f);
		
		for(int i = 1; i < points.Length; ++i)
		{
			points[i].z = this.transform.localPosition.z;
			
			Vector3 currentPoint = points[i-1];
			Vector3 nextPoint = points[i];
			Vector3 futurePoint = (i >= points.Length-1) ? points[i] : points[i+1];
			
			currentPoint.z = nextPoint.z = futurePoint.z = this.transform.localPosition.z;
			
			Vector3 tmpLinePoint1, tmpLinePoint2, tmpLinePoint3, tmpLinePoint4;
			Vector3 tmpLinePoint5, tmpLinePoint6, tmpLinePoint7, tmpLinePoint8;
			
			// Points 1 and 2 are the right and left sides of the segment's start, and 3 and 4 the
			// left and right sides of its end. Points 5 to 8 do the same for the following
			// segment; on the last segment they collapse onto one point and go unused.
			tmpLinePoint1 = currentPoint + RotateVector((nextPoint - currentPoint).normalized * lineWidth * 0.5f, -90f);
			tmpLinePoint2 = currentPoint + RotateVector((nextPoint - currentPoint).normalized * lineWidth * 0.5f, 90f);
			tmpLinePoint3 = nextPoint + RotateVector((nextPoint - currentPoint).normalized * lineWidth * 0.5f, 90f);
			tmpLinePoint4 = nextPoint + RotateVector((nextPoint - currentPoint).normalized * lineWidth * 0.5f, -90f);
			
			tmpLinePoint5 = nextPoint + RotateVector((futurePoint - nextPoint).normalized * lineWidth * 0.5f, -90f);
			tmpLinePoint6 = nextPoint + RotateVector((futurePoint - nextPoint).normalized * lineWidth * 0.5f, 90f);
			tmpLinePoint7 = futurePoint + RotateVector((futurePoint - nextPoint).normalized * lineWidth * 0.5f, 90f);
			tmpLinePoint8 = futurePoint + RotateVector((futurePoint - nextPoint).normalized * lineWidth * 0.5f, -90f);
			
			// Between segments, the end corners move to where both left edges meet and where both
			// right edges meet, so neighbouring quads share corners.
			if (futurePoint != nextPoint)
			{
				tmpLinePoint3 = GetCrossPoint(tmpLinePoint2, tmpLinePoint3, tmpLinePoint6, tmpLinePoint7);
				tmpLinePoint4 = GetCrossPoint(tmpLinePoint1, tmpLinePoint4, tmpLinePoint5, tmpLinePoint8);
			}
			
			// Add the points.
			if (offset == 0)
			{
				// Vertices go in the order right start, left start, left end, right end, and each
				// group of four forms one quad.
				verts.Add(tmpLinePoint1);
				verts.Add(tmpLinePoint2);
				verts.Add(tmpLinePoint3);
				verts.Add(tmpLinePoint4);
			}
			else
			{
				verts.Add(prevLinePoint1);
				verts.Add(prevLinePoint2);
				
				verts.Add(tmpLinePoint3);
				verts.Add(tmpLinePoint4);
			}
			
			prevLinePoint1 = tmpLinePoint4;
			prevLinePoint2 = tmpLinePoint3;
			
			cols.Add(color);
			cols.Add(color);
			cols.Add(color);
			cols.Add(color);
			
			offset += 2;
			
			// UV mapping.
			float xMin = rect.xMin + ((i-1) * rect.width) / (points.Length-1);
			float xMax = rect.xMin + (i * rect.width) / (points.Length-1);
			
			uvs.Add( new Vector2(xMin, rect.yMin) );
			uvs.Add( new Vector2(xMin, rect.yMax) );
			uvs.Add( new Vector2(xMax, rect.yMax) );
			uvs.Add( new Vector2(xMax, rect.yMin) );
		}
	}
		
	/// <summary>
	/// Rotates counterclockwise in the xy plane by angle degrees and keeps z. For example, (1, 0)
	/// rotated by 90 gives about (0, 1), so 90 turns a direction left and -90 turns it right.
	/// </summary>
	public static Vector3 RotateVector(Vector3 v, float angle)
	{
		Vector3 result = v;	//temp vector
		float  sin = Mathf.Sin(angle * Mathf.Deg2Rad);
    	float  cos = Mathf.Cos(angle * Mathf.Deg2Rad);
		float	tx, ty;
		tx = result.x; ty = result.y;
    	result.x = (cos*tx) - (sin * ty); 
		result.y = (cos*ty) + (sin *tx);
		return result;
	}
	
	/// <summary>
	/// Stretching both edges 100 units each way lets a corner beyond the edges' ends, as on the
	/// outer side of a bend, still be found. A corner further out than that is not found.
	/// </summary>
	private Vector3 GetCrossPoint(Vector3 v1_1, Vector3 v1_2, Vector3 v2_1, Vector3 v2_2)
	{		
		Vector3 p1 = v1_1 + (v1_1 - v1_2).normalized * 100f;
		Vector3 p2 = v1_2 + (v1_2 - v1_1).normalized * 100f;
		Vector3 p3 = v2_1 + (v2_1 - v2_2).normalized * 100f;
		Vector3 p4 = v2_2 + (v2_2 - v2_1).normalized * 100f;
		
		return getPointOfIntersection(p1, p2, p3, p4);
	}
	
	private Vector3 getPointOfIntersection(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)	// 교차점 연산
	{
		float dx1, dx2, dx3;
		float dy1, dy2, dy3;
		
		float u, v;
		
		// 각 x좌표와 y좌표의 차이를 구한다.
		dx1 = p1.x - p2.x;
		dx2 = p4.x - p3.x;
		dx3 = p1.x - p3.x;
		
		dy1 = p1.y - p2.y;
		dy2 = p4.y - p3.y;
		dy3 = p1.y - p3.y;
		
		float sl1, sl2;
		
		sl1 = dx1 * dy2 - dy1 * dx2;
		sl2 = dx3 * dy2 - dy3 * dx2;
		
		// u is the crossing's position along p1 to p2, and v its position along p3 to p4. For p1
		// (0,0), p2 (2,0), p3 (1,-1), p4 (1,1): sl1 is -4 and sl2 is -2, so u and v are both 0.5
		// and the crossing is (1,0).
		u = sl2 / sl1;
		v = (p1.x - p2.x) * (p1.y - p3.y) - (p1.y - p2.y) * (p1.x - p3.x);
		v = v / ( (p1.x - p2.x) * (p4.y - p3.y) - (p1.y - p2.y) * (p4.x - p3.x) );
		
		// Parallel edges divide by zero, and the infinite or NaN result fails this test. So does a
		// crossing outside the stretched edges. In both cases the first edge's own end, p2 less
		// its stretch, is returned.
		if( u >= 0 && u <= 1 && v >= 0 && v <= 1)
		{
			float x = p1.x + u * (p2.x - p1.x);
			float y = p1.y + u * (p2.y - p1.y);
			
			return new Vector3(x, y, this.transform.localPosition.z);
		}
		else
		{
			return p2 + (p1 - p2).normalized * 100f;
		}
	}
	
	/// <summary>
	/// Fades in over 0.2 seconds at the origin, then hides at once after time seconds.
	/// </summary>
	public void ShowLine(float time)
	{
		transform.localPosition = Vector3.zero;
		
		TweenAlpha.Begin(gameObject, 0.2f, 1f);
		StartCoroutine(Show(time));
	}
	
	IEnumerator Show(float time)
	{
		yield return new WaitForSeconds(time);
		alpha = 0f;
	}
	
	public void ShowLineBlink(float time, int dy = 0)
	{
		transform.localPosition = new Vector3(0, dy, 0);
			
		StartCoroutine(ShowBlink(time));
	}
	
	/// <summary>
	/// For time 1: visible 0.38 s, hidden 0.15 s, visible 0.38 s, then hidden from 0.91 s on.
	/// </summary>
	IEnumerator ShowBlink(float time)
	{
		alpha = 1f;
		
		yield return new WaitForSeconds(time*0.38f);
				
		alpha = 0f;
		
		yield return new WaitForSeconds(time*0.15f);
		
		alpha = 1f;
		
		yield return new WaitForSeconds(time*0.38f);
		
		alpha = 0f;
	}
}
