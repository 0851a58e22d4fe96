using UnityEngine;

/// <summary>
/// The animation of the active boost.
/// </summary>
public class BoostAnimControl : MonoBehaviour
{
	public void AnimateIdleStart(int boost)
	{
	}
}
