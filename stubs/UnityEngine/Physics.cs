// Stand-in for the Unity 4 engine: colliders, CharacterController, Rigidbody and Physics (no collision detection; the host sends contact messages).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The object's position with no size.
		public virtual Bounds bounds { get { return new Bounds( transform.position, Vector3.zero ); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// The box in world space (axis-aligned around its turned corners).
		public override Bounds bounds
		{
			get
			{
				Vector3 half = size * 0.5f;
				Bounds b = new Bounds( transform.TransformPoint( center ), Vector3.zero );
				for ( int i = 0; i < 8; i++ )
				{
					Vector3 corner = new Vector3( ( i & 1 ) == 0 ? -half.x : half.x, ( i & 2 ) == 0 ? -half.y : half.y, ( i & 4 ) == 0 ? -half.z : half.z );
					b.Encapsulate( transform.TransformPoint( center + corner ) );
				}
				return b;
			}
		}
	}

	// Move moves the transform by the motion; nothing is in the way.
	public class CharacterController : Collider
	{
		private Vector3 m_Velocity;

		public float radius = 0.5f;
		public float height = 2f;

		public bool isGrounded { get { return false; } }

		public Vector3 velocity { get { return m_Velocity; } }

		public CollisionFlags Move( Vector3 motion )
		{
			transform.position = transform.position + motion;
			m_Velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			return CollisionFlags.None;
		}
	}

	// A body that is not kinematic moves by its velocity (and gravity) in each fixed step.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public Vector3 inertiaTensor = Vector3.one;

		public void AddForce( Vector3 force )
		{
			AddForce( force, ForceMode.Force );
		}

		public void AddForce( Vector3 force, ForceMode mode )
		{
			switch ( mode )
			{
				case ForceMode.Force:
					velocity += force / mass * Time.fixedDeltaTime;
					break;
				case ForceMode.Acceleration:
					velocity += force * Time.fixedDeltaTime;
					break;
				case ForceMode.Impulse:
					velocity += force / mass;
					break;
				case ForceMode.VelocityChange:
					velocity += force;
					break;
			}
		}

		internal override bool Ticks { get { return true; } }

		internal override void FixedTick( float fixedDelta )
		{
			if ( isKinematic )
			{
				return;
			}
			if ( useGravity )
			{
				velocity += Physics.gravity * fixedDelta;
			}
			transform.position = transform.position + velocity * fixedDelta;
		}
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	// Made by the host for OnControllerColliderHit, as the engine would on contact.
	public class ControllerColliderHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Vector3 moveDirection { get; set; }
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;

		public Collider collider { get { return m_Collider; } }

		public float distance { get; set; }
		public Vector3 point { get; set; }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3( 0f, -9.81f, 0f );

		// Nothing is hit.
		public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hitInfo )
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static void IgnoreCollision( Collider collider1, Collider collider2, bool ignore )
		{
		}

		public static bool GetIgnoreLayerCollision( int layer1, int layer2 )
		{
			return false;
		}
	}
}
