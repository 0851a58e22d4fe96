/*
 * Each new screen registers itself as the current screen before its subclass setup runs, then
 * unused assets are unloaded.
 */
using UnityEngine;

public abstract class ScreenBase : MonoBehaviour 
{
	public Canvas canvas;
	public UIRoot currentRoot;

	public static ScreenBase currentScreen;

	void Awake()
	{
		currentScreen = this;
		OnAwake ();
		Resources.UnloadUnusedAssets ();
	}

	public virtual void OnAwake(){}

	public virtual void OnBackPress(){}
}
