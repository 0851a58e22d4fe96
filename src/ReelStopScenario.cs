/*
 * Holds one reel's stop settings: stop delay, deceleration values, and bounce timing and pixel
 * offset. The constructor copies them from SlotGame.CurrentSpinMode for the given reel, so the
 * field defaults are replaced at once. The byStopButton flag picks which of two stored bounce
 * pairs, normal or stop-button, is exposed through bounceDuration and bounceImpositionPxl.
 */
using UnityEngine;

public class ReelStopScenario
{
	public float spinStopDelay;
	public float addTimeRotation;
	public float reelSpeed;
	
	private bool m_byStopButton;
	
	public bool byStopButton
	{
		get
		{
			return m_byStopButton;
		}
		
		// Assigning the flag swaps the active bounce pair immediately: false gives the normal
		// pair, true gives the stop-button pair.
		set
		{
			m_byStopButton = value;
			bounceDuration = (!value)? bounceNormDuration : bounceStopDuration;
			bounceImpositionPxl = (!value)? bounceNormImpositionPxl : bounceStopImpositionPxl;
		}
	} 
	
	public bool anticipationActive;
		
	public bool stopReel = true;
	
	public float spinStopDeceleration = 0.1f;
	public float spinDecelerationRatio = 0.1f;
	
	public float bounceDuration = 0.2f;
	public float bounceImpositionPxl = 40.0f;
	
	private float bounceNormDuration = 0.2f;
	private float bounceNormImpositionPxl = 40.0f;
	
	private float bounceStopDuration = 0.2f;
	private float bounceStopImpositionPxl = 40.0f;
	
	public int[] activateSymbols = new int[0];
	
	public bool canUseStopSingleSound = true;
	
	public ReelStopScenario(int reel_id)
	{
		ResetAnticipition(reel_id);
	}
	
	/// <summary>
	/// Sets both stored durations but does not change bounceDuration itself. The new value takes
	/// effect only at the next byStopButton assignment.
	/// </summary>
	public void SetBounceDuration(float dur)
	{
		bounceStopDuration = bounceNormDuration = dur;
	}
	
	public void SetBounceImpositionPxl(float pxl)
	{
		bounceStopImpositionPxl = bounceNormImpositionPxl = pxl;
	}
	
	/// <summary>
	/// reel_id must be a valid index into spinStopDelay. The current byStopButton choice is kept
	/// when the active pair is rebuilt.
	/// </summary>
	public void ResetAnticipition(int reel_id)
	{
		bounceNormDuration = SlotGame.CurrentSpinMode.bounceDuration;
		bounceNormImpositionPxl = SlotGame.CurrentSpinMode.bounceImpositionPxl;
		
		bounceStopDuration = SlotGame.CurrentSpinMode.bounceStopDuration;
		bounceStopImpositionPxl = SlotGame.CurrentSpinMode.bounceStopImpositionPxl;
		
		spinStopDeceleration = SlotGame.CurrentSpinMode.spinStopDeceleration;
		spinDecelerationRatio = SlotGame.CurrentSpinMode.spinDecelerationRatio;
		
		spinStopDelay = SlotGame.CurrentSpinMode.spinStopDelay[reel_id];
		
		bounceDuration = (!m_byStopButton) ? bounceNormDuration : bounceStopDuration;
		bounceImpositionPxl = (!m_byStopButton)? bounceNormImpositionPxl : bounceStopImpositionPxl;
	}
}
