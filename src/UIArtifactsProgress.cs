/*
 * Shows up to three progress points. Awake hides them all, and Init reparents this object, resets
 * its local transform and reveals one point per count.
 */
using UnityEngine;

public class UIArtifactsProgress : MonoBehaviour {

	public UI2DSprite spritePoint1;
	public UI2DSprite spritePoint2;
	public UI2DSprite spritePoint3;

	void Awake()
	{
		spritePoint1.gameObject.SetActive (false);
		spritePoint2.gameObject.SetActive (false);
		spritePoint3.gameObject.SetActive (false);
	}

	public void Init(Transform parentTransform, int count)
	{
		transform.SetParent (parentTransform);

		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;

		// A count of 2 shows the first two points, zero hides all of them, and anything above
		// three shows all three.
		spritePoint1.gameObject.SetActive(count > 0);
		spritePoint2.gameObject.SetActive(count > 1);
		spritePoint3.gameObject.SetActive(count > 2);
	}
}
