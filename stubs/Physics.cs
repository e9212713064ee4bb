// Stand-in for Unity 4's physics as the game's scripts use it: Rigidbody (forces, drag, the
// integration step; no built-in gravity or collision solving), Collider, HingeJoint, OverlapSphere,
// IgnoreCollision, and contacts and triggers handed in from outside by Physics.Contact/Trigger.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public enum ContactPhase { Enter, Stay, Exit }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		public bool useGravity = true;
		Vector3 force, torque;

		Vector3 Change(Vector3 amount, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return amount / mass;
				case ForceMode.Acceleration: return amount;
				case ForceMode.Impulse: return amount / mass / Math.Max(Time.deltaTime, 1e-4f);
				default: return amount / Math.Max(Time.deltaTime, 1e-4f);
			}
		}

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) { force += Change(f, mode); }
		public void AddRelativeForce(float x, float y, float z) { AddForce(transform.rotation * new Vector3(x, y, z)); }
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			torque += Change(transform.rotation * new Vector3(x, y, z), mode);
		}

		/// <summary>Pushes away from position, weaker with distance, nothing beyond radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance > explosionRadius) return;
			float falloff = explosionRadius > 0 ? 1f - distance / explosionRadius : 1f;
			AddForce((distance > 1e-5f ? away / distance : Vector3.up) * explosionForce * falloff);
		}

		/// <summary>One step: forces (as rates, per second) change the velocity, drag slows it, the transform moves.</summary>
		internal void Step(float dt)
		{
			if (isKinematic) { force = torque = Vector3.zero; return; }
			velocity = (velocity + force * dt) * Math.Max(0f, 1f - drag * dt);
			angularVelocity = (angularVelocity + torque * dt) * Math.Max(0f, 1f - angularDrag * dt);
			force = torque = Vector3.zero;
			transform.position = transform.position + velocity * dt;
			Vector3 turn = angularVelocity * dt * Mathf.Rad2Deg;
			if (turn.magnitude > 1e-6f) transform.rotation = Quaternion.Euler(turn) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}
	}

	public struct JointMotor
	{
		public float targetVelocity;
		public float force;
	}

	public class HingeJoint : Component
	{
		public JointMotor motor;
		public bool useMotor;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public Vector3 impactForceSum { get; internal set; }
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			if (a == null || b == null) return;
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}

		/// <summary>The colliders of active scene objects whose position lies within radius of position.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var found = new List<Collider>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (Engine.InScene(go) && go.activeInHierarchy && go.collider
					&& Vector3.Distance(go.transform.position, position) <= radius)
					found.Add(go.collider);
			return found.ToArray();
		}

		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (Engine.InScene(go) && go.activeInHierarchy && go.rigidbody) go.rigidbody.Step(dt);
		}

		static bool Ignored(GameObject a, GameObject b)
		{
			return a.collider && b.collider && ignored.Contains((a.collider, b.collider));
		}

		/// <summary>Hands in a contact between a and b: both get OnCollisionEnter/Stay/Exit, each with the other as collider, unless the pair is set to ignore.</summary>
		public static void Contact(GameObject a, GameObject b, Vector3 impactForceSum, ContactPhase phase = ContactPhase.Enter)
		{
			if (Ignored(a, b)) return;
			string method = "OnCollision" + phase;
			Vector3 point = (a.transform.position + b.transform.position) * 0.5f;
			Deliver(a, method, CollisionWith(b, point, a.transform.position - b.transform.position, impactForceSum));
			Deliver(b, method, CollisionWith(a, point, b.transform.position - a.transform.position, impactForceSum));
		}

		static Collision CollisionWith(GameObject other, Vector3 point, Vector3 normal, Vector3 force)
		{
			Vector3 n = normal.magnitude > 1e-5f ? normal.normalized : Vector3.up;
			return new Collision
			{
				collider = other.collider, gameObject = other, impactForceSum = force,
				contacts = new[] { new ContactPoint { point = point, normal = n } }
			};
		}

		/// <summary>Hands in a trigger contact: a gets OnTriggerEnter/Stay/Exit with b's collider, and b with a's.</summary>
		public static void Trigger(GameObject a, GameObject b, ContactPhase phase = ContactPhase.Enter)
		{
			if (Ignored(a, b)) return;
			string method = "OnTrigger" + phase;
			Deliver(a, method, b.collider);
			Deliver(b, method, a.collider);
		}

		static void Deliver(GameObject go, string method, object argument)
		{
			if (!go.destroyed && go.activeInHierarchy) go.SendMessage(method, argument, SendMessageOptions.DontRequireReceiver);
		}
	}
}
