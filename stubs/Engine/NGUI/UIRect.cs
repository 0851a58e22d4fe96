// Stand-in for NGUI's UIRect (NGUI is not available here): the base of widgets and panels, which carry an alpha.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}
