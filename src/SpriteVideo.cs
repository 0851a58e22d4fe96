/*
 * Advances currentFrame through spriteList every 1/12 s in a coroutine named Go, wrapping to 0
 * past the last entry. SetSprite has an empty body, so nothing visible changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpriteVideo : MonoBehaviour
{
	public  int     currentFrame = 0;
	public List<Sprite>    spriteList = new List<Sprite>();

	public void Play()
	{
		SetSprite();

		StartCoroutine("Go");
	}

	public void Stop()
	{
		StopCoroutine("Go");
	}
		
	IEnumerator Go()
	{
		while (gameObject)
		{
			yield return new WaitForSeconds(1f/12f);

			currentFrame ++;
			
			if (currentFrame >= spriteList.Count)
			{
				currentFrame = 0;
			}
			
			SetSprite();
		}
		
	}

	void SetSprite()
	{
	}
}
