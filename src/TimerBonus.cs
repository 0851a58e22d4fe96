using UnityEngine;

/// <summary>
/// The time left to the next bonus.
/// </summary>
public class TimerBonus : MonoBehaviour
{
	public static string GetTimerStr()
	{
		return string.Empty;
	}
}
