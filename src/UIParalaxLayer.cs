/*
 * Each frame sets this layer's x to the scroll view's x times paralaxCoeff.
 */
using UnityEngine;

public class UIParalaxLayer : MonoBehaviour {

	public UIScrollView parenLayer;
	public float paralaxCoeff = 0.5f;

	void Update () 
	{
		Vector3 pos = transform.localPosition;
		pos.x = parenLayer.transform.localPosition.x * paralaxCoeff;
		transform.localPosition = pos;
	}
}
