// The JSON reader on the replies the game parses, the EventAggregator queue run on the engine's frames, and a sprite animation.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests
{
	[Fact]
	public void JsonReadsRepliesAsTheGameParsesThem()
	{
		JSON reply = new JSON("{\"win\":{\"list\":[{\"pos\":[[0],[1,2],[]]}]},\"player\":{\"money1\":1234.5,\"experience\":9000000000,\"level\":3}}");

		// Arrays of arrays must come back with their shape kept, including the empty last one.
		int[][] pos = reply.ToJSON("win").ToArray<JSON>("list")[0].ToArray<int[]>("pos");
		Assert.Equal(new[] { new[] { 0 }, new[] { 1, 2 }, new int[0] }, pos);

		JSON player = reply.ToJSON("player");
		Assert.Equal(1234.5f, player.ToFloat("money1"));
		// 9000000000 is above int's maximum of 2147483647, so experience has to be read with
		// ToLong.
		Assert.Equal(9000000000L, player.ToLong("experience"));

		// Missing keys give defaults, and a missing object reads as an empty one.
		Assert.Equal(0, player.ToInt("nothing"));
		Assert.Null(player.ToString("nothing"));
		Assert.Empty(reply.ToArray<JSON>("nothing"));
		Assert.Empty(reply.ToJSON("nothing").fields);

		// Serializing, parsing and serializing again must give the same text.
		Assert.Equal(reply.serialized, new JSON(reply.serialized).serialized);
	}

	/// <summary>
	/// Records each event with Mathf.RoundToInt(Time.time * 30), so one second of delay shows as 30
	/// more.
	/// </summary>
	static List<string> StartQueue(params (ESlotEvent e, float time)[] events)
	{
		Engine.Reset();
		Engine.LogWriter = null;
		EventAggregator.InitEventAggregator();
		Engine.Frame();
		List<string> seen = new List<string>();
		foreach (var ev in events)
		{
			ESlotEvent e = ev.e;
			EventAggregator.AddListener(e, m => seen.Add(e + "@" + Mathf.RoundToInt(Time.time * 30)));
			EventAggregator.AddEventToQueue(e, null, ev.time);
		}
		EventAggregator.ExecuteQueue();
		return seen;
	}

	[Fact]
	public void QueueRunsInOrderWithEachEventsDelay()
	{
		List<string> seen = StartQueue((ESlotEvent.SlotEventWin, 1f), (ESlotEvent.SlotEventBigWin, 0.5f), (ESlotEvent.SlotEventMegaWin, 0f));
		Engine.Run(3);
		// Each event's delay runs after it fires and before the next one: Win at 1, then 1 s later
		// BigWin at 31, then 0.5 s later MegaWin at 46.
		Assert.Equal(new[] { "SlotEventWin@1", "SlotEventBigWin@31", "SlotEventMegaWin@46" }, seen);
		Assert.False(EventAggregator.current.queueIsRuning);
	}

	[Fact]
	public void QueueWaitsWhilePausedUntilResumed()
	{
		List<string> seen = StartQueue((ESlotEvent.SlotEventWin, 0f), (ESlotEvent.QueueEventPause, 0f), (ESlotEvent.SlotEventBigWin, 0f));
		Engine.Run(2);
		Assert.Equal(new[] { "SlotEventWin", "QueueEventPause" }, seen.ConvertAll(s => s.Split('@')[0]));
		EventAggregator.CallEvent(ESlotEvent.QueueEventResume);
		Engine.Run(1);
		Assert.Equal("SlotEventBigWin", seen[2].Split('@')[0]);
	}

	[Fact]
	public void QueueRepeatsTheLoopUntilAListenerEndsIt()
	{
		List<string> seen = StartQueue((ESlotEvent.SlotEventWin, 0f), (ESlotEvent.QueueEventStartLoop, 0f), (ESlotEvent.SlotEventBigWin, 0.1f), (ESlotEvent.QueueEventFinishLoop, 0f));
		Engine.Run(1);
		int loops = seen.FindAll(s => s.StartsWith("SlotEventBigWin")).Count;
		// With a 0.1 s delay inside the loop, one second of frames must repeat BigWin more than
		// three times.
		Assert.True(loops > 3, string.Join(",", seen));
		Assert.True(EventAggregator.current.queueIsRuning);
		EventAggregator.ClearQueue();
		Engine.Run(1);
		Assert.False(EventAggregator.current.queueIsRuning);
		// After ClearQueue the count must not grow, so the loop has really ended.
		Assert.Equal(loops, seen.FindAll(s => s.StartsWith("SlotEventBigWin")).Count);
	}

	[Fact]
	public void SpriteAnimationPlaysAgainAfterStop()
	{
		Engine.Reset();
		Engine.LogWriter = null;
		GameObject go = new GameObject("anim");
		go.AddComponent<SpriteRenderer>();
		SpriteRendererAnimation anim = go.AddComponent<SpriteRendererAnimation>();
		anim.spriteList.AddRange(new[] { new Sprite(), new Sprite(), new Sprite() });
		Engine.Run(0.1f);
		anim.Stop();
		anim.Play();
		Engine.Run(0.1f);
		// Play after Stop must advance the frames again, reaching frame 1 within 0.1 s.
		Assert.Equal(1, anim.currentFrame);
	}
}
