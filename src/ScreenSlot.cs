using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenSlot : ScreenBase {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void OnBackPress ()
	{
		// Back is ignored while a spin is locked, so the slot scene is not left mid-spin.
		if(UISpinButton.current.locked){
			return;
		}

		SceneManager.LoadScene("lobby");
    }
}
