/*
 * Holds a boost-multiplier result: with total_win 300 and multiplier 3, base_win is 100 and
 * win_diff is 200.
 */
using UnityEngine;

public class MessageShowBoostMultiplier : EventMessage {
	public float win;
    public float base_win;
    public int multiplier;
    public float win_diff;

	
	public MessageShowBoostMultiplier(JSON json, float total_win) {
		JSON options_json = json.ToJSON("options");
        win = total_win;
        multiplier = options_json.ToInt("multiplier");
        // A zero multiplier makes this float division non-finite instead of throwing.
        base_win = win / multiplier;
        win_diff = win - base_win;
	}
}
