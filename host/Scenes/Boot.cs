// The boot scene: what the editor's first scene holds, the objects kept across scenes.
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class GameHost
{
	static void RegisterScenes()
	{
		Engine.RegisterScene("boot", BuildBoot);
		Engine.RegisterScene("lobby", BuildLobby);
		Engine.RegisterScene("slot", BuildSlot);
		Engine.RegisterScene("museum", BuildMuseum);
	}

	static void BuildBoot()
	{
		// Game first: its Awake creates the EventAggregator that the others register with.
		Engine.Create<Game>("Game");
		Engine.Create<GameServer>("GameServer").domain = ServerUrl;
		Engine.Create<DialogManager>("DialogManager");
		Engine.Create<Transition>("Transition").anim.spriteList.Add(new Sprite());
		// The background music (a looping placeholder clip) plays in the lobby and the museum.
		SoundBackground music = Engine.Create("Music", null, typeof(AudioSource), typeof(SoundBackground)).GetComponent<SoundBackground>();
		music.levelsForPlay.AddRange(new[] { "lobby", "museum" });
		music.GetComponent<AudioSource>().clip = new AudioClip { name = "music" };
		music.GetComponent<AudioSource>().loop = true;
		Engine.Create<SpriteVideoCache>("SpriteVideoCache");
		Engine.Create<LinesTexturesCache>("LinesTexturesCache");
		Engine.Create<OtherGamesController>("OtherGamesController");
		Engine.Create<FacebookManager>("FacebookManager");
	}
}
