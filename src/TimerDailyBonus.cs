using UnityEngine;

/// <summary>
/// The time left to the next daily bonus and the prize of the day, from the last bonus info.
/// </summary>
public class TimerDailyBonus : MonoBehaviour
{
	public static WheelPrize prize = new WheelPrize();
	static float finishTime;

	void Awake()
	{
		EventAggregator.AddListener(ESlotEvent.SlotEventOnGetBonusInfo, OnGetBonusInfo);
	}

	void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.SlotEventOnGetBonusInfo, OnGetBonusInfo);
	}

	void OnGetBonusInfo(EventMessage mes)
	{
		MessageBonusInfo info = (MessageBonusInfo)mes;
		finishTime = Time.realtimeSinceStartup + info.dailyBonusTimer;
		prize = new WheelPrize { count = info.dailyBonus_count, prizeType = info.dailyBonus_type };
	}

	public static int TimeLeft()
	{
		return Mathf.Max(0, Mathf.CeilToInt(finishTime - Time.realtimeSinceStartup));
	}

	public static string GetTimerStr()
	{
		return Format(TimeLeft());
	}

	/// <summary>
	/// Seconds as hh:mm:ss.
	/// </summary>
	public static string Format(int seconds)
	{
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}
}
