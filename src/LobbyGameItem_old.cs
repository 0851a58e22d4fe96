using UnityEngine;

/// <summary>
/// A game of the old round lobby (LobbyGameSelector). Its angle on the circle stays in [-180, 180):
/// -180 (= 180) is the front. The selector's curves give the side offset and depth (in units of the
/// radius) and the turn for an angle.
/// </summary>
public class LobbyGameItem_old : MonoBehaviour
{
	public int game_id;
	public UI2DSprite gameSprite;
	public Transform lockTransform;

	public float currentAngle { get; set; }

	public void Init(GameInfo info)
	{
		bool unlocked = info != null && info.unlocked;
		lockTransform.gameObject.SetActive(!unlocked);
		gameSprite.shader = unlocked ? LobbyScreen.current.shaderNormal : LobbyScreen.current.shaderGrayscale;
	}

	/// <summary>
	/// Places the tile on an ellipse around depth z: r to each side, r / r_coeff deep.
	/// </summary>
	public void UpdateItemPosition(float x, float z, float r, float r_coeff)
	{
		currentAngle = Mathf.Repeat(currentAngle + 180f, 360f) - 180f;
		Vector3 p = LobbyGameSelector.GetPosition(currentAngle);
		transform.localPosition = new Vector3(x + p.x * r, 0, z + p.z * r / r_coeff);
		transform.localEulerAngles = new Vector3(0, LobbyGameSelector.GetRotation(currentAngle), 0);
	}

	// The camera's perspective sizes the tiles by depth: the tile itself keeps unit scale.
	public void SetScale()
	{
		transform.localScale = Vector3.one;
	}

	// Nearer tiles get a higher ordering and draw on top: the picture at it, the lock above.
	public void SetItemOrdering(int ordering)
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
			w.depth = w == gameSprite ? ordering : ordering + 1;
	}
}
