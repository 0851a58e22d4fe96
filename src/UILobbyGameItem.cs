using UnityEngine;

/// <summary>
/// Lobby tile flag that records whether its image has finished loading.
/// </summary>
public class UILobbyGameItem : MonoBehaviour {

    public bool imageIsloaded = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
