using UnityEngine;

/// <summary>
/// The lobby screen.
/// </summary>
public class LobbyScreen : ScreenBase
{
	public static LobbyScreen current;

	public Shader shaderGrayscale;
	public Shader shaderNormal;
	public Sprite progressBgSprite;
	public Sprite progressSprite;

	public override void OnAwake()
	{
		current = this;
	}
}
