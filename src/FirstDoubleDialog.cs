/*
 * Fades in a tap hint after a half-second delay and closes on the next double-click event, which
 * it listens for from Init onward; back press does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class FirstDoubleDialog : DialogBase {
	public UI2DSprite spritetap;
	
	public override EDialogType GetDialogType() {
		return EDialogType.FirstDoubleDialog;
	}

	public override void Init(Dictionary<string, object> parameters){
		spritetap.alpha = 0;
		EventAggregator.AddListener(ESlotEvent.SlotEventOnDoubleClick, OnDoubleClick);
	}

	void Start(){
		TweenAlpha alp = TweenAlpha.Begin( spritetap.gameObject, 0.5f, 1f );
		alp.delay = 0.5f;
	}

	void OnDoubleClick( EventMessage mes ){
		// Unsubscribing first keeps a later double-click from calling HideDialog again.
		EventAggregator.RemoveListener( ESlotEvent.SlotEventOnDoubleClick, OnDoubleClick);
		HideDialog();
	}
	
	public override bool OnBackPress(){
		return false;
	}

	public override void HideDialog(){
		TweenAlpha.Begin(spritetap.gameObject, 0.2f, 0f);
		base.HideDialog ();
	}
}
