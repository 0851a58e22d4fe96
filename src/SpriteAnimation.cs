/*
 * Flips a UI2DSprite through a list of sprites at frame_rate frames per second, either looping or
 * stopping on the last frame. Update accumulates elapsed time and advances at most one frame per
 * call, keeping the remainder, so timing is not lost but several overdue frames are never skipped
 * at once. Frames advance only while the application is playing. In the editor, setting playNow
 * sorts the list by name and shows frame 0 through Play.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SpriteAnimation : MonoBehaviour
{
	public  List<Sprite>    spriteList = new List<Sprite>();
	public  ESpriteAnimationPlayMode mode = ESpriteAnimationPlayMode.loop;
	public  bool            playOnStart = true;

	public  int frame_rate = 12;
	public  UI2DSprite      target;
	public  int     currentFrame = 0;
	public  bool    playNow = false;
	public  bool    sortNow = false;
	public  bool    isPlaying = false;
	
	private float mDelta = 0;

	void Awake()
	{

		if (target == null) target = GetComponent<UI2DSprite>();

		isPlaying = false;

		if (sortOnAwake)
		{
			Sort();
		}
	}

	void Start ()
	{

		if (spriteList.Count > 0)
		{
			if (playOnStart)
			{
				SetSprite();
				isPlaying = true;
			}
		}
	}


	public void Play()
	{
		if (target.isActiveAndEnabled == false)
		{
			return;
		}

		currentFrame = 0;
		SetSprite();

		isPlaying = true;

	}


	public void Stop()
	{
		isPlaying = false;

	}
	
	public  bool    sortOnAwake = false;
	
	void SetSprite()
	{
		if (spriteList[currentFrame] == null) 
		{
			return;
		}
		target.sprite2D = spriteList[currentFrame];
		Vector2 pivot = spriteList[currentFrame].pivot;
		pivot.x /= spriteList[currentFrame].rect.width;
		pivot.y /= spriteList[currentFrame].rect.height;

		target.MakePixelPerfect();
	}

	void Update()
	{
		if (Application.isPlaying && isPlaying)
		{
			mDelta += Time.deltaTime;
			
			// With frame_rate 12, tf is about 0.083 s; with frame_rate 0 it is infinity, so no
			// frame ever advances.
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
		if (Application.isEditor && playNow)
		{
			spriteList.Sort(delegate(Sprite spr1, Sprite spr2) { return spr1.name.CompareTo(spr2.name); });
			Play();
			playNow = false;
		}
	}

	
	void Sort ()
	{
		// Culture-aware string comparison goes character by character, so frame10 sorts before
		// frame2.
		spriteList.Sort(delegate(Sprite spr1, Sprite spr2) { return spr1.name.CompareTo(spr2.name); });
	}
}
