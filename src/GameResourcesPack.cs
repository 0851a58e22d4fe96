/*
 * Asset pack for one slot game: symbols, sounds, dialog prefabs, reels, frames and match-3
 * sprites. Init hands its extra sprite animations to the shared SpriteVideoCache.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameResourcesPack : MonoBehaviour
{
		public int game_id;
		public string game_name;
		public List<SymbolInfo> symbols;

		public Vector2 bonusTextPosition;
		public Vector2 wildTextPosition;
		public Vector2 scatterTextPosition;

		[Header("Sounds")]
		public AudioClip buttonDefault;
		public AudioClip buttonSpin;
		public AudioClip buttonStop;
		public AudioClip buttonBet;
		public AudioClip buttonLine;
		public AudioClip windowOpen;
		public AudioClip windowClose;
		[Space(10)]
		public AudioClip reelRotation;
		public AudioClip reelAnticipation;
		public AudioClip reelSingleStop;
		[Space(10)]
		[Header("Wins")]
		public AudioClip win;
		public AudioClip bigWin;
		public AudioClip megaWin;
		public AudioClip scatters;
		[Space(10)]
		[Header("Double")]
		public AudioClip doubleWin;
		public AudioClip doubleLoose;
		[Header("Music")]
		public AudioClip backgroundNormal;
		public AudioClip backgroundFreeSpins;

		[Header("Dialogs")]
		public GameObject bigWinPrefab;
		public GameObject megaWinPrefab;
		public GameObject payTablePrefab;

		[Header("Reels")]
		public UIReel[] reelsContainer = new UIReel[0];

		[Header("Frames")]
		public FrameInfo[] frames = new FrameInfo [0];

		[Header("Match3 Items")]
		public Sprite mark_wild;
		public Sprite mark_scatter;
		public Sprite mark_1;
		public Sprite mark_2;
		public Sprite mark_3;
		public Sprite mark_4;

		public List<SpriteVideoData> extraAnimations = new List<SpriteVideoData>();

		public void Init()
		{
				foreach(SpriteVideoData spriteInfo in extraAnimations)
				{
						// Frames are sorted by name with string comparison, so playback order
						// follows the names: frame_01 comes before frame_02, but frame_10 comes
						// before frame_2.
						spriteInfo.spriteList.Sort((item1, item2) => { return item1.name.CompareTo(item2.name); });
						// The Contains check stops a repeated Init from adding the same animation
						// twice, though the sort still runs each time.
						if(!SpriteVideoCache.current.animations.Contains(spriteInfo))
								SpriteVideoCache.current.animations.Add(spriteInfo);
				}
		}
}
