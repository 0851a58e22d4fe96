/*
 * Plays the assigned clip as a non-looping effect when clicked.
 */
using UnityEngine;

public class SoundButtonCustom : MonoBehaviour {
    
    public AudioClip audioClip;

	void OnClick () 
	{
        GameSound.PlayFX(audioClip, false, true);
	}
}
