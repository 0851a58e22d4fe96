/*
 * Cycles a SpriteRenderer through a sprite list at frame_rate frames per second, using the same
 * accumulated-time stepping as SpriteAnimation and only while the application is playing. Start
 * sorts the list by name before showing the first frame, so name order replaces Inspector order.
 * Stop rewinds to frame 0 and clears the renderer's sprite, so nothing is drawn until
 * PlayAnimation runs again.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnimationAtlas : MonoBehaviour
{
	[SerializeField]
	public  List<Sprite>    spriteList = new List<Sprite>();

	[SerializeField]
	public  ESpriteAnimationPlayMode mode = ESpriteAnimationPlayMode.loop;

	[SerializeField]
	public  bool            playOnStart = true;

	public  int frame_rate = 12;
	[SerializeField]
	public  Texture2D atlas;
	public  int spriteCount{get { return spriteList.Count; }}
	private SpriteRenderer target;
	private int     currentFrame = 0;
	public  bool    isPlaying = false;	
	private float mDelta = 0;

	void Awake()
	{
		if (target == null) target = GetComponent<SpriteRenderer>();
		isPlaying = false;
	}
	/// <summary>
	/// Fetches the renderer on demand, so PlayAnimation also works when it is called before Awake
	/// has run.
	/// </summary>
	bool targetNotNull(){
		if (target == null) target = GetComponent<SpriteRenderer>();
		return target != null;
	}


	void Start ()
	{
		if (spriteList.Count > 0 && playOnStart)
		{
			Sort ();
			SetSprite();
			isPlaying = true;
		}
	}

	public void PlayAnimation()
	{
		if (!targetNotNull()) return;
		if(!target.enabled) 
		{
			return;
		}
		currentFrame = 0;
	
		SetSprite();

		isPlaying = true;

	}

	public void Stop()
	{
		currentFrame = 0;

		isPlaying = false;
		target.sprite = null;
		

	}
	
	void SetSprite()
	{
		// A null entry leaves the previous sprite on screen for that frame's duration.
		if (spriteList[currentFrame] == null) 
		{
			return;
		}

		target.sprite = spriteList[currentFrame];
	}
	
	void Update()
	{
		if (Application.isPlaying && isPlaying)
		{
			mDelta += Time.deltaTime;
			
			float tf = 1f/(float)frame_rate;
			if (tf < mDelta)
			{
				mDelta = (tf > 0f) ? mDelta - tf : 0f;

				currentFrame ++;
				
				if (currentFrame >= spriteList.Count)
				{
					if (mode == ESpriteAnimationPlayMode.loop)
					{
						currentFrame = 0;
					}
					else
					{
						isPlaying = false;
						return;
					}
				}
				SetSprite();
			}
		}
	}
	
	internal void Sort ()
	{
		spriteList.Sort(delegate(Sprite spr1, Sprite spr2) { return spr1.name.CompareTo(spr2.name); });
	}
}
