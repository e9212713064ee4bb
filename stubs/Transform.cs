// Stand-in for Unity 4's Transform: local position, rotation and scale, the parent chain and the
// world values composed from it. Written from what the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 local_position = Vector3.zero;
		internal Quaternion local_rotation = Quaternion.identity;
		internal Vector3 local_scale = Vector3.one;
		[NonSerialized] internal Transform parent_transform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return local_position; } set { local_position = value; } }
		public Quaternion localRotation { get { return local_rotation; } set { local_rotation = value.Usable(); } }
		public Vector3 localScale { get { return local_scale; } set { local_scale = value; } }
		public Vector3 localEulerAngles { get { return local_rotation.eulerAngles; } set { local_rotation = Quaternion.Euler(value); } }
		public int childCount { get { return children.Count; } }

		internal Vector3 lossyScale
		{
			get { return parent_transform == null ? local_scale : Vector3.Scale(parent_transform.lossyScale, local_scale); }
		}

		public Vector3 position
		{
			get
			{
				if (parent_transform == null) return local_position;
				return parent_transform.position + parent_transform.rotation * Vector3.Scale(parent_transform.lossyScale, local_position);
			}
			set
			{
				if (parent_transform == null) { local_position = value; return; }
				Vector3 local = Quaternion.Inverse(parent_transform.rotation) * (value - parent_transform.position);
				local_position = Divide(local, parent_transform.lossyScale);
			}
		}

		public Quaternion rotation
		{
			get { return parent_transform == null ? local_rotation : parent_transform.rotation * local_rotation; }
			set
			{
				Quaternion r = value.Usable();
				local_rotation = parent_transform == null ? r : Quaternion.Inverse(parent_transform.rotation) * r;
			}
		}

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return parent_transform; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				parent_transform?.children.Remove(this);
				parent_transform = value;
				value?.children.Add(this);
				position = pos;
				rotation = rot;
				local_scale = value == null ? scale : Divide(scale, value.lossyScale);
			}
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		internal Transform Root()
		{
			Transform t = this;
			while (t.parent_transform != null) t = t.parent_transform;
			return t;
		}

		/// <summary>The direct child of that name, active or not.</summary>
		public Transform FindChild(string name)
		{
			// Only direct children with exactly this name are searched; Unity's FindChild also
			// takes a slash-separated path such as Arm/Hand and follows it down through
			// grandchildren.
			foreach (Transform child in children)
				if (child.gameObject.name == name && !child.gameObject.destroyed) return child;
			return null;
		}

		public void LookAt(Transform target)
		{
			Vector3 forward = target.position - position;
			if (forward.magnitude > 1e-6f) rotation = Quaternion.LookRotation(forward, Vector3.up);
		}
	}
}
