/*
 * Drives one on-screen extra-symbol counter, whose symbol kind is chosen by extra_kind. On
 * SlotEventShowExtraSymbol with a matching kind, it raises that kind's flash event and runs a
 * short sequence: a flash flies from the reel symbol to this container, then the symbol gets the
 * custom frame and fades into the new symbol. Clicking the container opens the extra shop dialog
 * unless buttons are locked, and UpdateCounter shows the count.
 */
using System.Collections;
using System.Runtime;
using System.Collections.Generic;
using UnityEngine;

public class ExtraContainer : MonoBehaviour {
	public UI2DSprite sprite;
	public UILabel label;
	public Material material;
	[Space(5)]
	public GameObject castomFrame;

	private bool canPress = true;
	
	public ESymbolType extra_kind = ESymbolType.bonus;
	
	[Space(5)]
	public List<Sprite> flashSpriteList = new List<Sprite>();
	
	//===========================================================================================
	void Awake () {
		EventAggregator.AddListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
		EventAggregator.AddListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
		
		EventAggregator.AddListener(ESlotEvent.SlotEventShowExtraSymbol, ShowExtraSymbol);
	}
	
	//===========================================================================================
	void OnDestroy() {
		EventAggregator.RemoveListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowExtraSymbol, ShowExtraSymbol);
	}
	
	//---------------------------------------------------------------------------
	void ShowExtraSymbol(EventMessage mes) {
		MessageShowExtraSymbol mse = (MessageShowExtraSymbol)mes;
		// Every container receives every message, and only the one whose extra_kind name equals
		// mse.kind reacts, e.g. "scatter" for ESymbolType.scatter.
		if(mse.kind != extra_kind.ToString()) return;
		// Kinds not listed raise no flash event but still run the animation.
		switch(extra_kind) {
			case ESymbolType.wild: EventAggregator.CallEvent(ESlotEvent.SlotEventShowWildFlash, null); break;
			case ESymbolType.bonus: EventAggregator.CallEvent(ESlotEvent.SlotEventShowBonusFlash, null); break;
			case ESymbolType.scatter: EventAggregator.CallEvent(ESlotEvent.SlotEventShowScatterFlash, null); break;
		}
		
		
		StartCoroutine(AnimateFlash(mse));
		
		
	}
	
	//---------------------------------------------------------------------------
	IEnumerator AnimateFlash(MessageShowExtraSymbol mse) {
		// Timing: the flash starts at once, the frame is shown at 0.2 s and the symbol is replaced
		// at 0.3 s; the reel symbol is looked up again after each wait.
		CreateFlash(mse.reelX, mse.reelY);
		yield return new WaitForSeconds(0.2f);
		SlotGame.current.GetSymbolOnReel(mse.reelX, mse.reelY).ShowCastomFrame(castomFrame, 1.6f);
		yield return new WaitForSeconds(0.1f);
		
		SlotGame.current.GetSymbolOnReel(mse.reelX, mse.reelY).FadeReplaceSymbol(mse.symbol);
		
	}
	
	//-------------------------------------------------------------------
	private void CreateFlash(int x, int y) {
		// The flash is a child of this container's parent, so both ends are in that parent's local
		// space: the symbol's world position is converted with InverseTransformPoint, and the
		// target is this container's own local position.
		UIFlash flash = NGUITools.AddChild<UIFlash>(transform.parent.gameObject);
		
		flash.from = transform.parent.InverseTransformPoint(SlotGame.current.GetSymbolPosition(x, y));
		flash.to = transform.localPosition;
		flash.spriteList = flashSpriteList;
		flash.material = material;
	}
	
	//---------------------------------------------------------------------------
	void OnLockButtons(EventMessage mes) {
		// canPress only gates OnContainerClick; the flash animation runs regardless.
		canPress = false;
	}
	
	//---------------------------------------------------------------------------
	void OnUnlockButtons(EventMessage mes) {
		canPress = true;
	}
	
	#region NORMAL STUFF
	//===========================================================================================
	public void UpdateCounter(int count) {
		label.text = count.ToString();
	}
	
	//===========================================================================================
	public void OnContainerClick() {
		if(canPress) {
			 DialogManager.ShowDialog(EDialogType.ExtraShopDialog, null);
		}
	}
	#endregion
}
