// TEMPORARY stand-ins for UnityEngine.Camera, Collider and BoxCollider, which the NGUI stand-ins
// name but the engine core does not have yet. Delete this file when the engine stand-in that
// provides them is merged (a second definition then fails the build with CS0101).
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
	}
}
