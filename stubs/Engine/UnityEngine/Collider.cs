// Stand-in for UnityEngine.Collider and BoxCollider, the 3D colliders (Unity engine is not
// available here). They only hold their settings; 2D physics is in Physics2D.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }
}
