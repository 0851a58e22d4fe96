/*
 * Presents other games either as one randomly chosen item or as a scrollable list, depending on
 * whether parameters hold singlelist or gameslist. The list view pages sideways in steps of 880
 * units, clamped between 0 and maxOffset, by springing the scroll panel to the new offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtherGamesDialog : DialogBase {
	[Space(10)]
	public GameObject DialogSingle;
	public OtherGamesDialogItem singleItem;
	
	[Space(10)]
	public GameObject DialogList;
	public OtherGamesDialogItem blankItem;
	public UIScrollView scroll;
	
	private int contentWidth = 0;
	private int maxOffset = 0;

	public override EDialogType GetDialogType () {
		return EDialogType.OtherGameDialog;
	}

	public override void Init (Dictionary<string, object> parameters) {
		if(parameters.ContainsKey("singlelist")) {
			DialogSingle.SetActive(true);
			DialogList.SetActive(false);
			
			List<OtherGamesInfo> info = (List<OtherGamesInfo>)parameters["singlelist"];
			InitSingle(info);
		}
		else {
			DialogSingle.SetActive(false);
			DialogList.SetActive(true);
			
			List<OtherGamesInfo> infoList = (List<OtherGamesInfo>)parameters["gameslist"];
			InitList(infoList);
		}
	}
	
	private void InitSingle(List<OtherGamesInfo> info) {
		// Random.Range with int bounds excludes the max, so the index stays in range; with an empty
		// list the item is hidden.
		int id = Random.Range(0, info.Count);
		singleItem.gameObject.SetActive(info.Count > 0);
		if(info.Count > 0) singleItem.Init(info[id]);
	}
	
	private void InitList(List<OtherGamesInfo> infoList) {
		foreach (OtherGamesInfo info in infoList) {
			// Clones the template item under the same parent for each entry; the template itself
			// is hidden afterwards.
			OtherGamesDialogItem newItem = Instantiate(blankItem);
			
			newItem.transform.SetParent(blankItem.transform.parent);
			newItem.transform.localScale = Vector3.one;
			
			newItem.Init(info);
		}
		
		blankItem.gameObject.SetActive(false);
		// Items sit two per column at 190 units; for example 11 items give ceil(5.5) = 6 columns,
		// 1140 wide, so maxOffset is 1140 - 880 = 260.
		this.contentWidth = Mathf.CeilToInt(infoList.Count / 2f) * 190;
		this.maxOffset = contentWidth - 880;
	}
	
	public void OnPrevListClick() {
		float offset = (scroll.panel.clipOffset.x);
		// A negative maxOffset means the content fits the view, so paging is skipped.
		if(offset < 0 || maxOffset < 0) return;
		
		// With maxOffset 260, starting from 260 gives 260 - 880, which clamps back to 0.
		float newOffset = Mathf.Clamp(offset - 880, 0, maxOffset);
		BeginSpring(newOffset);
	}
	
	public void OnNextListClick() {
		float offset = (scroll.panel.clipOffset.x);
		if(offset > maxOffset || maxOffset < 0) return;
		
		// From offset 0 with maxOffset 260, 0 + 880 clamps to 260.
		float newOffset = Mathf.Clamp(offset + 880, 0, maxOffset);
		BeginSpring(newOffset);
	}
	
	void RecalcOffsetTest() {
		// Counts only active items, so the hidden template is left out of the width.
		OtherGamesDialogItem[] list = scroll.GetComponentsInChildren<OtherGamesDialogItem>();
		this.contentWidth = Mathf.CeilToInt(list.Length / 2f) * 190;
		this.maxOffset = contentWidth - 880;
	}
	
	private void BeginSpring(float targetX) {
		SpringPanel spring = scroll.GetComponent<SpringPanel>();
		spring.target = new Vector3(-targetX, 0);
		// Enabling SpringPanel starts the move toward the target just set.
		spring.enabled = true;
	}

	public override bool OnBackPress () {
		HideDialog();
		return false;
	}
}
