// Stand-in for Unity's Transform: the parent/child hierarchy with Unity's conventions (Y up, Z forward,
// Euler degrees applied Z, X, Y). localScale is kept but not applied to children.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world pose.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if ((object)_parent != null) _parent.children.Remove(this);
				_parent = value;
				if ((object)value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return (object)_parent == null ? localPosition : _parent.rotation * localPosition + _parent.position; }
			set { localPosition = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return (object)_parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Unlike Unity, whose InverseTransformPoint and InverseTransformVector also undo the
		/// transform's scale, these stub methods undo only position and rotation.
		/// </summary>
		public Vector3 InverseTransformPoint(Vector3 point) { return InverseTransformVector(point - position); }
		public Vector3 InverseTransformVector(Vector3 vector) { return Quaternion.Inverse(rotation) * vector; }
		public void LookAt(Vector3 worldPosition) { forward = worldPosition - position; }
	}
}
