/*
 * Map icon for one game: Init hides it when its info is null or locked, and OpenGame fades it in
 * from transparent.
 */
using UnityEngine;

public class MapObject : MonoBehaviour {
	public UI2DSprite gameIcon;
	public int id;

	public void Init( GameInfo info ){
		if (gameIcon != null && info == null || gameIcon != null && !info.unlocked) {
			gameIcon.enabled = false;
		}
	}

	public void OpenGame(){
		gameIcon.color = new Color (1f, 1f, 1f, 0f);
		gameIcon.enabled = true;
		TweenAlpha.Begin(gameIcon.gameObject, 0.5f, 1f);
	
	}
}
