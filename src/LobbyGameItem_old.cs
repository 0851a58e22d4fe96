using UnityEngine;

/// <summary>
/// A game of the old round lobby.
/// </summary>
public class LobbyGameItem_old : MonoBehaviour
{
	public int game_id;
	public float currentAngle { get; set; }

	public void Init(GameInfo info)
	{
	}

	public void UpdateItemPosition(float x, float z, float r, float r_coeff)
	{
	}

	public void SetScale()
	{
	}

	public void SetItemOrdering(int ordering)
	{
	}
}
