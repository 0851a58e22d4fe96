/*
 * Shows the coins earned from a rewarded video; the boxed int "ad_rewardvideo_money1" replaces
 * &value in the localized text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


	public class EarnedVideoRewardDialog : DialogBase
	{
		
		public UILabel rewardLabel;

		public override EDialogType GetDialogType ()
		{
			return EDialogType.EarnedVideoRewardDialog;
		}

		public override void Init (Dictionary<string, object> parameters)
		{			
			int ad_rewardvideo_money1 = (int)parameters["ad_rewardvideo_money1"];
			rewardLabel.text = Localization.Get("TEXT_EARNED_REWARD_VIDEO").Replace("&value", ad_rewardvideo_money1.ToString());
		}

		public override bool OnBackPress ()
		{
			// The dialog hides itself and returns false, so DialogManager does not hide it a
			// second time.
			HideDialog();
			return false;
		}

	}
