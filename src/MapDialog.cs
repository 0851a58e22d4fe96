using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Game map
/// <ul class="square">
/// <li><see cref="EDialogType.MapDialog">EDialogType.MapDialog</see></li>
/// </ul>
/// </summary>
public class MapDialog : DialogBase {
	public List<MapObject> mapObjects = new List<MapObject>();

	public UIBezierLine ui_line;
	public UIButton buttonLobby;
	public Transform mapTransform; // Transform container
	public bool onlyViewMode = false;

	public int cur_game_id; // Player current game id
	public int new_game_id; // New available game id

	private MapObject currentGame; // First created object

	private bool openNewGameProcess = false;

	private Vector2 currentPosition;
	private Vector2 targetPosition;
	
	private float speed = 100f;

	private BezierSegment current_segment;
	private int start_segment_id;
	private int finish_segment_id;
	private int current_segment_id; // Current segment id
	private int current_step_in_segment; // Current step in segment


	public override void ShowDialog(){
		ScreenBase.currentScreen.currentRoot.gameObject.SetActive (false);
	}

	/// <summary>
	///  Initialization.
	/// </summary>
	public override void Init(Dictionary<string, object> parameters){
		// A non-null dictionary means a game has just become available, and it must contain
		// "new_game".
		if (parameters != null) { // If this is a call for new available game
			MessageGameAvailable messageGameAvailable = (MessageGameAvailable)parameters["new_game"];
			onlyViewMode = true;
			buttonLobby.gameObject.SetActive(false);
			// Game ids are 1-based and mapObjects indices 0-based: game_id 5 gives new index 4 and
			// current index 3, so game_id must be at least 2.
			new_game_id = messageGameAvailable.game_id - 1;
			cur_game_id = new_game_id - 1; // Set current game  = new - 1
			InitMap(); // Place all icons
			OpenNewGame(); // Start process of opening new game (movement along the line)
		} else { // If user select map button:
			// Used directly as a mapObjects index, so it must be within range.
			cur_game_id = Player.current.lastOpenedGame; // Set current icon to the last opened game
			InitMap (); // Place all icons

		}
	}

	/// <summary>
	/// Init map objects
	/// </summary>
	private void InitMap(){
		foreach (var item in mapObjects) {
			GameInfo gi = Game.current.gameList.Find(g=>g.id == item.id ); // Try to find opened game
			item.Init(gi);
		}

		ui_line.FillLine (cur_game_id);

		currentGame = mapObjects [cur_game_id]; // Find first position on map
		SetMapPosition (currentGame.transform.localPosition); // Set it!
	}

	/// <summary>
	/// Sets the map position.
	/// </summary>
	private void SetMapPosition( Vector2 target ){
		Vector2 target_v2 = Vector2.zero;
		// Negating centres the icon, and clamping keeps the map within ±290 by ±200. For example,
		// an icon at (400, -50) puts the map at (-290, 50).
		target_v2.x = Mathf.Clamp (- target.x, -290f, 290f);
		target_v2.y = Mathf.Clamp (- target.y, -200f, 200f);

		mapTransform.localPosition = target_v2;
	}

	/// <summary>
	/// Starts the process of opening the new game
	/// </summary>
	private void OpenNewGame(){
		// Start and finish are the same id, so exactly one segment is walked.
		start_segment_id = cur_game_id; // Current segment = current game id
		finish_segment_id = cur_game_id; // Finish with current game
		current_segment_id = start_segment_id; // Set current segment id to start
		current_segment = ui_line.line.GetSegment(current_segment_id); // Save current segment locally

		// current_step_in_segment is still 0 from its field default, so this targets step 1, at
		// percent 0.
		SetNextTarget (); // Set walking target to next point

		currentPosition = currentGame.transform.localPosition; // Move current position to start

		openNewGameProcess = true;
	}

	void Update(){
		if (!openNewGameProcess) {
			return;
		}

		// Moves at 100 units per second. MoveTowards returns the target exactly once it is within
		// reach, so the equality test below is met.
		currentPosition = Vector3.MoveTowards ((Vector3)currentPosition, (Vector3)targetPosition, speed * Time.deltaTime); // Move from curr pos to target

		if (currentPosition == targetPosition) { // If target is reached:
			SetNextTarget ();
		}

		SetMapPosition (currentPosition);
	}

	/// <summary>
	/// Sets the next target.
	/// </summary>
	private void SetNextTarget(){
		current_step_in_segment ++; // New step
		if (current_step_in_segment > current_segment.segments_per_line) { // If current segment is end
			current_segment_id = current_segment_id + 1;			
			if (current_segment_id > finish_segment_id) { // If all segments are reached
				openNewGameProcess = false;
				FinishProcess(); // Do finish actions
				return; 
			} else { // Set new segment
				current_step_in_segment = 1;
				current_segment = ui_line.line.GetSegment(current_segment_id); // Refresh current current segment
			}
		}
		
		// segments_per_line must be at least 2. With 5 steps, the targets sit at 0, 0.25, 0.5,
		// 0.75 and 1.
		float percent = (current_step_in_segment - 1f) / (current_segment.segments_per_line - 1);
		targetPosition = ui_line.line.Evaluate(percent, current_segment) + ui_line.transform.localPosition; // Evaluate bulk position with locals

		if( current_step_in_segment < current_segment.segments_per_line ){ // Go to add subsegment if not the last step
			ui_line.FillSubSegment (ui_line.line, current_segment, current_step_in_segment);
			ui_line.depth = 1;
			ui_line.MarkAsChanged ();
			ui_line.depth = 2;
		}
		
	}

	/// <summary>
	/// Do finish opening new game actions
	/// </summary>
	private void FinishProcess(){
		mapObjects [new_game_id].OpenGame (); // Set new game icon
		StartCoroutine (FinishOpenProcess ()); // Start finishing sequence
	}

	private IEnumerator FinishOpenProcess(){
		// The new icon fades in over 0.5 s, 2 s pass before the transition, and the dialog closes
		// 0.5 s into it.
		yield return new WaitForSeconds (1f); // Wait 1 sec
		yield return new WaitForSeconds (1f); // Wait 1 sec
		Transition.Set (true); // Transition
		yield return new WaitForSeconds (0.5f); // Wait 0.5 sec
		CloseDialog(); 
		Transition.Set (false); // Close transition

		yield break;
	}
	/// <summary>
	/// Handles the back button press.
	/// </summary>
	public override bool OnBackPress(){
		return false;
	}

	/// <summary>
	/// Skips the base close. It restores the hidden screen, resumes the queue and destroys the
	/// dialog itself.
	/// </summary>
	public override void CloseDialog(){
		ScreenBase.currentScreen.currentRoot.gameObject.SetActive (true);
		EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
		Destroy (gameObject);
	}
}
