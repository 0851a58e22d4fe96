/*
 * Animates a SpriteRenderer with a coroutine that waits 1/frame_rate seconds between frames,
 * instead of accumulating time in Update. The coroutine is started and stopped by its string name,
 * and isPlaying tracks whether it is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SpriteRendererAnimation : MonoBehaviour
{
	public  List<Sprite>    spriteList = new List<Sprite>();
	public  ESpriteAnimationPlayMode mode = ESpriteAnimationPlayMode.loop;
	public  bool            playOnStart = true;

	public  int frame_rate = 12;
	public  SpriteRenderer      target;
	public  int     currentFrame = 0;
	public  bool    playNow = false;
	public  bool    sortNow = false;
	public  bool    isPlaying = false;

	void Awake()
	{
		if (target == null) target = GetComponent<SpriteRenderer>();
	}

	void Start ()
	{
		if (spriteList.Count > 0)
		{
			if (playOnStart)
			{
				SetSprite();
				StartCoroutine("Go");
			}
		}
	}

	public void Play()
	{
		if (!target.enabled)
		{
			return;
		}
		currentFrame = 0;
		SetSprite();

		// Guarding on isPlaying keeps a second coroutine from stepping frames twice as fast; a
		// running animation simply rewinds to frame 0.
		if (!isPlaying)
		{
			StartCoroutine("Go");
		}
	}

	public void Stop()
	{
		StopCoroutine("Go");
		// StopCoroutine ends Go before it reaches its final assignment, so the flag must be
		// cleared here.
		isPlaying = false;
	}
		
	IEnumerator Go()
	{
		isPlaying = true;
		while (gameObject)
		{
			yield return new WaitForSeconds(1f/frame_rate);
			
			currentFrame ++;
			
			if (currentFrame >= spriteList.Count)
			{
				if (mode == ESpriteAnimationPlayMode.loop)
				{
					currentFrame = 0;
				}
				else
				{
					break;
				}
			}

			SetSprite();
		}
		isPlaying = false;

	}
	
	void SetSprite()
	{
		if (spriteList[currentFrame] == null) 
		{
			return;
		}
		target.sprite = spriteList[currentFrame];
	}
}
