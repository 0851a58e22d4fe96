using System;

/// <summary>
/// The house interstitial ad.
/// </summary>
public class SeldatraInterstitialDialog : DialogBase
{
	public static Action onInterstitialClosed;
	public static Action onInterstitialLoadFiled;
	public static Action onInterstitialShow;

	public override EDialogType GetDialogType()
	{
		return EDialogType.SeldatraInterstitialDialog;
	}
}
