// Stand-in for Unity's physics (UnityEngine): plain rigidbody motion with no collision detection
// (forces by ForceMode, gravity and drag on bodies that are not kinematic, position from velocity
// at each fixed step), colliders with their material, and raycasts: a camera ray hits the collider
// under the host's pointer, a ray straight down hits the collider below the point. Contacts and
// triggers are reported by the host (Engine.Collide, Engine.Trigger).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Impulse,
		VelocityChange,
		Acceleration
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8
	}

	public class PhysicMaterial
	{
		public float bounciness;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material = new PhysicMaterial();

		internal override Component CopyTo(GameObject go)
		{
			Collider copy = (Collider)base.CopyTo(go);
			copy.material = new PhysicMaterial { bounciness = material.bounciness };
			return copy;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		internal bool m_FromPointer;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			return Raycast(ray, out hit, Mathf.Infinity);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			if (ray.m_FromPointer)
			{
				return Engine.PointerHit(out hit) && hit.distance <= maxDistance;
			}
			return Raycast(ray.origin, ray.direction, out hit, maxDistance, -1);
		}

		/// <summary>
		/// The layerMask is ignored in this stub, unlike Unity, which skips colliders on layers
		/// outside the mask.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			return direction.x == 0f && direction.z == 0f && direction.y < 0f && Engine.DownHit(origin, out hit) && hit.distance <= maxDistance;
		}
	}

	public class Rigidbody : Component
	{
		bool m_IsKinematic;
		Vector3 m_Acceleration;
		Vector3 m_AngularAcceleration;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public float angularDrag = 0.05f;
		public float mass = 1f;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		/// <summary>
		/// A kinematic body does not move by itself; making it kinematic stops it.
		/// </summary>
		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set
			{
				m_IsKinematic = value;
				if (value)
				{
					Sleep();
				}
			}
		}

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (m_IsKinematic)
			{
				return;
			}
			switch (mode)
			{
			case ForceMode.Force: m_Acceleration += force / mass; break;
			case ForceMode.Acceleration: m_Acceleration += force; break;
			case ForceMode.Impulse: velocity += force / mass; break;
			case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (m_IsKinematic)
			{
				return;
			}
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
			{
				// Torque is divided by mass here, unlike Unity, which works through the body's
				// inertia tensor, so in this stub bodies of every shape with the same mass turn
				// alike.
				m_AngularAcceleration += torque / (mode == ForceMode.Force ? mass : 1f);
			}
			else
			{
				angularVelocity += torque / (mode == ForceMode.Impulse ? mass : 1f);
			}
		}

		/// <summary>
		/// Empty in this stub, unlike Unity, which wakes a sleeping body; here Sleep only zeroes
		/// the motion and StepAll steps every active body that is not kinematic, so there is
		/// nothing to wake.
		/// </summary>
		public void WakeUp()
		{
		}

		public void Sleep()
		{
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
			m_Acceleration = Vector3.zero;
			m_AngularAcceleration = Vector3.zero;
		}

		internal static void StepAll(float dt)
		{
			foreach (GameObject go in Engine.s_Objects.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null && !body.m_IsKinematic)
				{
					body.Step(dt);
				}
			}
		}

		void Step(float dt)
		{
			velocity += (m_Acceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			velocity *= Math.Max(0f, 1f - drag * dt);
			angularVelocity += m_AngularAcceleration * dt;
			angularVelocity *= Math.Max(0f, 1f - angularDrag * dt);
			m_Acceleration = Vector3.zero;
			m_AngularAcceleration = Vector3.zero;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) { velocity.x = 0f; }
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) { velocity.y = 0f; }
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) { velocity.z = 0f; }
			transform.position += velocity * dt;
			if (angularVelocity.magnitude > 0f)
			{
				transform.rotation = Quaternion.Euler(angularVelocity * (dt * 57.29578f)) * transform.rotation;
			}
		}
	}
}
