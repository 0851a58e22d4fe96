/*
 * Runs a museum screen that shows one game exposition at a time, chosen from a scrolling strip of
 * items. Start fills each item from the game list, then selects the player's last opened game and
 * scrolls the strip to it. Item clicks raise a static event that the screen handles. The handler
 * loads the chosen game into whichever of two panels is off-screen and slides the two panels past
 * each other.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;
using System;

public class MuseumGameItem : MonoBehaviour
{
	internal string gameName = string.Empty;
	public int id;
	public UI2DSprite statusIcon;
	public bool isEnable;
	private bool isSelected;

	public static Action<int> onMuseumItemClick;

	/// <summary>
	/// A null info leaves the item disabled with its default icon, and only unlocked games get the
	/// unlocked sprite.
	/// </summary>
	public void Init(GameInfo info){
		if(info != null){
			isEnable = info.unlocked;
			gameName = info.name;

			if(isEnable){
				statusIcon.sprite2D = ScreenMuseum.current.unlockedSprite;
			}
		}
	}

	public void SetSelection(int id){
		if(isEnable){
			statusIcon.enabled = id == this.id;
		}
	}

	public void OnClick(){
		EventAggregator.CallEvent (ESlotEvent.SlotEventButtonClick, null);
		if (onMuseumItemClick != null)
			onMuseumItemClick (id);
	}
}

public class ScreenMuseum : ScreenBase {

	public static ScreenMuseum current;
	public List<MuseumGameItem> items = new List<MuseumGameItem>();

	public Sprite unlockedSprite;
	public Sprite lockedSprite;

	public MuseumExposition[] expositions;

	int current_game_id = -1;
	int current_exposition_id;

	[Space(10)]
	public UIScrollView scrollItems;

	public AudioClip scrollAudio;

	public GameObject selectedFrame;

	public override void OnAwake ()
	{
		current = this;

		// The event is static, so OnDestroy must remove this handler or a destroyed screen keeps
		// receiving clicks.
		MuseumGameItem.onMuseumItemClick += OnMuseumItemClick;

		Game.current.googleAnalytics.LogScreen("Museum");
	}


	void OnDestroy ()
	{
		MuseumGameItem.onMuseumItemClick -= OnMuseumItemClick;
	}


	// Use this for initialization
	void Start ()
	{
		foreach (MuseumGameItem item in items) {
			GameInfo info = Game.current.gameList.Find(g => g.id == item.id);
			item.Init(info);
		}

		// Ids here are one-based, so a last opened game of 2 selects id 3, which SetSelectionItem
		// turns back into list index 2.
		OnMuseumItemClick (Player.current.lastOpenedGame + 1);

		SetScrollItemsValue(Player.current.lastOpenedGame);

		Transition.Set(false);
	}

	void OnMuseumItemClick(int id)
	{
		// Clamping keeps out-of-range ids on an end item, so with 8 items an id of 12 becomes 8;
		// reselecting the current id does nothing.
		id = Mathf.Clamp(id, 1, items.Count);

		if(current_game_id == id){
			return;
		}

		// The panel at current_exposition_id is the one on screen, and the other panel receives
		// the next game.
		MuseumExposition nextExposition = expositions[GetNextExpositionId()];
		MuseumExposition prevExposition = expositions[current_exposition_id];

		// The first call, made from Start, loads the game into the visible panel with no slide.
		if(current_game_id == -1){
			prevExposition.LoadGame(id);
			current_game_id = id;
			SetSelectionItem(id);
			return;
		}

		nextExposition.LoadGame(id);

		// A higher id brings the new panel in from x 1280 while the old one leaves to -1280. A
		// lower id mirrors this, and both slides take 0.4 seconds.
		if(id > current_game_id){
			TweenPosition toPos = TweenPosition.Begin(nextExposition.gameObject, 0.4f, new Vector2(0, -40));
			toPos.from = new Vector2(1280, -40);
			TweenPosition fromPos = TweenPosition.Begin(prevExposition.gameObject, 0.4f, new Vector2(-1280, -40));
			fromPos.from = new Vector2(0, -40);
		}
		else{
			TweenPosition toPos = TweenPosition.Begin(nextExposition.gameObject, 0.4f, new Vector2(0, -40));
			toPos.from = new Vector2(-1280, -40);
			TweenPosition fromPos = TweenPosition.Begin(prevExposition.gameObject, 0.4f, new Vector2(1280, -40));
			fromPos.from = new Vector2(0, -40);
		}

		current_game_id = id;
		current_exposition_id = GetNextExpositionId();

		SetSelectionItem(id);

		GameSound.PlayFX(scrollAudio, false, true);
	}

	public void SetSelectionItem(int id)
	{
		// Converts the one-based id to a clamped list index, so id 1 gives index 0, then
		// highlights and frames that item.
		id = Mathf.Clamp(id -= 1, 0, items.Count - 1);

		foreach (MuseumGameItem item in items) {
			if(item.isEnable){
				item.SetSelection(items[id].id);
			}
		}

		TweenPosition.Begin(selectedFrame.gameObject, 0.5f, items[id].transform.localPosition);
	}

	int GetNextExpositionId()
	{
		if(current_exposition_id == 0){
			return 1;
		}
		return 0;
	}

	public void OnNextClick()
	{
		float destPos = scrollItems.transform.localPosition.x;
		// Each press moves the strip 810 further left, but not past -2082; OnPrevClick mirrors
		// this, stopping at 95. A SpringPanel is added on first use.
		destPos = Mathf.Max(destPos - 810, -2082);

		SpringPanel sp = scrollItems.GetComponent<SpringPanel>();
		if(sp == null){
			sp = scrollItems.gameObject.AddComponent<SpringPanel>();
		}

		sp.target = new Vector3(destPos, 0, 0);
		sp.enabled = true;
	}

	public void OnPrevClick()
	{
		float destPos = scrollItems.transform.localPosition.x;
		destPos = Mathf.Min(destPos + 810, 95);

		SpringPanel sp = scrollItems.GetComponent<SpringPanel>();
		if(sp == null){
			sp = scrollItems.gameObject.AddComponent<SpringPanel>();
		}

		sp.target = new Vector3(destPos, 0, 0);
		sp.enabled = true;
	}

	void SetScrollItemsValue(int id)
	{
		// Index 3 gives 95 - 810 = -715; large indexes stop at -2082.
		float destPos = 95 - 270 * id;
		destPos = Mathf.Max(destPos, -2082);
		SpringPanel sp = scrollItems.GetComponent<SpringPanel>();
		if(sp == null){
			sp = scrollItems.gameObject.AddComponent<SpringPanel>();
		}

		sp.target = new Vector3(destPos, 0, 0);
		sp.enabled = true;
	}

	public void OnLobbyClick()
	{
		Transition.Set(true);
		SceneManager.LoadScene("lobby");
	}

	public override void OnBackPress ()
	{
		Transition.Set(true);
		SceneManager.LoadScene("lobby");
	}
}
