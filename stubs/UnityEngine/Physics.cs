// Stands in for the Unity engine: the physics components, with no simulation. Rigidbody keeps its position (through
// the Transform) and velocity; colliders keep their switches; collisions come from the host (Engine.Collide).
namespace UnityEngine
{
	public enum ForceMode
	{
		VelocityChange = 2
	}

	public class Rigidbody : Component
	{
		public float mass { get; set; } = 1f;

		internal Vector3 velocity;

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity = velocity + force;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
	}

	public class Collision
	{
		readonly GameObject m_Other;

		internal Collision(GameObject other)
		{
			m_Other = other;
		}

		public GameObject gameObject
		{
			get { return m_Other; }
		}
	}
}
