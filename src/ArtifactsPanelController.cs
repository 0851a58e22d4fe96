/*
 * Shows a slide-out panel with four artifact pictures for the current game, loaded from an asset
 * bundle in streaming assets. When slot resources load, Init hides the four indicators, works out
 * how many artifacts are earned and starts the LoadMuseumGamePack coroutine. Once the bundle
 * loads, UpdateArt puts all four sprites on the shadows and fills only the earned artifacts, and
 * later SlotEventShowArtefact events refill them. The open button toggles Show and Hide, each
 * starting a position tween whose finish callback clears inProcess and, after a hide, notifies the
 * panel group and deactivates content. Global lock and unlock events disable or enable the open
 * button, and the skip-win-animation event closes an open panel.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class ArtifactsPanelController : MonoBehaviour {
	public static ArtifactsPanelController current;
	
	public UI2DSprite[] indicators;
	public UI2DSprite[] artifacts;
	public UI2DSprite[] shadows;
	
	[Space(5)]
	public GameObject panel;
	public GameObject content;
	/// <summary>
	/// inProcess is set by each open-button click and cleared only by OnFinishVisibleProcess, so
	/// clicks are ignored while a tween runs.
	/// </summary>
	private bool isVisible, inProcess;
	/// <summary>
	/// Both positions are replaced in Start from the panel's placed position, so these initial
	/// values apply only before Start.
	/// </summary>
	private Vector2 visiblePosition = new Vector2(-6, 6);
	private Vector2 hidePosition = new Vector2(-310, 6);
	
	[Space(5)]
	public Transform parentTransform;
	public UIButton openButton;
	public GameObject closeButton;
	private GamePanelGroup group;

	private bool canCloseByButton = true;
	
	/// <summary>
	/// Kept so OnDestroy can unload the bundle together with the assets loaded from it.
	/// </summary>
	private AssetBundle bundle;
	internal MuseumGamePack museumGamePack;
	/// <summary>
	/// Number of artifacts earned for the current game, from 0 to 4, set by CheckArtifactCount.
	/// </summary>
	int artifacts_count;
	public AudioClip panelSound;
	
	//===========================================================================================
	void Awake () {
		current = this;
		
		closeButton.SetActive(false);
		
		
		// Content starts inactive; Show activates it and a finished hide tween deactivates it
		// again.
		content.SetActive(false);
		
		EventAggregator.AddListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
		EventAggregator.AddListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
		EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, ForceHide);
		// Init runs on this event rather than in Awake, so loading waits until slot resources are
		// reported loaded.
		EventAggregator.AddListener(ESlotEvent.SlotEventOnSlotResourcesLoaded, Init);
		
		EventAggregator.AddListener(ESlotEvent.SlotEventShowArtefact, UpdateArt);
	}
	
	//===========================================================================================
	void OnDestroy() {
		EventAggregator.RemoveListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, ForceHide);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventOnSlotResourcesLoaded, Init);
		
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowArtefact, UpdateArt);
		
		museumGamePack = null;
		// Unload(true) also destroys objects loaded from the bundle, so museumGamePack is cleared
		// before it; the check covers a load that failed or has not finished.
		if(bundle != null) {
			bundle.Unload(true);
		}
	}
	
	//=============================================================================================
	private void Init(EventMessage mes) {
		// Indicators are reset on each load because UpdateArt only ever switches them on.
		indicators[0].gameObject.SetActive(false);
		indicators[1].gameObject.SetActive(false);
		indicators[2].gameObject.SetActive(false);
		indicators[3].gameObject.SetActive(false);
		CheckArtifactCount();
		
		StartCoroutine(LoadMuseumGamePack(Game.current.currentGame.game_id));
	}
	
	//=============================================================================================
	private void CheckArtifactCount()
	{
		int game_id = Game.current.currentGame.game_id;
		// A game whose id is at or below Player.current.lastOpenedGame counts as complete and
		// shows all four artifacts; otherwise the count is artefacts_level modulo 4, e.g. level 6
		// gives 2 and level 8 gives 0.
		if(game_id < Player.current.lastOpenedGame  + 1) {
			artifacts_count = 4;
		} else {
			artifacts_count = Player.current.artefacts_level % 4;
		}
	}
	
	//============================================================================================
	public void UpdateArt(EventMessage mes) 
	{
		// Events that arrive before the bundle has loaded are dropped; LoadMuseumGamePack calls
		// this again once the pack exists.
		if(museumGamePack  == null) return;
		CheckArtifactCount();
		
		// All four shadows get their sprites regardless of progress, while artifacts and
		// indicators are filled only up to artifacts_count.
		SetAndOptimazeSize(shadows[0], museumGamePack.artifact1.sprite2D);
		SetAndOptimazeSize(shadows[1], museumGamePack.artifact2.sprite2D);
		SetAndOptimazeSize(shadows[2], museumGamePack.artifact3.sprite2D);
		SetAndOptimazeSize(shadows[3], museumGamePack.artifact4.sprite2D);
		
		// The checks are cumulative: a count of 2 fills artifacts 0 and 1 and turns on their
		// indicators, leaving slots 2 and 3 as they were.
		if(artifacts_count >= 1) {
			SetAndOptimazeSize(artifacts[0], museumGamePack.artifact1.sprite2D);
			indicators[0].gameObject.SetActive(true);
		}
		if(artifacts_count >= 2) {
			SetAndOptimazeSize(artifacts[1], museumGamePack.artifact2.sprite2D);
			indicators[1].gameObject.SetActive(true);
		}
		if(artifacts_count >= 3) {
			SetAndOptimazeSize(artifacts[2], museumGamePack.artifact3.sprite2D);
			indicators[2].gameObject.SetActive(true);
		}
		if(artifacts_count >= 4) {
			SetAndOptimazeSize(artifacts[3], museumGamePack.artifact4.sprite2D);
			indicators[3].gameObject.SetActive(true);
		}
	}
	
	//============================================================================================
	public void SetAndOptimazeSize(UI2DSprite sprite2d, Sprite sprite)
	{
		// Fits the sprite into a 270 by 100 box while keeping the texture's aspect ratio. The
		// width is set to 270 with the height derived from it, and a height over 100 switches to a
		// height-based aspect and caps it. A 540 by 270 texture has ratio 2, which gives 270 by
		// 135 and then 200 by 100.
		Vector2 size = new Vector2();
		size.x = sprite.texture.width;
		size.y = sprite.texture.height;
		sprite2d.aspectRatio = size.x / size.y;
		sprite2d.sprite2D = sprite;
		sprite2d.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		sprite2d.width = 270;
		if(sprite2d.height > 100) {
			sprite2d.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			sprite2d.height = 100;
		}
	}
	
	//===========================================================================================
	void ForceHide(EventMessage mes) {
		if(isVisible) {
			Hide(false);
		}
	}
	
	//===========================================================================================
	void Start () {
		// Registers the panel with the parent GamePanelGroup; Show and OnFinishVisibleProcess
		// report to the same group.
		group = GetComponentInParent<GamePanelGroup>();
		group.panels.Add(panel);
		
		
		// The panel's placed position is taken as the hidden one, and the open position is 304
		// units to the right of it.
		hidePosition = panel.transform.localPosition;
		visiblePosition = hidePosition + new Vector2(304, 0);
		
	}
	
	//---------------------------------------------------------------------------
	void OnLockButtons(EventMessage mes) {
		openButton.isEnabled = false;
	}
	
	//---------------------------------------------------------------------------
	void OnUnlockButtons(EventMessage mes) {
		openButton.isEnabled = true;
	}
	
	//===========================================================================================
	public void OnOpenButtonClick() {
		if(inProcess) return;
			
		// Hide plays the panel sound here while Show plays it itself, so each direction plays it
		// once.
		if(isVisible) {
			Hide();
			GameSound.PlayFX(panelSound);
		} else {
			Show();
		}
		inProcess = true;
	}
	
	//===========================================================================================
	void Show() {
		GameSound.PlayFX(panelSound);
		closeButton.SetActive(true);
		
		content.SetActive(true);

		TweenPosition tp = TweenPosition.Begin(panel, 0.3f, visiblePosition);
		tp.onFinishAction = OnFinishVisibleProcess;
		tp.method = UITweener.Method.EaseOut;
		isVisible = true;
		
		group.Show(gameObject);
	}
	
	//===========================================================================================
	void Hide(bool force = false) {
		if(!canCloseByButton) return;
		
		closeButton.SetActive(false);
		
		// Hide(true) shortens the slide to 0.1 s and drops the finish callback, so inProcess, the
		// group and content are left as they are; ForceHide passes false so the normal callback
		// runs.
		TweenPosition tp = TweenPosition.Begin(panel, force ? 0.1f : 0.3f, hidePosition);
		tp.onFinishAction = OnFinishVisibleProcess;
		if(force) tp.onFinishAction = null;
		tp.method = UITweener.Method.EaseIn;
		isVisible = false;
	}
	
	//===========================================================================================
	void DeepHide() {
		if(!canCloseByButton) return;
		
		closeButton.SetActive(false);
		
		// Slides 120 units past the hidden position in 0.1 s with no finish callback, so content
		// stays active and the group is not notified.
		TweenPosition tp = TweenPosition.Begin(panel, 0.1f, hidePosition + new Vector2(-120, 0));
		tp.onFinishAction = null;
		tp.method = UITweener.Method.EaseIn;
		isVisible = false;
		
		
	}
	
	//===========================================================================================
	void OnFinishVisibleProcess() {
		// After a hide the group is told and content is deactivated; after a show only the click
		// gate is released.
		inProcess = false;
		if(!isVisible) {
			group.Hide(panel);
			content.SetActive(false);
		}
	}
	
	#region HELLDESC
	//=========================================================
	private IEnumerator LoadMuseumGamePack(int id)
	{
		string path = (!Application.isEditor && Application.platform != RuntimePlatform.WindowsPlayer
					? String.Empty 
					: "file://") + Path.Combine(Application.streamingAssetsPath, ("Museum/museum_pack_" + id));
		
		if (!Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = Path.Combine(Application.streamingAssetsPath, ("Museum/museum_pack_" + id));
			if (!path.Contains("file://"))
			{
				path = "file://" + path;
			}
		}
		WWW www = new WWW(path);
		yield return www;
		
		if (www.error == null)
		{
			bundle = www.assetBundle;
			// Only the first asset name in the bundle is loaded, and that asset must be a
			// GameObject carrying MuseumGamePack.
			GameObject go = bundle.LoadAsset<GameObject>(bundle.GetAllAssetNames()[0]);
			museumGamePack = go.GetComponent<MuseumGamePack>();
			// Fills the panel now that the pack exists; the null message is fine because UpdateArt
			// ignores its argument.
			UpdateArt(null);
		}
		else
		{
			// On failure museumGamePack stays null, so UpdateArt keeps returning early and no
			// artifacts are shown.
			Debug.LogWarning(www.error);
		}
		www.Dispose();
		
		yield return 0;
	}
	#endregion
}
