/*
 * Drives shared sprite animations for many SpriteRenderers from one coroutine at 12 frames per
 * second, reached through the static current instance set in Awake. Each requested animation type
 * gets one SpriteVideoData entry in animatedNow. Every tick advances each entry, so all renderers
 * of one type show the same frame. The skip-win-animation event stops the coroutine and forgets
 * every entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpriteVideoCache : MonoBehaviour
{
	public static SpriteVideoCache current;

	public List<SpriteVideoData>    animations = new List<SpriteVideoData>();
	public Dictionary<EAnimationType, SpriteVideoData> animatedNow = new Dictionary<EAnimationType, SpriteVideoData>();

	private bool    isPlaying = false;

	void Awake()
	{
		current = this;

		EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, OnSkipAnimations);

	}

	void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, OnSkipAnimations);

	}

	/// <summary>
	/// Needs an instance that has run Awake. The first request for a type takes the first entry in
	/// animations with that type. Without such an entry, the renderer is left as it is.
	/// </summary>
	public static void AnimateImage(EAnimationType type, SpriteRenderer animatedImage)
	{
		if (!current.animatedNow.ContainsKey(type))
		{
			SpriteVideoData data = current.animations.Find(a => a.animationType == type);
			if (data == null)
			{
				return;
			}
			current.animatedNow.Add(type, data);
		}

		current.animatedNow[type].Add2DSprite(animatedImage);

		// StartCoroutine runs Play up to its first yield at once, so isPlaying is already true and
		// later requests do not start a second coroutine.
		if (!current.isPlaying)
		{
			current.StartCoroutine("Play");
		}
	}
		
	public static void StopAnimate(EAnimationType type, SpriteRenderer animatedImage)
	{
		// The type's entry stays in animatedNow even with no renderers left, and the removed
		// renderer keeps whatever frame it last showed.
		if (current.animatedNow.ContainsKey(type))
		{
			current.animatedNow[type].Remove2DSprite(animatedImage);
		}
	}

	IEnumerator Play()
	{
		isPlaying = true;

		while (isPlaying)
		{
			UpdateSprites();

			yield return new WaitForSeconds(1f/12f);
		}
	}

	void UpdateSprites()
	{
		foreach (var a in animatedNow)
		{
			a.Value.UpdateSprites();
		}
	}

	private void OnSkipAnimations(EventMessage mes)
	{
		isPlaying = false;

		StopCoroutine("Play");

		foreach (var a in animatedNow)
		{
			a.Value.Reset();
		}

		animatedNow.Clear();


	}
}

[System.Serializable]
public class SpriteVideoData
{
	public int id;
	public string name;

    internal Material animatedMaterial;

    public EAnimationType animationType;
	public List<Sprite>                 spriteList = new List<Sprite>();
	public List<SpriteRenderer>    sprites = new List<SpriteRenderer>();

	private int currentFrame = 0;

	public void Add2DSprite(SpriteRenderer image)
	{
		if (!sprites.Contains(image))
		{
			sprites.Add(image);
		}
	}
	
	public void Remove2DSprite(SpriteRenderer image)
	{
		if (sprites.Contains(image))
		{
			sprites.Remove(image);
		}
	}

	public void Reset()
	{
		// Renderers are dropped without restoring their sprites, and the shared frame counter
		// restarts at 0 for the next use.
		sprites.Clear();
		currentFrame = 0;
	}

	public void UpdateSprites()
	{
		foreach (var a in sprites)
		{
			if (a == null)
			{
				continue;
			}

			if (!a.enabled)
			{
				continue;
			}

			// Every renderer reads one shared counter, so a renderer added mid-cycle joins at the
			// current frame. An enabled renderer with an empty spriteList makes this index throw.
			a.sprite = spriteList[currentFrame];

		}

		currentFrame ++;
		if (currentFrame >= spriteList.Count)
		{
			currentFrame = 0;
		}
	}
}
