using UnityEngine;

/// <summary>
/// The time left to the next daily bonus.
/// </summary>
public class TimerDailyBonus : MonoBehaviour
{
	public static string GetTimerStr()
	{
		return string.Empty;
	}
}
