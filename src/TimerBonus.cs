using UnityEngine;

/// <summary>
/// The time left to the next bonus, counted down from the last bonus info.
/// </summary>
public class TimerBonus : MonoBehaviour
{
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
		finishTime = Time.realtimeSinceStartup + ((MessageBonusInfo)mes).bonusTimer;
	}

	public static int TimeLeft()
	{
		return Mathf.Max(0, Mathf.CeilToInt(finishTime - Time.realtimeSinceStartup));
	}

	public static string GetTimerStr()
	{
		return TimerDailyBonus.Format(TimeLeft());
	}
}
