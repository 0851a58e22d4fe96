/*
 * Draws a flash along the segment from `from` to `to`, in this object's local space, as a row of
 * child SpriteRenderers, each frameSize.x wide and rotated to the segment's angle. Update shows
 * the same frame on every piece at 14 frames per second and destroys the whole object after the
 * last frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFlash : MonoBehaviour
{
	public List<Sprite>  spriteList = new List<Sprite>();
	public Vector2       frameSize = new Vector2(220, 160);
	public Vector2       from;
	public Vector2       to;
	public Material      material;

	private float        delta;
	
	private List<SpriteRenderer> renderers = new List<SpriteRenderer>();
	private int current_frame;
	private float frame_time = 1.0f/14.0f;

	void Start ()
	{
		Init();
	}

	void Update ()
	{
		delta += Time.deltaTime;
		if (delta >= frame_time)
		{
			current_frame++;
			if (current_frame >= spriteList.Count)
			{
				Destroy(gameObject);
				return;
			}
			renderers.ForEach(r => r.sprite = spriteList[current_frame]);
			delta = 0;
		}
	}

	private void Init()
	{
		float angle = Vector2.Angle((to - from).normalized, Vector2.right);
		// Vector2.Angle is never negative, so a segment that runs downward gets its angle negated
		// to rotate the other way.
		angle *= from.y > to.y ? -1f : 1f;
		float dist = Vector2.Distance(from, to);

		float hf = frameSize.x * 0.5f;
		float rest = dist;
		int current_pos = 0;
		while (rest > 0)
		{
			rest -= frameSize.x;
			float dist_to_target = hf + current_pos * hf * 2;
			if (rest < 0)
			{
				// Example with dist 500 and width 220: pieces sit at 110 and 330, then rest drops
				// below 0 and the last piece sits at 390, overlapping so its far edge meets `to`.
				dist_to_target = dist - hf;
			}
			Vector2 new_pos = Vector2.MoveTowards(from, to, dist_to_target);
			SpriteRenderer renderer = CreateRenderer(new_pos);
			renderer.transform.localEulerAngles = new Vector3(0, 0, angle);
			renderer.sprite = spriteList[0];
			renderers.Add(renderer);
			current_pos++;
		}
	}

	private SpriteRenderer CreateRenderer(Vector3 pos)
	{
		SpriteRenderer renderer = NGUITools.AddChild<SpriteRenderer>(gameObject);
		renderer.material = material;
		renderer.transform.SetParent(transform);
		renderer.transform.localScale = Vector3.one;
		renderer.transform.localPosition = pos;
		renderer.sortingOrder = 10;
		return renderer;
	}
}
