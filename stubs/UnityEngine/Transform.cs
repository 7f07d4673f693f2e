// Stand-in for UnityEngine.Transform: hierarchy, local and world position/rotation/scale, Find by path.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 mPos, mScale = Vector3.one;
		Quaternion mRot = Quaternion.identity;

		public Vector3 localPosition { get { return mPos; } set { mPos = value; } }
		public Quaternion localRotation { get { return mRot; } set { mRot = value; } }
		public Vector3 localScale { get { return mScale; } set { mScale = value; } }
		public Vector3 localEulerAngles { get { return mRot.eulerAngles; } set { mRot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentField == null ? mPos : parentField.TransformPoint(mPos); }
			set { mPos = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentField == null ? mRot : parentField.rotation * mRot; }
			set { mRot = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentField == null ? mScale : Vector3.Scale(parentField.lossyScale, mScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = mPos + mRot * Vector3.Scale(mScale, p);
			return parentField == null ? r : parentField.TransformPoint(r);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentField != null) p = parentField.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(mRot) * (p - mPos), mScale);
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }

		public Transform parent { get { return parentField; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			// This stub has no check against a new parent that is this transform or one of its
			// descendants; Unity refuses such a parent with an error, while here the loop would be
			// made.
			if (ReferenceEquals(p, parentField)) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool before = gameObject.activeInHierarchy;
			if (!ReferenceEquals(parentField, null)) parentField.children.Remove(this);
			parentField = p;
			if (!ReferenceEquals(p, null)) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				mScale = p == null ? ws : Divide(ws, p.lossyScale);
			}
			GameObject go = gameObject;
			if (go.live && !go.destroyed && before != go.activeInHierarchy) Engine.ActiveChanged(go, !before);
		}

		public Transform root { get { Transform t = this; while (t.parentField != null) t = t.parentField; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// A root transform always reports 0 in this stub, unlike Unity, which gives its order
		/// among the scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { return parentField == null ? 0 : parentField.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			// On a root transform this stub does nothing, unlike Unity, which moves it among the
			// scene's root objects.
			if (parentField == null) return;
			parentField.children.Remove(this);
			parentField.children.Insert(Mathf.Clamp(index, 0, parentField.children.Count), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentField) if (t == p) return true; return false; }
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null); }

		// "a/b" paths through children, inactive ones included.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}
	}
}
